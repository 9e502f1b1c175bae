/*
 * Builds a grid of clickable face sprites, one per name in ChatFaces, inside the chat panel. The
 * sprites are kept in a static array, so they are created only once and then reused. SetEnable,
 * which is registered with ClickBtnChatFace, greys the faces out and removes their click handlers,
 * or restores them.
 */
using Eldeto.Common;
using UnityEngine;

public class panFaceInit : panChatFaceInit
{
    public static string[] ChatFaces =  new string[] {
		"beihei","chenggong","emo","ganmao","guilian","guobao","heixian","hen","huaiyi","jingxia","jiuming","kelian","ku","laoda","nuli","se","shihua","shuai","shuijiao","tianshi","toule","touxiang","wushi","xiao","yun"
        };

    /// <summary>
    /// Static, so its contents are shared by every instance and outlive any one panel.
    /// </summary>
    static UISprite[] btns = new UISprite[ChatFaces.Length];

    void Awake()
    {
        // Grid layout: 5 columns, cells 70 by 60, with the first row 15 units down.
        this.offsetY = -15;
        this.columns = 5;
        this.spaceX = 70;
        this.spaceY = 60;
        this.emptyPanHeight = 94;

        ClickBtnChatFace.SetFaceEnabled = SetEnable;
        init();
    }

    void init()
    {
        // An empty first slot is taken to mean the grid has not been built yet.
        if (btns[0] == null)
        {
            GameObject pf = (GameObject)Resources.Load("Prefabs/aFace");
            GameObject go;
            Vector3 oldScale = pf.transform.localScale;
            for (int i = 0; i < ChatFaces.Length; i++)
            {
                go = (GameObject)GameObject.Instantiate(pf);
                go.transform.parent = this.transform;
                // Face 7 lands in column 2 and row 1, at x = 140 and y = -15 - 60 = -75.
                go.transform.localPosition = new Vector3(i % columns * spaceX, offsetY - i / columns * spaceY, -1);
                UISprite sp = go.GetComponent<UISprite>();
                sp.spriteName = ChatFaces[i];
                sp.MakePixelPerfect();
                panFaceItemClicked fc = go.GetComponent<panFaceItemClicked>();
                fc.index = i;
                BoxCollider bc = go.GetComponent<BoxCollider>();
                // The collider is divided by the sprite's scale, so the clickable area covers a
                // full grid cell.
                bc.size = new Vector3(spaceX / sp.transform.localScale.x, spaceY / sp.transform.localScale.y, 1);
                btns[i] = sp;
            }

        }
    }

    public override void ResizeBg(int lines = 0)
    {
        // Always sizes the background for all faces, whatever line count is passed in.
        base.ResizeBg(ChatFaces.Length);
    }

    // Use this for initialization
    void Start()
    {
        ResizeBg(0);
    }

    /// <summary>
    /// Removes T when the face is disabled, or adds it when enabled and missing, then returns the
    /// current component or null.
    /// </summary>
    T checkScript<T>(UISprite sp, bool isEnabled, bool createNew = true) where T : MonoBehaviour
    {
        MonoBehaviour obj = sp.GetComponent<T>();
        if (obj != null && !isEnabled)
        {
            DestroyImmediate(obj);
            obj = null;
        }
        else if (obj == null && isEnabled)
        {
            obj = (MonoBehaviour)sp.gameObject.AddComponent(typeof(T));
        }
        return (T)obj;
    }

    void checkAllScripts(UISprite sp, bool isEnabled, int index)
    {
        // Disabled faces lose their click handler. A handler that is added back is given its index
        // again.
        panFaceItemClicked ic = checkScript<panFaceItemClicked>(sp, isEnabled, false);
        if (ic != null)
        {
            ic.index = index;
        }
    }

    public void SetEnable(bool isEnabled = true)
    {
        init();
        for (int i = 0; i < ChatFaces.Length; i++)
        {
            if (btns[i] != null)
            {
                checkAllScripts(btns[i], isEnabled, i);
                btns[i].color = isEnabled ? Color.white : Color.gray;
                btns[i].MakePixelPerfect();
            }
        }
    }
}
