using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// DataLoader enables it once proData is built; it then saves each picture as Resources/Pictures/QID.png.
/// </summary>
public class ImageDownloader : MonoBehaviour
{
	private float progress;
	public float Progress { get { return progress; } }

	void OnEnable()
	{
		StartCoroutine(DownloadAll(DataLoader.instance.proData));
	}

	private IEnumerator DownloadAll(List<ProductData> items)
	{
		progress = 0;
		Directory.CreateDirectory(Application.dataPath + "/Resources/Pictures");
		for (int i = 0; i < items.Count; i++)
		{
			WWW www = new WWW(items[i].url);
			yield return www;

			File.WriteAllBytes(Application.dataPath + "/Resources/Pictures/" + items[i].QID + ".png", www.texture.EncodeToPNG());
			progress = (i + 1f) / items.Count;
		}
	}
}
