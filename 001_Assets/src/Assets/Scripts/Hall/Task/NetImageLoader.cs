/*
 * Component that hands its own GameObject and a URL to WebImage.
 */
using UnityEngine;

// 任务勋章的网络图片
public class NetImageLoader : MonoBehaviour
{
    public void setImage(string url)
    {
        WebImage.Set(gameObject, url);
    }
}
