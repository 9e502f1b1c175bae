/*
 * Plays a voice clip and an effect sound for a claimed tile, and destroys its own object after
 * three seconds.
 */
using Eldeto.Proto;
using UnityEngine;
using Eldeto.Game.MaJiang.Base;

public class PopPai : MonoBehaviour {

    private float time = 0;

    void Update()
    {
        time += Time.deltaTime;

        if (time >= 3f)
        {
            Destroy(gameObject);
        }
    }

    public static void Show(SitDirection direction, MaJiangPai pai)
    {
        Orientation dir = GamingData.translateTheDir(direction);

        string str = "0-";//碰牌语音
        str = str + ((dir == Orientation.Self) ? "0-" : "1-");//是不是自己
        str = str + (GamingData.CardPlayers[(byte)direction].Sex ? "1-" : "0-");//性别

        // The offset starts at -1. Tiao adds 10 and Tong adds 20, so a Tiao whose (byte)MjValue is
        // 3 gives 12. Any other type gives the value minus 1.
        int pi = -1;
        switch (pai.MjType)
        {
            case MaJiangPaiTypes.Tiao:
                pi = pi + 10;
                break;
            case MaJiangPaiTypes.Tong:
                pi = pi + 20;
                break;
        }
        str = str + ((byte)pai.MjValue + pi);
		
		SoundManager.Play(str, SoundType.SPEAK);
		SoundManager.Play("11-0-0-5", SoundType.EFFECT);
    }
}
