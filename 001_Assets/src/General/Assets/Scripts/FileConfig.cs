/*
 * Reads optional key=value settings from a platform-specific game.conf file. The file is loaded
 * once, on the first Get while On is true; if it is missing at that point, the map stays empty.
 * Each line is split on '=' and kept only if it has exactly two parts, so a=b=c is skipped. Both
 * sides are trimmed, and a later duplicate key overwrites an earlier one.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class FileConfig
{
    private static Dictionary<string, string> mConfig;

    /// <summary>
    /// While this is false, Get returns an empty string without reading the file.
    /// </summary>
    public static bool On = false;

    private static string FilePath
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsPlayer:
                    return Application.dataPath + "/../game.conf";
                case RuntimePlatform.IPhonePlayer:
                    return Application.persistentDataPath + "/game.conf";
                case RuntimePlatform.Android:
                    return "/sdcard/.solravan/game.conf";
                default:
                    return string.Empty;
            }
        }
    }

    private static void Load()
    {
        if (mConfig == null)
        {
            mConfig = new Dictionary<string, string>();
            FileInfo file = new FileInfo(FilePath);
            if (file.Exists)
            {
                string[] lines = File.ReadAllLines(FilePath, Encoding.UTF8);
                foreach (string line in lines)
                {
                    string[] pair = line.Split('=');
                    if (pair.Length == 2)
                    {
                        mConfig[pair[0].Trim()] = pair[1].Trim();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns an empty string when the switch is off or the key is absent, so callers cannot tell
    /// an empty value from a missing one.
    /// </summary>
    public static string Get(string key)
    {
        if (!On)
        {
            return string.Empty;
        }
        Load();
        if (mConfig.ContainsKey(key))
        {
            return mConfig[key];
        }
        return string.Empty;
    }
}
