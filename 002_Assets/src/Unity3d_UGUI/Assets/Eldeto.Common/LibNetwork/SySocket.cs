/*
 * Maintains one TCP client connection held in static fields, with a background thread that reads
 * from it and reports data, errors and disconnects through delegates given to the constructor.
 * Connect resolves a host on the caller's thread, opens an IPv4 socket, starts the receive thread
 * and records the outcome through Pub. Connect_new does similar work on a new thread and can fall
 * back through a stored list of ip:port pairs in DoConnectIPList. The socket, the receive thread
 * reference, the stop events and the connect phase are static, so every instance sees and may
 * replace the same connection. Send, Close and connection setup lock on the instance, and the
 * receive thread takes the same lock before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Net;
using System.Net.Sockets;

using UnityEngine;
using SysDebug = System.Diagnostics.Debug;

namespace Eldeto.Common
{
	/// <summary>
	/// Instance fields hold the callbacks, the connect target, the saved ip list and the socket
	/// this instance created; the live socket in mSocket is static and shared by all instances.
	/// </summary>
	class SySocket
	{
		/// <summary>
		/// Storage key whose value ReadIPList parses as ip:port pairs separated by semicolons.
		/// </summary>
		const string KEY_IPLIST = "KEY_IPLIST";

		/// <summary>
		/// Winsock error codes compared with SocketException.SocketErrorCode in Receive; the range
		/// from WSAECONNABORTED to WSAETIMEDOUT decides which errors end the connection.
		/// </summary>
		const int WSAENOTSOCKET = 10038;
		const int WSAECONNABORTED = 10053;
		const int WSAECONNRESET = 10054;
		const int WSAENOBUFS = 10055;
		const int WSAEISCONN = 10056;
		const int WSAENOTCONN = 10057;
		const int WSAESHUTDOWN = 10058;
		const int WSAETOOMANYREFS = 10024;
		const int WSAETIMEDOUT = 10060;
		const int RECEIVE_TIMEOUT = 25 * 1000;
		const int OTHER_TIMEOUT = 1000;
		/// <summary>
		/// Receive tolerates this many consecutive zero-byte reads; the next one ends the loop.
		/// </summary>
		const int CNT_TRY = 5; //maybe a tolerant number

		/// <summary>
		/// m_evtWillStop is polled at the top of every receive loop pass; m_evtStopped is set by a
		/// receive thread as it leaves its loop.
		/// </summary>
		static ManualResetEvent		m_evtWillStop = new ManualResetEvent(false);
		static ManualResetEvent		m_evtStopped = new ManualResetEvent(false);

		/// <summary>
		/// The one live connection for all instances; Receive compares its captured socket against
		/// this field to learn that it has been replaced.
		/// </summary>
		static Socket				mSocket = null;
		static System.Threading.Thread m_thread = null;
		/// <summary>
		/// Last connect error text, cleared at the start of Connect and exposed through ConnError
		/// and ConnInfo.
		/// </summary>
		static string				_ConnError = "";


		//flag: Disconnect for an exception, Disconnect API will not called!
		static volatile bool		sbDisconnectForException = false;
			
		/// <summary>
		/// Target chosen by Connect_new for Connect_Main; Connect_Main may overwrite the host with
		/// the resolved IP.
		/// </summary>
		string willConnHost;
		int willConnPort;
		/// <summary>
		/// Gates DoConnectIPList: while false the list is not tried at all. Connect and every
		/// DoConnectIPList run clear it, and only internal code can set it.
		/// </summary>
		static bool mNeedUseIpList = false;
		public static bool NeedUseIpList
		{
			get { return mNeedUseIpList; }
			internal set { mNeedUseIpList = value; }
		}

		/// <summary>
		/// Progress of the Connect_new path (DOING, OK, FAIL); Connect does not update it.
		/// </summary>
		public ENUM_CONN_STATE ConnState { get; internal set; }

		/// <summary>
		/// Fallback targets; index 0 is the default target for Connect_new and is left out of the
		/// list Connect_Main retries.
		/// </summary>
		List<TIpPort> IpPortsSaved = new List<TIpPort>();

		// the socket that this instance created
		Socket mOwnSocket = null;

		/// <summary>
		/// The default handler only logs; Connect_new attaches caller handlers with +=, so each
		/// call leaves one more handler attached.
		/// </summary>
		CbOnConnectReturn mOnConnectReturn = (result, ip, port, phase, state) =>
		{
			Debugger.LogTime("mOnConnectReturn({0}, {1}, {2}, {3}, {4})", result, ip, port, phase, state);
		};

		/// <summary>
		/// Copies the built-in ips entries into IpPortsSaved, skipping ones List.Contains already
		/// finds, which relies on TIpPort equality.
		/// </summary>
		internal void MakeTestData()
		{
			//for debuging/test use, 
			foreach (var p in ips)
			{
				if (!IpPortsSaved.Contains(p))
				{
					IpPortsSaved.Add(p);
				}
			}
		}

		internal bool CreateSocekt()
		{
			// Close signals the receive thread and fires the disconnect callback before the shared
			// socket is replaced.
			if (mSocket != null && mSocket.Connected)
			{
				Close();
				mSocket = null;
			}

			State = SocketState.INITED;

			SetConnPhase(SocketConnPhase.CREATE, "");
			mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			// Recording the created socket lets the finalizer tell whether the shared socket is
			// still this instance's.
			mOwnSocket = mSocket;
			if (mSocket == null)
			{
				Debugger.Log("==-> SOCKET Create Error: NULL");
				return false;
			}

			State = SocketState.CREATED;

			return true;

		}

		/// <summary>
		/// Fills IpPortsSaved from storage: a stored "a:80;b:81" yields two entries. A non-empty
		/// value replaces the list; an empty one keeps the current list and adds the test entries.
		/// </summary>
		private void ReadIPList()
		{
			// read ips
			string strIpList = Pub.ReadValueWithKey(KEY_IPLIST, "").Trim();
			Debugger.Log("r:strIpList = {0}", strIpList);
			if (string.IsNullOrEmpty(strIpList))
			{
				// for test
				MakeTestData();

				Debugger.Log("No IpList Found! Uset the TEST data.");
			}
			else
			{
				var arrIp = strIpList.Split(';');
				IpPortsSaved.Clear();
				foreach (var item in arrIp)
				{
					// Each item must hold a colon followed by a number, since arrVal[1] and
					// int.Parse depend on it.
					var arrVal = item.Split(':');
					Debugger.Log("  [{0}]:{1}", arrVal[0], arrVal[1]);
					IpPortsSaved.Add(new TIpPort(arrVal[0], int.Parse(arrVal[1])));
				}

			}


		}

		/// <summary>
		/// Builds the same ip:port format ReadIPList parses, with a trailing semicolon, but only
		/// logs it; nothing is stored here.
		/// </summary>
		private void WriteIPList()
		{
			var arrIpPorts = IpPortsSaved.ToArray();

			var sb = new System.Text.StringBuilder();
			foreach (var item in arrIpPorts)
			{
				sb.Append(string.Format("{0}:{1};", item.ip, item.port));
			}

			Debugger.Log("w:strIpList = {0}", sb.ToString());

		}

		/// <summary>
		/// Returns false without starting a thread when the first saved entry lacks an ip or port,
		/// even if host and port are given; otherwise the outcome arrives later through the
		/// onConnectReturn handlers.
		/// </summary>
		public bool Connect_new(string host, int port, CbOnConnect onConnect = null, CbOnConnectReturn onConnectReturn = null)
		{
			mOnConnectReturn += onConnectReturn;
			m_onConnect = onConnect;

			ReadIPList();
			var item = IpPortsSaved[0];

			// An empty host or a zero port falls back to the first saved entry, e.g.
			// Connect_new("", 0) targets IpPortsSaved[0].
			willConnHost = string.IsNullOrEmpty(host) ? item.ip : host;
			willConnPort = port == 0 ? item.port : port;
			if (string.IsNullOrEmpty(item.ip) || item.port <= 0 )
			{
				Debugger.LogTime("x=> Argument(s) are INVALID !!!  Exit now.");
				return false;
			}

			// Connect_Main runs on its own thread, so true is returned before the connection
			// outcome is known.
			var t = new System.Threading.Thread(Connect_Main);
			t.Start();

			return true;
		}

		/// <summary>
		/// Runs on the thread started by Connect_new. It connects directly only if the first
		/// resolved address is in the saved list beyond index 0; otherwise, or after an exception,
		/// it tries the list through DoConnectIPList, which does nothing unless NeedUseIpList is
		/// set.
		/// </summary>
		internal void Connect_Main()
		{
			// Working copy without entry 0, so the default target is not retried by the list
			// fallback.
			var IPPortList = new List<TIpPort>(IpPortsSaved);
			IPPortList.RemoveAt(0);
			lock (this)
			{
				CreateSocekt();

				SetConnPhase(SocketConnPhase.READY, willConnHost);
				try
				{
					var addresses = Dns.GetHostAddresses(willConnHost);
					// after it returns, connect to it
					foreach (var tip in addresses)
					{
						Debugger.LogTime("==> SVR: {0}", tip);
					}

					ConnState = ENUM_CONN_STATE.DOING;
					SetConnPhase(SocketConnPhase.CONNECT, addresses[0].ToString());
					string ip = addresses[0].ToString();
					// Example: saved list [A, B, C] and the host resolves to B; B is in the copy
					// [B, C], so the socket connects directly. If it resolves to D, D is appended
					// and B, C, D are tried in order.
					if (IPPortList.Find(obj => obj.ip == ip) != null)
					{
						willConnHost = ip;
						mSocket.Connect(addresses, willConnPort);

						State = SocketState.CONNECTED;
						SetConnPhase(SocketConnPhase.OK, ip);
						ConnState = ENUM_CONN_STATE.OK;

						CurrentHost = willConnHost;
						// The remote endpoint text is split on ':' to keep the address part.
						CurrentIp = mSocket.RemoteEndPoint.ToString().Split(':')[0];
						CurrentPort = willConnPort;

						Pub.SetConnectResult(mSocket.Connected);
						mOnConnectReturn(mSocket.Connected, CurrentIp, CurrentPort, ConnPhase, ConnState);

						// trigger the Receive Work thread
						m_thread = new Thread(this.Receive);
						// The new receive thread captures the shared socket as it starts and reads
						// only from it.
						m_thread.Start();
						NeedUseIpList = false;
					}
					else
					{
						SetConnPhase(SocketConnPhase.IP_LIST_TODO);
						IPPortList.Add(new TIpPort(ip, willConnPort));

						ConnState = DoConnectIPList(IPPortList) ? ENUM_CONN_STATE.OK : ENUM_CONN_STATE.FAIL;
					}

				}
				catch (Exception e)
				{
					// The phase at the time of the exception shows which step failed: READY means
					// resolution failed, CONNECT means the connect call failed; in any other phase
					// ConnState is left as it was.
					switch (ConnPhase)
					{
					case SocketConnPhase.READY:
						mOnConnectReturn(false, CurrentHost, CurrentPort, ConnPhase, ConnState);
						SetConnPhase(SocketConnPhase.IP_LIST_TODO);

						ConnState = DoConnectIPList(IPPortList) ? ENUM_CONN_STATE.OK : ENUM_CONN_STATE.FAIL;
						break;

					case SocketConnPhase.CONNECT:
						mOnConnectReturn(false, CurrentIp, CurrentPort, ConnPhase, ConnState);
						SetConnPhase(SocketConnPhase.IP_LIST_TODO);
						// The failed target is dropped before the fallback run; whether Remove
						// matches depends on TIpPort equality.
						IPPortList.Remove(new TIpPort(willConnHost, willConnPort));

						ConnState = DoConnectIPList(IPPortList) ? ENUM_CONN_STATE.OK : ENUM_CONN_STATE.FAIL;
						break;
					}
				}

			}
		}




		/// <summary>
		/// Tries each entry in order, closing the shared socket and opening a new one each time,
		/// and stops at the first that connects, starting a receive thread for it. Each failure is
		/// reported with phase IP_LIST_DOING; if none connects, a last report with an empty ip,
		/// port 0 and phase IP_LIST_DONE follows.
		/// </summary>
		internal bool DoConnectIPList(List<TIpPort> IPPortList)
		{
			if (!NeedUseIpList)
				return false;

			TIpPort item = null;
			foreach (var itemIp in IPPortList)
			{
				ConnState = ENUM_CONN_STATE.DOING;
				try
				{
					if (mSocket != null)
					{
						mSocket.Close();
					}
					mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
					mOwnSocket = mSocket;
					mSocket.Connect(itemIp.ip, itemIp.port);
					State = SocketState.CONNECTED;
					ConnState = ENUM_CONN_STATE.OK;

					item = itemIp;

					SetConnPhase(SocketConnPhase.OK, "");
					mOnConnectReturn(true, itemIp.ip, itemIp.port, ConnPhase, ConnState);

					// trigger the Receive Work thread
					m_thread = new Thread(this.Receive);
					m_thread.Start();
					break;

				}
				catch (Exception e)
				{
					SetConnPhase(SocketConnPhase.IP_LIST_DOING);
					mOnConnectReturn(false, itemIp.ip, itemIp.port, ConnPhase, ConnState);
				}

			}

			// Cleared after any run, so the list is tried at most once per setting of the flag.
			NeedUseIpList = false;

			if (item == null)
			{
				SetConnPhase(SocketConnPhase.IP_LIST_DONE);
				ConnState = ENUM_CONN_STATE.FAIL;

				mOnConnectReturn(false, "", 0, ConnPhase, ConnState);

				return false;
			}
			else
			{
				// The working entry moves to index 1 of the saved list, leaving index 0 as the
				// default target; Insert(1) needs at least one entry left after the removal.
				if (IpPortsSaved.Contains(item))
				{
					IpPortsSaved.Remove(item);
				}
				IpPortsSaved.Insert(1, item);
			}

			return true;
		}

		private void ConnDoneFail()
		{
		}


		/// <summary>
		/// Backed by the volatile mState, so the receive loop sees CLOSED when Close sets it from
		/// another thread.
		/// </summary>
		SocketState State
		{
			get { return mState; }
			set { mState = value; }
		}

		public static string ConnError { get { return _ConnError; } }

		/// <summary>
		/// No-op default so the delegate can be invoked before a callback is supplied; a successful
		/// Connect replaces it with its own argument and Close sets it to null.
		/// </summary>
		CbOnConnect m_onConnect = (r, p, h, e) => { };

		volatile SocketState mState;
		ManualResetEvent m_mreTimeout = new ManualResetEvent(false);
		/// <summary>
		/// Built-in entries that MakeTestData copies into the saved list when storage holds no
		/// list.
		/// </summary>
		TIpPort[] ips = new TIpPort[]
		{
			new TIpPort("game.server.example", 5190),
			new TIpPort("192.168.130.235", 5190),
			new TIpPort("203.0.113.2", 200),
		};

		CbOnReceive m_onReceive;
		CbOnError m_onError;
		CbOnSendOk m_onSendOk;
		CbOnDisconnect m_onDisconnect;

		/// <summary>
		/// Filled only after a successful connect; Connect_Main also passes them in failure
		/// reports, where they may still hold earlier values.
		/// </summary>
		public string CurrentHost;
		public string CurrentIp;
		public int CurrentPort;

		// connect phase data
		static SocketConnPhase ConnPhase;
		public bool Connected
		{
			get
			{
				return mSocket != null && mSocket.Connected;
			}
		}

		/// <summary>
		/// Phase and info are static, so the last writer from any instance or thread wins; ConnInfo
		/// reports them.
		/// </summary>
		static void SetConnPhase(SocketConnPhase connPhase, string connPhaseInfo = "")
		{
			SySocket.ConnPhase = connPhase;
			SySocket.ConnPhaseInfo = connPhaseInfo;
		}
		static string ConnPhaseInfo;

		/// <summary>
		/// The phase appears both as its numeric value and as its name, followed by the last error
		/// and the network details from Pub.
		/// </summary>
		public static string ConnInfo
		{
			get
			{
				return
					string.Format("Phase:{0}({1}), Info:{2}, Error:{3}, NetType:{4}, Provider:{5}",
								  (int)SySocket.ConnPhase, SySocket.ConnPhase,
								  SySocket.ConnPhaseInfo,
								  SySocket.ConnError,
								  Pub.NetType, Pub.ProviderType);
			}
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="SySocket"/> class.
		/// </summary>
		/// <param name="onReceive">On receive.</param>
		/// <param name="onError">On error.</param>
		/// <param name="onSendOk">On send ok.</param>
		/// <param name="onConnect">On connect.</param>
		/// <param name="onDisconnect">On disconnect.</param>
		public SySocket(CbOnReceive onReceive, CbOnError onError = null,
				CbOnSendOk onSendOk = null, CbOnConnect onConnect = null, CbOnDisconnect onDisconnect = null)
		{
			// onReceive is stored even when null, and Receive then logs instead of invoking it;
			// the other callbacks keep their defaults when null is passed.
			m_onReceive = onReceive;

			if (onError != null)
			{
				m_onError = onError;
			}

			if (onSendOk != null)
			{
				m_onSendOk = onSendOk;
			}

			if (onConnect != null)
			{
				m_onConnect = onConnect;
			}

			if (onDisconnect != null)
			{
				m_onDisconnect = onDisconnect;
			}
		}

		/// <summary>
		/// Connect to the specified host and port.
		/// </summary>
		/// <returns><c>true</c>, if to was connected, <c>false</c> otherwise.</returns>
		/// <param name="host">Host.</param>
		/// <param name="port">Port.</param>
		/// <param name="onConnect">On connect.</param>
		public bool Connect(string host, int port, CbOnConnect onConnect = null, CbOnConnectReturn onConnectReturn = null)
		{
			// Runs on the caller's thread, so DNS lookup and connect block until done. Returns
			// true only after the receive thread has started and onConnect has been told of
			// success.
			lock (this)
			{
				// A direct connect never uses the fallback list, and an earlier exception flag
				// must not keep Send from writing on the new connection.
				NeedUseIpList = false;
				Debugger.LogTime("<=== Socket.OSSupportsIPv6: {0}, Socket.SupportsIPv4={1}", Socket.OSSupportsIPv6, Socket.SupportsIPv4);
				sbDisconnectForException = false;

				// Spaces are stripped, so "a b.example" becomes "ab.example".
				host = host.Replace(" ", "");
				Debugger.LogTime("<=== Connect to {0}:{1}", host, port);
				_ConnError = "";
				if (mSocket != null)
				{
					try
					{
						Debugger.LogTime("<=== ...");
						if (mSocket.Connected)
						{
							Debugger.LogTime("<=== stop & close");
							Close();

						}
					}
					catch (Exception e)
					{
						Debugger.Log("ERROR: {0}", e.Message);
						_ConnError = "SHUTDOWN" + e.Message;
					}
					finally
					{
						// The shared field is dropped even when Close threw, so the following
						// lines always build a fresh socket.
						mSocket = null;
					}
				}

				SetConnPhase(SocketConnPhase.CREATE);
				Debugger.LogTime("<=== {0}, {1}, {2}", AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
				mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				mOwnSocket = mSocket;
				Debugger.LogTime("<=== Connect {0}", mSocket);
				if (mSocket == null)
				{
					_ConnError = "SOCKET Create Error: NULL";
					Debugger.Log(_ConnError);

					if (m_onConnect != null)
					{
						m_onConnect(false, Pub.SocketResult.ERR1, "", "");
					}

					return false;
				}

				State = SocketState.CREATED;

				try
				{
					SetConnPhase(SocketConnPhase.READY, host);

					var addresses = Dns.GetHostAddresses(host);

					// show the host addresses
					// after it returns, connect to it
					foreach (var tip in addresses)
					{
						Debugger.LogTime("==> SVR: {0}", tip);
					}
					if (Pub.RUNTIME_PLATFORM == RuntimePlatform.IPhonePlayer)
					{
						Thread.Sleep(550);
					}
					SetConnPhase(SocketConnPhase.CONNECT, addresses[0].ToString());

					// Connect(IPAddress[], port) tries the resolved addresses in turn; the phase
					// info still names only the first.
					mSocket.Connect(addresses, port);

					SetConnPhase(SocketConnPhase.OK, addresses[0].ToString());

					// ReferenceEndPoint is availd only after connected
					CurrentHost = host;
					var ip_port = mSocket.RemoteEndPoint.ToString();
					// RemoteEndPoint exists only after connecting; Utils.GetIpFromREP takes the
					// address out of its text.
					CurrentIp = Utils.GetIpFromREP(ip_port, port);
					CurrentPort = port;
					Debugger.LogTime("==> SVR: ipport={0}, {1}, {2}", ip_port, CurrentIp, CurrentPort);

					// The ip and port are saved through Pub.SetCurrentIpPort only when the peer is
					// neither the proxy server (by ip and port) nor the register server (by host
					// and port).
					if (!(Pub.PROXY_SERVER_IP == CurrentIp
						  && Pub.PROXY_SERVER_PORT == CurrentPort))
					{
						if (!(Pub.REGISTER_SERVER_IP == CurrentHost
							  && Pub.REGISTER_SERVER_PORT == CurrentPort))
						{
							Pub.SetCurrentIpPort(CurrentIp, CurrentPort);
						}
					}

					Pub.SetConnectIP(CurrentHost);
					Pub.SetConnectResult(mSocket.Connected);
					if (mSocket.Connected)
					{
						State = SocketState.CONNECTED;

						// stop past receive thread
						if (m_thread != null)
						{
							Debugger.LogTime(">>> Stop ReceiveThread, Connect");
							// WaitForReceiveThreadExit only sets the stop event; the events are
							// reset right after, so the old thread may miss the signal and stops
							// through its sock == mSocket check instead.
							WaitForReceiveThreadExit();
							Debugger.LogTime("m_thread[{0}] <- null",
											 m_thread == null ? 0 : m_thread.ManagedThreadId);
							m_thread = null;
							m_evtWillStop.Reset();
							m_evtStopped.Reset();
						}

						// trigger the Receive Work thread
						m_thread = new Thread(this.Receive);
						// A background thread does not keep the process alive at exit.
						m_thread.IsBackground = true;
						Debugger.Log(">>> new a thread [{0}]", m_thread.ManagedThreadId);
						m_thread.Start();

						// The stored onConnect is replaced by this call's argument, which may be
						// null.
						m_onConnect = onConnect;
						if (m_onConnect != null)
						{
							Debugger.LogDetailTime("==> CONNECT IP: {0}", mSocket.RemoteEndPoint);
							m_onConnect(true, Pub.SocketResult.OK, host, mSocket.RemoteEndPoint.ToString());
						}

						Debugger.LogTime("<--- connected!");
						return true;
					}
					else
					{
						// Reached when Connect returned without throwing yet the socket reports
						// not connected.
						Debugger.Log("--->connect failure!");
						mSocket.Close();

						if (m_onConnect != null)
						{
							m_onConnect(false, Pub.SocketResult.ERR_CONN_TIMEOUT, "", "");
						}

						return false;
					}

				}
				catch (Exception e)
				{
					Pub.SetConnectResult(false);
					if (e is SocketException)
					{
						// For example, a timeout gives a ConnError of "[10060]" followed by the
						// exception message.
						_ConnError = string.Format("[{0}]", (e as SocketException).ErrorCode);
					}
					_ConnError += e.Message;
					Debugger.Log(">>connect Exception: {0}", e.ToString());
					Debugger.Log(">>Close it now.");

					if (m_onConnect != null)
					{
						m_onConnect(false, Pub.SocketResult.ERR2, host, "<SocketException> " + e.Message);
					}

					// Stops any Send loop until the next Connect clears the flag.
					sbDisconnectForException = true;

					return false;
				}
			}
		}

		/// <summary>
		/// Does not block on the thread: it signals m_evtWillStop and forgets the thread reference,
		/// and the thread notices only at the top of its next loop pass or when its blocking
		/// Receive fails.
		/// </summary>
		void WaitForReceiveThreadExit()
		{
			m_evtWillStop.Set();		// will signal to threads to exit

			m_thread = null;
		}


		/// <summary>
		/// Close this instance.
		/// </summary>
		public void Close()
		{
			// Setting CLOSED first makes the receive loop's State check fail. The lock is
			// reentrant, so Receive can call Close while holding it.
			lock (this)
			{
				State = SocketState.CLOSED;

				if (mSocket != null)
				{
					m_mreTimeout.Set();
					State = SocketState.CLOSED;
					if (m_thread != null)
					{
						Debugger.LogTime(">>> Stop ReceiveThread, Close");
						Debugger.LogTime("m_thread[{0}] <- null",
							m_thread == null ? 0 : m_thread.ManagedThreadId);
						// Give your threads a chance to clean up after themselves.

						WaitForReceiveThreadExit();
					}
					if (mSocket != null && mSocket.Connected)
					{
						try
						{
							// Shutdown can throw on a half-closed socket; the error is ignored so
							// the socket is still closed.
							mSocket.Shutdown(SocketShutdown.Both);
						}
						catch (Exception) { }

						mSocket.Close(50);

					}

					// Events are reset after signalling, so a later receive thread does not start
					// already stopped.
					WaitForReceiveThreadExit();
					m_evtWillStop.Reset();
					m_evtStopped.Reset();

					mSocket = null;
					m_onConnect = null;

					// Fires only when a socket existed; a Close with mSocket already null raises
					// no callback.
					if (m_onDisconnect != null)
					{
						m_onDisconnect(true, Pub.SocketResult.OK);
					}
				}

				Debugger.LogTime("<=x= Disconnect.");
				mSocket = null;
			}
		}

		/// <summary>
		/// Send the specified data and len.
		/// </summary>
		/// <returns><c>true</c>, if send was oked, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		/// <param name="len">Length.</param>
		public bool Send(byte[] data, int len)
		{

			// Only one Send, Connect or Close runs at a time on this instance.
			lock (this)
			{
				if (mSocket == null)
				{

					if (m_onSendOk != null)
					{
						m_onSendOk(false, Pub.SocketResult.ERR_NOT_CONNECTED, 0);
					}

					return false;
				}


				// CONNECTED is set only after a successful connect, and Close sets CLOSED.
				if (State != SocketState.CONNECTED)
				{
					if (m_onSendOk != null)
					{
						m_onSendOk(false, Pub.SocketResult.ERR_NOT_CONNECTED, 0);
					}

					return false;
				}

				try
				{
					if (!mSocket.Connected)
					{
						return false;
					}


					int i = 0;
					int r = 0;

					// Socket.Send may write fewer bytes than asked, so the loop resumes at offset
					// i: with len 1000, a first call sending 600 is followed by one sending 400
					// from offset 600. sbDisconnectForException ends the loop early.
					while (i < len && !sbDisconnectForException)
					{
						r = mSocket.Send(data, i, len - i, SocketFlags.None);
						i += r;
					}
					// On a partial send the callback receives the count of bytes that did go out.
					if (i < len)
					{
						if (m_onSendOk != null)
						{
							m_onSendOk(false, Pub.SocketResult.ERR_ON_SEND, i);
						}
						return false;
					}
					if (m_onSendOk != null)
					{
						m_onSendOk(true, Pub.SocketResult.OK, len);
					}

				}
				catch (SocketException e)
				{
					// The callback reports the failure with a count of 0, and the method still
					// returns true.
					Debugger.Log(" SEND error: " + e.Message);

					if (m_onSendOk != null)
					{
						m_onSendOk(false, Pub.SocketResult.ERR_ON_SEND, 0);
					}
				}

				return true;
			}
		}


		/// <summary>
		/// Receive this instance.
		/// </summary>
		public void Receive()
		{
			Debugger.LogTime(">>> Receive_Thread Start ... [{0}]", Thread.CurrentThread.ManagedThreadId);

			// One 10 KB buffer is reused for every read and handed to m_onReceive, so only the
			// first len bytes are valid and the next read overwrites them.
			byte[] buffer = new byte[1024 * 10];
			Socket sock = mSocket; // 本线程只读自己的连接: mSocket 换成新连接后即退出, 不碰新连接
			// A thread started before the state reached CONNECTED reports ERR_NOT_CONNECTED once
			// and exits without closing anything.
			if (State != SocketState.CONNECTED)
			{
				if (m_onReceive != null)
				{
					m_onReceive(true, Pub.SocketResult.ERR_NOT_CONNECTED, 0, buffer);
				}

				Debugger.Log("Receive_Thread return (NOT Connect) ...");
				return;
			}

			var len = 0;
			int nZeros = 0;
			// The loop ends when the stop event is set, the state leaves CONNECTED, or the shared
			// socket is replaced.
			while (!m_evtWillStop.WaitOne(0) && State == SocketState.CONNECTED && sock == mSocket)
			{
				try
				{
					// WOW! if the server is closed, then the Receive() will return a zero!!!!
					len = sock.Receive(buffer);
					// nZeros counts consecutive zero reads: after the sixth, nZeros is 6, above
					// CNT_TRY, and the loop ends with a disconnect callback; any data resets the
					// count.
					if (len <= 0)
					{
						Debugger.Log("<ERROR>: Received Cnt is 0 ({0}) ! {1}", len, nZeros++);
						if (nZeros > CNT_TRY)
						{
							Debugger.Log("Too many 0s.");

							if (m_onDisconnect != null)
							{
								Debugger.Log("RECV zeros disconnect");
								m_onDisconnect(false, Pub.SocketResult.ERR_NOT_CONNECTED);
							}

							break;
						}
						Thread.Sleep(50);
					}
					else
					{
						nZeros = 0;

						// data received, notify the message begin transfer
						if (m_onReceive != null)
						{
							m_onReceive(true, Pub.SocketResult.OK, len, buffer);
						}
						else
						{
							Debugger.Log(">>> ERROR: m_onReceive is null!");
						}

					}

				}
				catch (SocketException e)
				{
					if (m_evtWillStop.WaitOne(0) || sock != mSocket || State != SocketState.CONNECTED) // Close() 关闭的连接不算出错: 否则标记会挡住下一个连接的发送
					{
						break;
					}
					// if Read TimeOut, then go on!
					if (WSAETIMEDOUT == (int)e.SocketErrorCode)
					{
						Debugger.LogTimeErr("RECV TIMEOUT, connected={0}", mSocket.Connected);
						Thread.Sleep(50);
						continue;
					}

					Debugger.LogTimeErr("RECV Exception: [{0}]{1} : {2}",
						e.ErrorCode, e.SocketErrorCode, e.Message);

					if (m_onReceive != null)
					{
						m_onReceive(false, Pub.SocketResult.ERR_ON_RECEIVE, len, buffer);
					}

					// Errors that end the connection are WSAENOTSOCKET or any code from 10053 to
					// 10060 except WSAEISCONN; e.g. 10054 ends the loop, while 10056 or a code
					// outside the range only reports ERR_ON_RECEIVE and keeps reading.
					if ((int)e.SocketErrorCode == WSAENOTSOCKET
						|| ((int)e.SocketErrorCode >= WSAECONNABORTED
							&& (int)e.SocketErrorCode <= WSAETIMEDOUT
							&& (int)e.SocketErrorCode != WSAEISCONN)
					)
					{
						sbDisconnectForException = true;

						Debugger.Log("[{0}]RECV Error! Socket should be disconnected now.", e.ErrorCode);

						if (m_onDisconnect != null)
						{
							m_onDisconnect(false, Pub.SocketResult.ERR_NOT_CONNECTED);
						}

						break;
					}
				}
				catch (Exception e)
				{
					// Any other exception ends the loop, and it is logged only if no stop was
					// requested.
					if (!m_evtWillStop.WaitOne(0))
					{
						Debugger.Log("Unknown Exception: {0}", e);
					}
					break;
				}
			}


			// Set before taking the lock, so it is signalled even when the thread then returns
			// early.
			m_evtStopped.Set();

			Debugger.LogTime(">>> ... Receive_Thread[{0}] Exit now.",
				m_thread == null ? 0 : m_thread.ManagedThreadId);
			Debugger.LogTime(">>> Stop ReceiveThread, Receive");
			Debugger.LogTime(">>> m_thread[{0}] <- null",
				m_thread == null ? 0 : m_thread.ManagedThreadId);
			lock (this) // 与 Connect 互斥: 只关闭自己的连接
			{
				if (sock != mSocket) return;
				m_thread = null;
				Close();
				mSocket = null;
			}
		}


		/// <summary>
		/// Runs on the finalizer thread; it sets the stop event before Close so a running receive
		/// loop ends on its next pass.
		/// </summary>
		~SySocket()
		{
			// the shared connection belongs to another instance: leave it alone
			if (mSocket == null || mSocket != mOwnSocket)
			{
				return;
			}
			m_evtWillStop.Set();
			Close();
		}

		/// <summary>
		/// Signals every receive thread and closes the shared socket, so a blocked Receive throws
		/// and its thread sees the event; unlike Close, no callbacks fire and mSocket stays set.
		/// </summary>
		public static void StopRecvThread()
		{
			m_evtWillStop.Set();
			if (mSocket != null)
			{
				mSocket.Close();
			}
		}
	}
}
