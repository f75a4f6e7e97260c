// Stand-in for the Unity engine: PlayerPrefs, the values kept between runs.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its values by key in memory; a reset of the stand-in clears them.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static PlayerPrefs() { Engine.reset += values.Clear; }

        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
    }
}
