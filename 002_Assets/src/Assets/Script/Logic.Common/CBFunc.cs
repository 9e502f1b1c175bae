/*
 * Declares callback delegate types passed between the networking and logic code. Socket error,
 * connect, disconnect, receive and send results carry a success flag and a Pub.SocketResult code;
 * the rest cover connection progress, task completion, commands, key-value storage and provider
 * type.
 */
using UnityEngine;
using System.Collections;

namespace Eldeto.Common
{
	public delegate void CbOnError(Pub.SocketResult errId, string errMsg=" <error: no description> ");
	public delegate void CbOnConnect(bool success, Pub.SocketResult errId ,string dns ="" , string ip_port="" );
	public delegate void CbOnDisconnect(bool success, Pub.SocketResult errId);
	public delegate void CbOnReceive(bool success, Pub.SocketResult errId, int length ,byte[] data);
	public delegate void CbOnSendOk(bool success, Pub.SocketResult errId, int length);

	public delegate void CbOnConnectReturn(bool success, string host,int port, SocketConnPhase phase, ENUM_CONN_STATE state);

	public delegate void CbOnTaskDone(bool success, System.Collections.Generic.Queue<MsgCmdItem> task);
    public delegate object CbOnCmdReady(Pub.TMsgIds ids, object obj);
    public delegate void CbWriteValueWithKey(string key, string value);
    /// <summary>
    /// value_default is optional and defaults to an empty string when the caller leaves it out.
    /// </summary>
    public delegate string CbReadValueWithKey(string key, string value_default = "");
    public delegate int CbGetNetProviderType();
	/// <summary>
	/// 逻辑中的固定判断方法
	/// </summary>
	public delegate bool CbIsFlag();
}
