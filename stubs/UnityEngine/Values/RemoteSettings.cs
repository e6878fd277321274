// Stand-in for UnityEngine.RemoteSettings (Unity Analytics remote settings): values come from a local
// dictionary that a run or test fills with Set; ForceUpdate raises Updated as a server answer would.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void Set(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Handlers run at once, inside this call, and nothing is fetched, unlike Unity, which asks
        /// the server and raises Updated only once its answer arrives.
        /// </summary>
        public static void ForceUpdate()
        {
            UpdatedEventHandler handler = Updated;
            if (handler != null)
                handler();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int result;
            return values.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string value;
            float result;
            return values.TryGetValue(key, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            string value;
            bool result;
            return values.TryGetValue(key, out value) && bool.TryParse(value, out result) ? result : defaultValue;
        }
    }
}
