/*
 * Sends UTF-8 encoded POST requests through coroutines and hands the response text to a callback.
 * Post starts RealPost on one shared instance, which waits for the WWW request to finish before
 * calling back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HttpManager : MonoBehaviour
{
	public delegate void RespCallback(string str);

	private static HttpManager _mSelf;

	private static HttpManager mSelf
	{
		get
		{
			// The first Post with no instance creates a GameObject; AddComponent runs Awake, which
			// stores it, so later calls reuse it.
			if (_mSelf == null)
			{
				_mSelf = new GameObject("HttpGameObject").AddComponent<HttpManager>();
			}

			return _mSelf;
		}
	}

	void Awake()
	{
		_mSelf = this;
	}


	public static void Post(string url, string postDataStr, RespCallback callback)
	{
		mSelf.StartCoroutine (RealPost (url, postDataStr , callback));
	}


	private static IEnumerator RealPost(string url, string postDataStr, RespCallback callback)
	{	
		WWW www = new WWW(url, GetEncoding().GetBytes(postDataStr));

		yield return www;

		callback(www.text);
	}
	
	
	private static System.Text.Encoding GetEncoding()
	{
		return System.Text.Encoding.UTF8;
	}


	public static string UrlEncode(string str)
	{
		return WWW.EscapeURL(str, System.Text.Encoding.UTF8);
	}
}
