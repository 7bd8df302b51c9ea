/*
 * Opens the finish dialog when an object tagged Player touches this object, either by collision or
 * by trigger.
 */
using UnityEngine;

public class FinishLevel : MonoBehaviour
{
	private void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag == "Player"){
			GameController.instance.OpenFinishDialog();
		}
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player")
		{
			GameController.instance.OpenFinishDialog();
		}
	}
}
