/*
 * On click, opens the sub-entry panel for EntryId when it is above zero; with the default 0 the
 * click only logs.
 */
using UnityEngine;


namespace Eldeto.Game.PublicModule.Match
{
    /// 点击顶层房间
	public class MatchTopRoomClick: MonoBehaviour
    {
        /// 点击时，显示的层级房间ID（注：顶层房时，使用父EntryId去查层级房）
        /// 如果值为0，表明显示的就是顶层房
        public uint EntryId = 0;

        public void OnClick() 
        {
            Debug.Log("OnClick--EntryId=" + EntryId);
            if (EntryId > 0)
            {
                MatchSubEntryPanel.Show(EntryId);
            }
        }
	}
}
