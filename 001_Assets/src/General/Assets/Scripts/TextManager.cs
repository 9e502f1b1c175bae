/*
 * Loads each text file from Resources once, parses it into a dictionary with NGUI's ByteReader,
 * caches it by path, and answers key lookups from that cache.
 */
using System.Collections.Generic;
using UnityEngine;

// 文字表: Resources 下的 "key = value" 文本, 找不到的 key 原样返回
public class TextManager
{
    static Dictionary<string, Dictionary<string, string>> files = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Get and LoadText both read the "Text/string" file.
    /// </summary>
    public static string Get(string key) { return GetLanguageText("Text/string", key); }
    public static string LoadText(string key) { return GetLanguageText("Text/string", key); }

    public static string GetLanguageText(string file, string key)
    {
        Dictionary<string, string> dict;
        if (!files.TryGetValue(file, out dict))
        {
            TextAsset asset = Resources.Load(file, typeof(TextAsset)) as TextAsset;
            // When no asset loads, an empty dictionary is cached, so the file is never tried again
            // and every lookup returns its key.
            dict = asset != null ? new ByteReader(asset).ReadDictionary() : new Dictionary<string, string>();
            files[file] = dict;
        }
        string value;
        return dict.TryGetValue(key, out value) ? value : key;
    }
}
