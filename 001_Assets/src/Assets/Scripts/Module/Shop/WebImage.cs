/*
 * Downloads an image URL into Image. Set keeps one component per object and stops any earlier
 * download, so only the latest URL can write Image.
 */
using System.Collections;
using UnityEngine;

// 网络图片: 下载 url 的图片给物体显示
public class WebImage : MonoBehaviour
{
    public Texture Image;
    public string Url;

    public static void Set(GameObject go, string url)
    {
        if (string.IsNullOrEmpty(url)) return;
        WebImage img = go.GetComponent<WebImage>();
        if (img == null) img = go.AddComponent<WebImage>();
        img.StopAllCoroutines();
        img.Url = url;
        img.StartCoroutine(img.Load(url));
    }

    IEnumerator Load(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // On error, Image keeps its previous texture.
        if (www.error == null) Image = www.texture;
    }
}
