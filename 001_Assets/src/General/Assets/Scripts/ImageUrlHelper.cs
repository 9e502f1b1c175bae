/*
 * Resolves image IDs to URLs, serving known ones immediately and asking the server for the rest.
 * The lazily built singleton loads its map from DataCache and installs a static message handler.
 * Get either calls back at once or queues the callback and sends a picture request. A successful
 * reply (main id 3, sub id 140) runs the queued callbacks, then stores and persists the URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Eldeto.Common;

internal class ImageUrlHelper
{
	private const string CacheKey = "ImageUrlData";

	private static ImageUrlHelper mSelf;

	private Dictionary<int, string> Data;

	private ImageUrlData Cache;

	private Dictionary<int, List<Action<string>>> ActionList =
		new Dictionary<int, List<Action<string>>>();

	private ImageUrlHelper ()
	{
		Cache = DataCache.Get<ImageUrlData> (CacheKey);
		if (Cache == null) {
			Cache = new ImageUrlData ();
		}
		Data = Cache.Data;
		CommModule.AddStaticUiMsgHandler (ListenMessage);
	}

	static ImageUrlHelper Instance {
		get {
			if (mSelf == null) {
				mSelf = new ImageUrlHelper ();
			}
			return mSelf;
		}
	}

	private void Save (int id, string url)
	{
		Data [id] = url;
		DataCache.Set (CacheKey, Cache);
	}

	private bool ListenMessage (MsgItem msg)
	{
		if (msg.idMain == 3 && msg.idSub == 140) {
			WPServer_Picture_Resp resp = (WPServer_Picture_Resp)msg.msg;
			// A failed reply is still consumed, but its queued callbacks stay waiting.
			if (resp.Success) {
				if (ActionList.ContainsKey (resp.iPicID)) {
					foreach (Action<string> callBack in ActionList[resp.iPicID]) {
						callBack (resp.StrUrl);
					}
					ActionList.Remove (resp.iPicID);
				}
				Save (resp.iPicID, resp.StrUrl);
			}
			return true;
		}
		return false;
	}

	private void RequestImageUrl (int id)
	{
		WPServer_Picture_Req req = new WPServer_Picture_Req ((int)id, (int)GlobalData.CurrentUser.Uid, 0);
		CommModule.SendMsg (req);
	}

	public static void Get (int imageId, Action<string> callBack)
	{
		if (Instance.Data.ContainsKey (imageId)) {
			callBack (Instance.Data [imageId]);
		} else {
			if (!Instance.ActionList.ContainsKey (imageId)) {
				Instance.ActionList [imageId] = new List<Action<string>> ();
			}
			Instance.ActionList [imageId].Add (callBack);
			// A request is sent on every Get for an uncached ID, even when callbacks for that ID
			// are already queued; a single reply serves all of them.
			Instance.RequestImageUrl (imageId);
		}
	}

	public static void Set (int id, string url)
	{
		Instance.Save (id, url);
	}

	#region Class

	private class ImageUrlData : DataCacheSerialize
	{
		public Dictionary<int, string> Data =
			new Dictionary<int, string> ();

		public override byte[] GetBytes ()
		{
			string str = string.Empty;
			foreach (int key in Data.Keys) {
				// Each entry is serialized as one id@url line; SetBytes splits each line on '@' to
				// rebuild the map.
				str += key + "@" + Data [key] + "\n";
			}
			return ToBytes (str);
		}

		public override bool SetBytes (byte[] bytes)
		{
			string str = ToString (bytes);
			using (StringReader reader = new StringReader(str)) {
				string line = reader.ReadLine ();
				while (line != null) {
					if (!string.IsNullOrEmpty (line)) {
						string[] temp = line.Split ('@');
						Data.Add (int.Parse (temp [0]), temp [1]);
					}
					line = reader.ReadLine ();
				}
			}
			return true;
		}
	}

	#endregion
}
