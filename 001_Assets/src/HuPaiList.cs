/*
 * Gives a single shared access point to each seat's winning hands, nickname, total fan and head
 * sprite name. All of these are read straight from GamingData.CardPlayers, and addTestHuPai can
 * fill those lists with sample entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Eldeto.Game.MaJiang.Base;

public class HuPaiList
{

    public static HuPaiList ins()
    {
        return instance;
    }
    //作为该类的唯一实例
    private static HuPaiList instance = new HuPaiList();

    public HuPaiList()
    {

    }

    //===================测试数据======================
    public void addTestHuPai()
    {
        // Each call appends ten entries to each of the four seats, so calling it twice doubles the
        // lists.
        for (int i = 0; i < 4; i++)
        {
            List<HuMaJiangPai> lst = GamingData.CardPlayers[i].HuPaiList;
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 3));
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 3 + i));
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 2));
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 1));
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 3));
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 3 + i));
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 2));
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 1));
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 1));
            lst.Add(new HuMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3), Orientation.Self, 1));
        }
    }

    /// <summary>
    /// The player's own list is returned, so any change made to it changes the game data.
    /// </summary>
    public List<HuMaJiangPai> getHuMaJiangPaiList(int userIndex)
    {
        List<HuMaJiangPai> lst = GamingData.CardPlayers[userIndex].HuPaiList;
        return lst;

    }

    //名字
    public string getUserName(int userIndex)
    {
        return GamingData.CardPlayers[userIndex].Nickname;
    }

    /// <summary>
    /// 得到胡牌的总的番数
    /// </summary>
    /// <param name="userIndex"></param>
    /// <returns></returns>
    public int getHuPaiCount(int userIndex)
    {
        // An empty list gives 0, and entries with fan 10, 4 and 1 give 15.
        List<HuMaJiangPai> lst = GamingData.CardPlayers[userIndex].HuPaiList;
        int count = 0;
        foreach (HuMaJiangPai pai in lst)
        {
            count += pai.fan;
        }

        return count;
    }


    /// <summary>
    /// Index 4 is reserved for the banker, and seats 0 to 3 use the first four names.
    /// </summary>
    private static string[] OrientationNames = new string[]{"east1", "south1", "west1", "north1", "maker1"};

    //帽子是谁的
    //把庄家替换
    public string getSprite(int userIndex) {
        // If the banker is seat 2, seat 2 gets "maker1" and seat 1 still gets "south1".
        if (userIndex == (int)GamingData.Banker)
        {
            userIndex = 4;
        }

        return OrientationNames[userIndex];
    }
}
