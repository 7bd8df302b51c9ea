/*
 * Quits the application whenever the Cancel input button is pressed.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {

	
	void Update () 
	{
        if (Input.GetButtonDown("Cancel"))
        {
            Application.Quit();
        }
	}
}
