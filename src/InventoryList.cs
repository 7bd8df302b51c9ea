using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryList : MonoBehaviour
{
	public Text[] elements;

	/// <summary>
	/// In Awake, so a list on a panel that is just shown can be filled at once.
	/// </summary>
	void Awake()
	{
		elements = GetComponentsInChildren<Text>();
	}

	public void UpdateList(List<ProductData> items)
	{
		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].text = i < items.Count ? string.Format("- {0}", items[i].Title) : string.Empty;
		}
	}
}
