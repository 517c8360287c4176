/*
 * Fills a RawImage from a web URL at start, showing a loading object while the request runs. It
 * can also save the current texture to a PNG in the persistent data folder and load it back. Both
 * file operations use the same fileName.
 */
using System.Collections;
using UnityEngine.Networking;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


public class LoadImageFromUrl : MonoBehaviour
{
    public string url;
    public GameObject loadImage;
    public RawImage imageTexture;
    public string fileName;
    private void Start()
    {
        if (url != null)
        {
            // Only a null URL skips the download. Any other string is sent as a request.
            StartCoroutine(LoadImage(url));
        }
        
    }
    IEnumerator LoadImage(string imageUrl)
    {
        // The loading indicator is shown before the request and hidden once it finishes, whether
        // or not it succeeded.
        loadImage.SetActive(true);
        using UnityWebRequest webData = UnityWebRequestTexture.GetTexture(imageUrl);
        yield return webData.SendWebRequest();
       
        loadImage.SetActive(false);
        Texture2D texturePic = new Texture2D(0, 0);
        // The texture is assigned only on a successful result. On failure, the RawImage keeps
        // whatever it already showed.
        if (webData.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("connectErorr");
        }
        else if (webData == null)
        {
            Debug.Log("null roi");
        }
        else
        {
            texturePic = DownloadHandlerTexture.GetContent(webData);
            imageTexture.texture = texturePic;
        }
 
        
    }

    public void LoadImageFromDisk()
    {
        if (!File.Exists(Application.persistentDataPath + "/" + fileName))
        {
            Debug.Log("image ko ton tai");
            return;
        }
        var fileData = File.ReadAllBytes(Application.persistentDataPath + "/" + fileName);
        // The 100 by 100 size is only a starting size, because LoadImage resizes the texture to
        // the decoded image's dimensions.
        Texture2D texturePic = new Texture2D(100,100);
        texturePic.LoadImage(fileData);
        imageTexture.texture = texturePic;
        Debug.Log("da show");
    }

    public void StorageImageToDisk()
    {
        byte[] fileData;

        // The current texture must be a Texture2D, or the cast throws.
        fileData = ((Texture2D)imageTexture.texture).EncodeToPNG();
        File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, fileData);

        Debug.Log("save thanh cong");
        Debug.Log(Application.persistentDataPath + "/" + fileName);
        // The texture is cleared after saving, so the image stays hidden until LoadImageFromDisk
        // restores it.
        imageTexture.texture = null;
    }

}
