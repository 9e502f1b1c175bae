/*
 * Inspects incoming messages for notices without consuming them, since ShowNotify always returns
 * false. A main id 3, sub 50 hint shows a dialog only when flag bit 0x100 is set. A main id 1, sub
 * 255 disconnect error is logged, and outside the RoomChoose, gaming and Connecting scenes it is
 * also reported as an error event.
 */
using Eldeto.Common;
using UnityEngine;

internal class Notify {
    public static bool ShowNotify(MsgItem item) {
        if (item.idMain == 3) {
            switch (item.idSub) {
                case 50:
                    DebugManager.LogWarning(item.msg);
                    var msg = (WP_WPServer_Hint_Msg_Ex) item.msg;
                    if ((msg.flag & 0x100) != 0) {
                        Dialog.ShowOnlyMessage(msg.HintString);
                    }
                    break;
            }
        } else if (item.idMain == 1 && item.idSub == 255) {
            var ret = (SCMDisconnectOrHeartMissed) item.msg;
            if (ret.IsError) { 
                DebugManager.LogError("连接已断开！[0000] {0}", Application.loadedLevelName);
                if (Application.loadedLevelName != "RoomChoose"
                    && Application.loadedLevelName != "gaming"
                    && Application.loadedLevelName != "Connecting")
                {
                    StatisticsUtil.addErrorEvent("Common", "连接已断开！[0000]");
                }
            }
        }
        return false;
    }

    internal static void BackToLogin (bool isok)
    {
        SceneManager.LoadAppScenes("Start");
    }
}
