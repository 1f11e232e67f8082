// Stand-in for Unity's PlayerPrefs and Application (UnityEngine): saved values in memory; a level load is only recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Host.LevelLoaded = name;
    }
}
