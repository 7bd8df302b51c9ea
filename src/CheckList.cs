/*
 * Shows a checklist of product titles in the child Text elements, with collected entries wrapped
 * in a green rich-text color tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckList : MonoBehaviour
{
    public Text[] elements;

    [Header("Colors")]
    public Color normalColor;
    public Color successColor;
    public Color failureColor;

    // Use this for initialization
    void Start ()
    {
		elements = GetComponentsInChildren<Text>();
    }

    public void UpdateList(ProductData[] itemsToCollect){
        // itemsToCollect needs at least as many entries as there are Text children, and entry i
        // fills element i.
        for(int i = 0; i < elements.Length; i++){
            if(itemsToCollect[i].isCollect){
                elements[i].text = string.Format(" - <color=#00ff00>{0}</color>", itemsToCollect[i].Title);
            }else{
                elements[i].text = string.Format("- {0}", itemsToCollect[i].Title);
            }
        }
    }
}
