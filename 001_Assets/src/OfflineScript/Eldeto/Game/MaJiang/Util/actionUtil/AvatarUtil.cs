/*
 * Supplies avatar icon names and user data to callers through AvatarProxy callbacks, caching user
 * data by uid. If a uid's data is already cached, SetAvatar calls the callback at once. Otherwise
 * it stores the callback and requests the data with CommModule.GetUserLogoIndex, and the later
 * SetData call caches the result and runs the pending callbacks. After each delivery, the players'
 * Sex flags are refreshed from their logo indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Common;
using Eldeto.Common.MainHall;
using static Eldeto.Common.HallLogic;

public class AvatarUtil
{
    private static Dictionary<int, String> mMap = new Dictionary<int, String>();

    /// <summary>
    /// Fills the table for logo indices 0 to 9 on the first call, and an index outside that range
    /// makes the indexer throw KeyNotFoundException.
    /// </summary>
    private static String GetAvatar(int index)
    {
        if (mMap.Count == 0)
        {
            mMap[0] = "nv1";
            mMap[1] = "nv2";
            mMap[2] = "nv3";
            mMap[3] = "nv4";
            mMap[4] = "nv5";
            mMap[5] = "nan1";
            mMap[6] = "nan2";
            mMap[7] = "nan3";
            mMap[8] = "nan4";
            mMap[9] = "nan5";
        }
        return mMap[index];
    }

    private static Dictionary<long, Plugin_UserData> mAvatar = new Dictionary<long, Plugin_UserData>();
    private static Dictionary<long, AvatarProxy> mProxy = new Dictionary<long, AvatarProxy>();

    public static void SetAvatar(long uid, AvatarProxy proxy)
    {
        // The local player's data is taken from UserDataEx.userData, so that player's callback
        // always runs immediately.
        if (uid == GamingData.CardPlayers[(int)GamingData.CurrentIdx].Uid)
        {
            mAvatar[uid] = UserDataEx.userData;
        }
        if (mAvatar.ContainsKey(uid))
        {
            proxy(GetAvatar(mAvatar[uid].iLogo), mAvatar[uid]);
            UpdatePlayUserSex();
        }
        else
        {
            // Only one pending callback is kept per uid, so a second request made before the data
            // arrives replaces the first.
            mProxy[uid] = proxy;
            CommModule.GetUserLogoIndex((uint)uid, 0);
        }
    }

    public static void SetData(Plugin_UserData data)
    {
        mAvatar[data.dwUserId] = data;
        RunProxy();
    }

    /// <summary>
    /// Runs and removes each pending callback whose uid now has data, and leaves callbacks for
    /// other uids waiting.
    /// </summary>
    private static void RunProxy() 
    {
        foreach (long uid in mAvatar.Keys)
        {
            if (mProxy.ContainsKey(uid))
            {
                if (mProxy[uid] != null)
                {
                    mProxy[uid](GetAvatar(mAvatar[uid].iLogo), mAvatar[uid]);
                }
                mProxy.Remove(uid);
            }
        }
        UpdatePlayUserSex();
    }

    /// <summary>
    /// Checks the four seats, and for any seat whose uid has cached data, a logo index above 4 sets
    /// Sex to true and 0 to 4 sets it to false.
    /// </summary>
    private static void UpdatePlayUserSex() {
        for (int i = 0; i < 4; i++) {
            if (GamingData.CardPlayers[(int)i] != null && mAvatar.ContainsKey(GamingData.CardPlayers[(int)i].Uid))
            {
                if (mAvatar[GamingData.CardPlayers[(int)i].Uid].iLogo > 4)
                {
                    GamingData.CardPlayers[(int)i].Sex = true;
                }
                else
                {
                    GamingData.CardPlayers[(int)i].Sex = false;
                }
            }
        }
    }

    public delegate void AvatarProxy(String icon, Plugin_UserData data);
}
