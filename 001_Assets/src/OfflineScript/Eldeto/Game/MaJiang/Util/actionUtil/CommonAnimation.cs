/*
 * Spawns the prefab named after the action under the NGUI camera, scales it to 1.2 over 0.3 s, and
 * attaches this component so the object destroys itself 1.5 s after it starts.
 */
using UnityEngine;

//碰/杠/胡/自摸 动画: 在 854x480 坐标的 point 处播放, 播完自动删除
public class CommonAnimation : MonoBehaviour
{
    public enum AniType { Peng, Gang, Hu, Zimo }

    public static void startAnimation(AniType type, int[] point)
    {
        // The enum name picks both the prefab, such as "Prefabs/Game/Peng", and the lowercased
        // sprite name "peng".
        GameObject obj = Instantiate(Resources.Load("Prefabs/Game/" + type, typeof(GameObject))) as GameObject;
        obj.name = type.ToString();
        obj.transform.parent = UICamera.mainCamera.transform;
        obj.transform.localScale = Vector3.one;
        // point needs at least two entries, x then y.
        obj.transform.localPosition = new Vector3(point[0], point[1], -30);
        obj.GetComponent<UISprite>().spriteName = type.ToString().ToLower();
        TweenScale.Begin(obj, 0.3f, new Vector3(1.2f, 1.2f, 1f));
        obj.AddComponent<CommonAnimation>();
    }

    void Start()
    {
        Destroy(gameObject, 1.5f);
    }
}
