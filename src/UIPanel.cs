/*
 * Shows a panel by activating its GameObject.
 */
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}
}
