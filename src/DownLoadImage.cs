using System.Collections;
using System.IO;
using UnityEngine;

public class DownLoadImage : MonoBehaviour
{

    public ProductObject proObject;
    Texture2D texture;

    bool imageLoaded;
    bool imageSaved;


    // Use this for initialization
    IEnumerator Start()
    {
        // proObject.Data must be assigned before Start runs.
        WWW www = new WWW(proObject.Data.url);
        yield return www;
        texture = www.texture;

        imageLoaded = true;
    }

    void Update()
    {
        // The PNG is written once, on the first frame after the download. The target
        // Resources/Pictures folder is made first, as a built player has none.
        if (imageLoaded && !imageSaved)
        {
            byte[] b = texture.EncodeToPNG();

            Directory.CreateDirectory(Application.dataPath + "/Resources/Pictures");
            FileStream fs = File.Create(Application.dataPath + "/Resources/Pictures/" + proObject.Data.QID + ".png");
            BinaryWriter bw = new BinaryWriter(fs);

            bw.Write(b);

            fs.Close();

            imageSaved = true;
        }
    }
}
