/*
 * Declares a delegate taking a content GameObject and a public field of that type for other code
 * to assign and call.
 */
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    /// <summary>
    /// 标签切换回调
    /// </summary>
    public class TabChanged : MonoBehaviour
    {
        /// <summary>
        /// 点击后的回调
        /// </summary>
        public OnTabClicked OnTabSelected;
        public delegate void OnTabClicked (GameObject contentObj);
    }
}
