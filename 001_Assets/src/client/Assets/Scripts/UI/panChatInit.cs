/*
 * Lays out the fixed chat phrases as a list and sizes its background to fit. panChatFaceInit holds
 * the grid spacing and the background formula. panChatInit places one copy of a template per
 * phrase and bases the background height on the phrase count.
 */
using UnityEngine;

public class panChatFaceInit : MonoBehaviour
{
    public int offsetY = 0;
    public Transform BgTransform;
    public int columns = 2; // 一行的对象数
    public float spaceX = 180;
    public float spaceY = 50;
    public float emptyPanHeight = 94f; // 94为一行时调好的高度
    public virtual void ResizeBg(int lines = 0)
    {
        UISprite spBg = BgTransform.GetComponent<UISprite>();
        // Uses integer division for rows. For example, 11 lines, 1 column and spaceY 40 give 94 +
        // 440 = 534.
        spBg.height = Mathf.RoundToInt(emptyPanHeight + (spaceY * (lines / columns)));
        spBg.Update();
    }
}
public class panChatInit : panChatFaceInit
{
    public GameObject Template;

    private readonly string[] ChatMsgs = new string[]{
		"大家好，我是新手，请多多指教！",
		"菜鸟，让哥来教你怎么玩麻将！",
		"菜鸟，让姐来教你怎么玩麻将！",
		"我要把你们赢得只剩一条内裤！",
		"人生寂寞如雪，高处不胜寒啊！",
		"清一色一条龙，拿钱拿钱！",
		"哇塞！帅哥你太牛了！",
		"哇塞！美女你太牛了！",
		"快点啊，我等得花儿都开了！",
		"土豪…你太有钱了！",
		"快没金币了，你们都输给我吧！",
	};

    /// <summary>
    /// Ignores the passed line count and sizes by the number of phrases.
    /// </summary>
    public override void ResizeBg(int lines = 0)
    {
        base.ResizeBg(ChatMsgs.Length);
    }

    /// <summary>
    /// Switches to a single column before placing items, so each phrase takes its own row.
    /// </summary>
    void Start()
    {
        offsetY = -10;
        columns = 1;
        spaceY = 40;
        for (int i = 0; i < ChatMsgs.Length; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Template);
            go.SetActive(true);
            go.transform.parent = this.transform;
            go.transform.localScale = Vector3.one;
            // With one column, item i sits at x = 0 and y = -10 - 40·i; for example, i = 3 gives y
            // = -130.
            go.transform.localPosition = new Vector3(i % columns * spaceX, offsetY - i / columns * spaceY, -1);

            // Set msg
            go.transform.Find("Label").GetComponent<UILabel>().text = ChatMsgs[i];
        }
    }
}
