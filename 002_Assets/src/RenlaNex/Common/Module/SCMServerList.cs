/*
 * Shared list of room nodes. Clear and AddNode lock on Nodes itself, so readers of the public list
 * can take the same lock.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    /// <summary>
    /// 登录时收到的本游戏的游戏币房间.
    /// </summary>
    public class SCMServerList
    {
        public static readonly SCMServerList Singleton = new SCMServerList();

        public readonly List<ServerNode> Nodes = new List<ServerNode>();

        public void Clear()
        {
            lock (Nodes) Nodes.Clear();
        }

        public void AddNode(ServerNode node)
        {
            lock (Nodes) Nodes.Add(node);
        }
    }
}
