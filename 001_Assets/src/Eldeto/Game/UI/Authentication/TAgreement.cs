/*
 * Holds the name-authorization agreement text and its version. Init restores them from DataCache.
 * resolveAgreement replaces them from a JSON reply and writes the new version and text back to the
 * cache. AgreementData is the cached form, stored as one string with the version and content
 * joined by '$'. Msg is set only from the JSON reply and is not cached.
 */
using System.IO;
using LitJson;
using UnityEngine;

public class TAgreement : TSingleton<TAgreement>
{
    public const string AGREEMENT_URL = "http://agreement.example/gamehelp/NameAuthorization";

    const string CacheKey = "AgreementData";

    #region static property

    /// <summary>
    /// Loaded means non-empty content, so a cached entry with empty text counts as not loaded.
    /// </summary>
    public bool isLoadedData
    {
        get
        {
            return !string.IsNullOrEmpty(AgreementContent);
        }
    }

    public string Version { get; private set; }

    public string Msg { get; private set; }

    public string AgreementContent { get; private set; }

    AgreementData localAgreementData
    {
        get
        {
            return DataCache.Get<AgreementData>(CacheKey, null);
        }
        set
        {
            DataCache.Set(CacheKey, value);
        }
    }

    public bool isVersionExist
    {
        get
        {
            return !string.IsNullOrEmpty(Version);
        }
    }
    #endregion//static property

    #region  public method
    public void Init()
    {
        var aggData = localAgreementData;
        if (aggData != null)
        {
            Debug.Log(string.Format("!!! Agreement Init have LocalData [<b>Version</b> :{0}][<b>Agreement length</b> :{1}]", aggData.version, aggData.content));
            Version = aggData.version;
            AgreementContent = aggData.content;
        }
        else
        {
            Debug.Log("!!! Agreement Init dont have LocalData");
        }
    }

    public void resolveAgreement(string text)
    {
        Debug.Log("!!! Agreement resolveAgreement");
        // Expects string fields "version", "msg" and "agreement" in the root object.
        var rootData = JsonMapper.ToObject(text);

        Version = (string)rootData["version"];
        Msg = (string)rootData["msg"];
        AgreementContent = (string)rootData["agreement"];

        Debug.Log(string.Format("!!! Agreement:[<b>Version</b> :{0}][<b>Msg</b> :{1}][<b>Agreement length</b> :{2}]", Version, Msg, AgreementContent));

        localAgreementData = new AgreementData(Version, AgreementContent);
    }
    #endregion//public method
}

class AgreementData : DataCacheSerialize
{
    public AgreementData() { }
    public AgreementData(string version, string content)
    {
        this.version = version;
        this.content = content;
    }
    public string version { get; private set; }
    public string content { get; private set; }

    public override byte[] GetBytes()
    {
        string info = string.Empty;
        // e.g. version "3" and content "abc" become "3$abc".
        info = info + version + "$" + content;
        return ToBytes(info);
    }

    public override bool SetBytes(byte[] bytes)
    {
        var info = ToString(bytes);

        using (var sr = new StringReader(info))
        {

            string s = sr.ReadToEnd();
          
            // An empty string leaves both fields unset, yet the call still reports true.
            if (!string.IsNullOrEmpty(s))
            {
                // Splits only at the first '$', so the content may contain '$' but the version
                // must not: "3$a$b" reads back as version "3" and content "a$b".
                string[] infoArr = s.Split(new char[] { '$' }, 2);
                this.version = infoArr[0];
                this.content = infoArr[1];               

            }
        }
        return true;
    }



}
