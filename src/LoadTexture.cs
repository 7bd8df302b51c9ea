/*
 * Downloads the image at url when the object starts and puts it on this object's renderer
 * material. It then encodes the image as PNG and writes it into a Pictures folder under Resources
 * in the data path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class LoadTexture : MonoBehaviour
{
    public string url = "http://images.earthcam.com/ec_metros/ourcams/fridays.jpg";

    IEnumerator Start()
    {
        WWW www = new WWW(url);
        yield return www;

        GetComponent<Renderer>().material.mainTexture = www.texture;

        Texture2D tex = www.texture;

        var bytes = tex.EncodeToPNG();
        Directory.CreateDirectory(Application.dataPath + "/Resources/Pictures");
        var file = File.Create(Application.dataPath + "/Resources/Pictures/0.jpg");
        var binary = new BinaryWriter(file);
        binary.Write(bytes);
        file.Close();
    }
}
