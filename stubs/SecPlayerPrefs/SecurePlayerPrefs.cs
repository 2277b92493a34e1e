// Stand-in for the SecPlayerPrefs asset: the same calls, stored plainly through the stand-in PlayerPrefs.
using UnityEngine;

namespace SecPlayerPrefs
{
    public static class SecurePlayerPrefs
    {
        public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static bool GetBool(string key) { return PlayerPrefs.GetInt(key) == 1; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    }
}
