/*
 * Stores booleans in PlayerPrefs as 1 or 0; only 1 reads as true.
 */
using UnityEngine;

public class BoolPrefs
{
    public static void SetBool(string key, bool state)
    {
        PlayerPrefs.SetInt(key, state ? 1 : 0);
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }
}
