/*
 * Plays sound clips by key, mapping each key through a text config under Resources/Sounds to a
 * clip path. Each clip is loaded once and cached. Play hands the clip to NGUITools. PlayAlone adds
 * a fresh AudioSource to one shared object, sets its volume by sound type, and either loops it or
 * destroys it after the clip's length. SwitchConfig empties both caches so the next play loads the
 * new config.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Sound manager.
/// </summary>
public class SoundManager
{
    /// <summary>
    /// Holds every AudioSource that PlayAlone adds; it is created on first use and shared by all
    /// later calls.
    /// </summary>
    private static GameObject ObjPlaySound;      // 单独播放的游戏物体

    static AudioListener mListener;

    static string ConfigName = "Default";
    private static Dictionary<string, string> Config = new Dictionary<string, string>();
    private static Dictionary<string, AudioClip> Sounds = new Dictionary<string, AudioClip>();
    
    public static AudioSource Play(string key, SoundType type)
    {
        if (Config.Count == 0)
        {
            LoadConfig(ConfigName);
        }

        if( !Config.ContainsKey(key))
        {
            DebugManager.LogErr("Can not find Sound:"+key);
            return null;
        }

        if( !Sounds.ContainsKey(key))
        {
            // The clip is stored even when loading yields null, so that key is not loaded again
            // until SwitchConfig clears the cache.
            Sounds[key] = Resources.Load("Sounds/" + Config[key], typeof(AudioClip)) as AudioClip;
        }

        return NGUITools.PlaySound(Sounds[key]);
    }

    public static void LoadConfig(string name)
    {
        TextAsset file = Resources.Load("Sounds/" + name, typeof(TextAsset)) as TextAsset;
        // A match must begin right after a newline, so the file's first line cannot match; a line
        // such as "1 2 3 4 abc.x" gives key "1-2-3-4" and path "abc", the text before the line's
        // last period.
        Regex exp = new Regex(@"\n(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(.*)\.");

        MatchCollection matches = exp.Matches(file.text);

        foreach (Match match in matches)
        {
            string key = match.Groups[1].Value + "-" + match.Groups[2].Value + "-" + match.Groups[3].Value + "-" + match.Groups[4].Value;
            // A later line with the same four numbers overwrites the earlier entry.
            Config[key] = match.Groups[5].Value;
        }
    }

    public static AudioSource PlayAlone(string key, SoundType type, bool loop)
    {
        // Makes sure an AudioListener exists so the source added below has something to be heard
        // through.
        CheckListener();

        if (Config.Count == 0)
        {
            LoadConfig(ConfigName);
        }

        if (!Config.ContainsKey(key))
        {
            DebugManager.LogErr("Can not find Sound:" + key);
            return null;
        }

        if (!Sounds.ContainsKey(key))
        {
            Sounds[key] = Resources.Load("Sounds/" + Config[key], typeof(AudioClip)) as AudioClip;
        }

        if (ObjPlaySound == null)
        {
            ObjPlaySound = new GameObject("PlaySound");  
        }


        AudioSource snd = ObjPlaySound.AddComponent<AudioSource>();
        snd.priority = 255;
        snd.clip = Sounds[key];
        // Only SPEAK, EFFECT and BG set a volume; any other type keeps the AudioSource default.
        switch (type)
        {
            case SoundType.SPEAK:
            case SoundType.EFFECT:
                snd.volume = GameMain.Music;
                break;

            case SoundType.BG:
                snd.volume = GameMain.BgMusic;
                break;
        }

        if( loop)
        {
            snd.loop = true;
        }
        else
        {
            // A one-shot source is removed once the clip length in seconds has passed; looping
            // sources stay on ObjPlaySound until the caller removes them.
            GameObject.Destroy(snd,Sounds[key].length);
        }

        snd.Play();

        return snd;
    }

    static void CheckListener()
    {
        if (mListener != null) 
            return;
        // First time use? Find the listener, or add it to the camera
        mListener = GameObject.FindObjectOfType(typeof(AudioListener)) as AudioListener;

        // With no listener in the scene, one is added to the main camera or else to any camera;
        // with no camera at all, mListener stays null and the search repeats on the next call.
        if (mListener == null)
        {
            Camera cam = Camera.main;
            if (cam == null)
                cam = GameObject.FindObjectOfType(typeof(Camera)) as Camera;
            if (cam != null)
                mListener = cam.gameObject.AddComponent<AudioListener>();
        }
    }

    public static void SwitchConfig(string conf)
    {
        // Asking for the current name keeps the caches. Any other name clears them, and because
        // Config is then empty, Play or PlayAlone reloads it on demand.
        if( ConfigName.Equals(conf))
        {
            return;
        }

        ConfigName = conf;
        Config.Clear();
        Sounds.Clear();
    }
}
