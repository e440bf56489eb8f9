using System.Collections;
using UnityEngine;

/// <summary>
/// An avatar picture: loads the image at url (set right after the prefab is made) into the
/// UITexture on the same object. A failed load leaves the texture as it was.
/// </summary>
public class DownloadTextureUI : MonoBehaviour
{
    public string url;

    void Start()
    {
        StartCoroutine(Download());
    }

    IEnumerator Download()
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        WWW tWWW = new WWW(url);
        yield return tWWW;
        if (string.IsNullOrEmpty(tWWW.error))
        {
            GetComponent<UITexture>().mainTexture = tWWW.texture;
        }
        tWWW.Dispose();
    }
}
