/*
 * Shows one object out of a set, chosen by a string key, and hides the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowGroup : MonoBehaviour
{

    public string[] Chars;
    public GameObject[] go;

    Dictionary<string, GameObject> mMap = null;

    public Dictionary<string, GameObject> Map
    {
        get
        {

            if (mMap == null)
            {

                SetMap();
            }
            return mMap;
        }

    }

    /// <summary>
    /// Every mapped object is hidden first, so an unknown key leaves all of them hidden and returns
    /// null.
    /// </summary>
    public GameObject ShowObject(string Char)
    {

        foreach (var item in Map)
        {

            item.Value.SetActive(false);
        }

        if (Map.ContainsKey(Char))
        {
            Map[Char].SetActive(true);
            return Map[Char];
        }

        return null;
    }

    void SetMap()
    {
        mMap = new Dictionary<string, GameObject>();

        // Pairs Chars[i] with go[i]; keys beyond go's length are dropped, and a repeated key keeps
        // the later object.
        for (int i = 0; i < Chars.Length; i++)
        {

            if (go.Length > i)
            {

                mMap[Chars[i]] = go[i];
            }
        }
    }
}
