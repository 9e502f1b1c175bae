/*
 * Computes where face animations appear for each of the four seats. The static FacePositions table
 * is indexed by FACE_POS, starting from fixed defaults, and is replaced with positions near each
 * player's header once the game scene has players. PropsFace reads this table whenever it shows a
 * face.
 */
using UnityEngine;

public class InitFaces : MonoBehaviour
{
    private const int CNT_OF_FACES = 25;
    private const int FACE_POS_OFFSET = 100;

    /// <summary>
    /// The order (bottom, right, top, left) is used directly as the array index; COUNT sizes
    /// per-seat arrays.
    /// </summary>
    public enum FACE_POS
    {
        BOTTOM,
        RIGHT,
        TOP,
        LEFT,
        COUNT
    };

    public Transform u_parent;

    public static UIButton[] FaceListBtns;

    public static Vector3[] FacePositions;

    private static GameObject m_hintForDisabled;
    public GameObject u_hintForDisabled ;

    /// <summary>
    /// Every call resets the defaults through init(). If the game seats are not present, those
    /// defaults are kept.
    /// </summary>
    public static void UpdateFacePostion(bool selfMove = false)
    {
        init();
        // 自己没在游戏里，直接退出（临时解决0级的画表情的坐标会有问题的情况）
        if (GameObject.Find("right_player") == null)
        {
            DebugManager.Log("UpdateFacePostion : player not found");
            return;
        }

        if (FacePositions == null)
        {
            DebugManager.Log("UpdateFacePostion : FacePositions is null");
            init();
        }

        // 根据当前屏幕位置进行更新，由于不是scale的，切换屏幕后，表情不会自动改变会位置
        FacePositions[(int)FACE_POS.BOTTOM] = UserHeaderUtil.GetGamingHeaderPos(Eldeto.Game.MaJiang.Base.Orientation.Self);
        FacePositions[(int)FACE_POS.RIGHT] = UserHeaderUtil.GetGamingHeaderPos(Eldeto.Game.MaJiang.Base.Orientation.Right);
        FacePositions[(int)FACE_POS.TOP] = UserHeaderUtil.GetGamingHeaderPos(Eldeto.Game.MaJiang.Base.Orientation.Against);
        FacePositions[(int)FACE_POS.LEFT] = UserHeaderUtil.GetGamingHeaderPos(Eldeto.Game.MaJiang.Base.Orientation.Left);
        // Right and left faces are moved 100 units inward from the headers. For example, a right
        // header at x = 500 gives x = 400.
        FacePositions[(int)FACE_POS.RIGHT].x -= FACE_POS_OFFSET;
        FacePositions[(int)FACE_POS.LEFT].x += FACE_POS_OFFSET;

        // selfMove shifts the bottom and top faces sideways; otherwise bottom moves up and top
        // moves down by 100 units.
        if (selfMove)
        {
            FacePositions[(int)FACE_POS.BOTTOM].x += FACE_POS_OFFSET;
            FacePositions[(int)FACE_POS.TOP].x += FACE_POS_OFFSET;
        }
        else
        {
            FacePositions[(int)FACE_POS.BOTTOM].y += FACE_POS_OFFSET;
            FacePositions[(int)FACE_POS.TOP].y -= FACE_POS_OFFSET;
        }
    }

    /// <summary>
    /// Defaults, in FACE_POS order: bottom (0,0), right (200,0), top (0,100), left (-200,0).
    /// </summary>
    private static void init()
    {
        FacePositions = new Vector3[] { 
		                        new Vector3( 0, 0, 0 ) ,
		                        new Vector3( 2 * FACE_POS_OFFSET, 0, 0),
		                        new Vector3( 0, FACE_POS_OFFSET, 0 ),
		                        new Vector3( -FACE_POS_OFFSET * 2, 0, 0 )
	    };
    }

    void Start()
    {
    }
}
