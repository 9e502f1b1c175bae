/*
 * Plays a looping face animation at a seat's position. PropsFace keeps one reusable animation
 * object per seat, created from a prefab the first time it is needed. It resolves a face index to
 * an atlas prefix, and the sprite animation component then cycles that prefix's frames three
 * times. Faces appear only in the "gaming" scene.
 */
using System;

using UnityEngine;


public class PropsFace
{
    private static GameObject m_animFace = Resources.Load("Prefabs/animFace") as GameObject;

    /// <summary>
    /// One slot per FACE_POS. A new face at the same seat reuses and restarts the previous object.
    /// </summary>
    private static GameObject[] ObjFaces = new GameObject[(int)InitFaces.FACE_POS.COUNT];
    /// <summary>
    /// The index used by callers is the position in this list; each name is a sprite-name prefix in
    /// the atlas.
    /// </summary>
    public static readonly string[] FACE = new string[]{
        "beihei",
		"chenggong",
		"emo",
		"ganmao",
		"guilian",
		"guobao",
		"heixian",
		"hen",
		"huaiyi",
		"jingxia",
		"jiuming",
		"kelian",
		"ku",
		"laoda",
		"nuli",
		"se",
		"shihua",
		"shuai",
		"shuijiao",
		"tianshi",
		"toule",
		"touxiang",
		"wushi",
		"xiao",
		"yun"
    };
    /// <summary>
    /// The positions are computed on demand if UpdateFacePostion has not run yet.
    /// </summary>
    public static bool ShowFace(Transform parent, int index, InitFaces.FACE_POS pos)
    {
        if (InitFaces.FacePositions == null)
        {
            InitFaces.UpdateFacePostion();
        }
        DebugManager.Log("ShowFace({0},{1},{2}({3}) ), InitFaces.FacePositions.Length={4}", parent.gameObject.name, index, pos, (int)pos, InitFaces.FacePositions.Length);
        return ShowFace(parent, index, InitFaces.FacePositions[(int)pos], ref ObjFaces[(int)pos]);
    }

    /// <summary>
    /// Converts the face index to its name and uses a unit scale.
    /// </summary>
    public static bool ShowFace(Transform parent, int index, Vector3 position, ref GameObject obj)
    {
        position.z = -10;
        return ShowFace(parent, FACE[index], position, new Vector3(1, 1, 1), ref obj);
    }

    /// <summary>
    /// Returns false and creates nothing outside the "gaming" scene.
    /// </summary>
    public static bool ShowFace(Transform parent, String namePrefix, Vector3 position, Vector3 scale, ref GameObject obj)
    {
        DebugManager.LogWarning("parent: {0}, [{1}, {2}, {3}]", parent, position.x, position.y, position.z);
        //在登录界面不弹出表情动画
        if (Application.loadedLevelName != "gaming")
        {
            return false;
        }
        // The object is created only when the seat's slot is empty; the ref parameter stores it
        // back into ObjFaces.
        if (obj == null)
        {
            obj = UnityEngine.Object.Instantiate(m_animFace) as GameObject;
        }
        obj.transform.parent = parent;
        position.z = -8;
        obj.transform.localPosition = position;
        obj.transform.localScale = scale;
        // show sprite animation
        UISpriteAnimationDrasazo com = obj.GetComponent<UISpriteAnimationDrasazo>();
        com.enabled = true;
        obj.SetActive(true);
        // Setting a new prefix rebuilds the frame list from the atlas. Reset then restarts at
        // frame 0 with the pass count cleared, so three full passes play.
        com.namePrefix = namePrefix;
        com.TimesToStop = 3;
        com.Reset();
        return true;
    }
}
