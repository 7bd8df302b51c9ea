/*
 * Ties a picture in a room to its ProductData; hovering switches the cursor, and clicking asks the
 * player to grab it.
 */
using UnityEngine;

public class ProductObject : MonoBehaviour
{
	private ProductData data;
	public ProductData Data
	{
		get { return data; }
		set { data = value; }
	}

	private void OnMouseEnter()
	{
		UIManager.instance.SetCursor(true);
	}

	private void OnMouseExit()
	{
		UIManager.instance.SetCursor(false);
	}

	private void OnMouseDown()
	{
		GameController.instance.player.GrabItem(this);
	}
}
