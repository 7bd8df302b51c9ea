/*
 * Adds a click listener to the Button on this object in Start; a click only writes a debug log
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnLoadGameConroller : MonoBehaviour 
{
    private Button button;
	// Use this for initialization
	void Start () 
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        Debug.Log("AAA");
    }
}
