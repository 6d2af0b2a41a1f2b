// Stands in for Firebase Remote Config: its server is the local JSON file that
// StandIns.RemoteConfigServer reads; with no file a fetch fails and the defaults stay.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    /// <summary>
    /// One value as text; the typed views parse it as the service does (invariant culture).
    /// </summary>
    public struct ConfigValue
    {
        private readonly string m_Text;

        internal ConfigValue(string i_Text)
        {
            m_Text = i_Text;
        }

        public string StringValue => m_Text ?? string.Empty;

        public bool BooleanValue
        {
            get
            {
                string text = StringValue.Trim();
                return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            }
        }

        public long LongValue
        {
            get
            {
                long.TryParse(StringValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long value);
                return value;
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        private const string k_Prefix = "[Firebase RemoteConfig] ";

        private static readonly Dictionary<string, string> s_Defaults = new Dictionary<string, string>();
        private static Dictionary<string, string> s_Activated = new Dictionary<string, string>();
        /// <summary>Values of the last successful fetch not yet activated; null when none.</summary>
        private static Dictionary<string, string> s_Fetched;

        public static ConfigSettings Settings { get; set; } = new ConfigSettings();

        static FirebaseRemoteConfig()
        {
            EngineHost.Resetting += () =>
            {
                s_Defaults.Clear();
                s_Activated = new Dictionary<string, string>();
                s_Fetched = null;
                Settings = new ConfigSettings();
            };
        }

        public static void SetDefaults(IDictionary<string, object> i_Defaults)
        {
            s_Defaults.Clear();
            foreach (KeyValuePair<string, object> pair in i_Defaults)
                s_Defaults[pair.Key] = ToText(pair.Value);
            Debug.Log(k_Prefix + "SetDefaults " + s_Defaults.Count + " keys");
        }

        /// <summary>
        /// Asks the server; the task faults when it cannot answer, else completes with the values
        /// kept for ActivateFetched. The cache expiration is not needed: every fetch asks again.
        /// </summary>
        public static Task FetchAsync(TimeSpan i_CacheExpiration)
        {
            if (!StandIns.RemoteConfigServer.TryFetch(out Dictionary<string, string> values))
            {
                Debug.Log(k_Prefix + "FetchAsync failed: no remote config");
                return Task.FromException(new InvalidOperationException("Remote config fetch failed: the server gave no values."));
            }

            s_Fetched = values;
            Debug.Log(k_Prefix + "FetchAsync fetched " + values.Count + " keys");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Makes the fetched values current; false when there was nothing fetched to activate.
        /// </summary>
        public static bool ActivateFetched()
        {
            if (s_Fetched == null)
            {
                Debug.Log(k_Prefix + "ActivateFetched: nothing fetched");
                return false;
            }

            s_Activated = s_Fetched;
            s_Fetched = null;
            Debug.Log(k_Prefix + "ActivateFetched " + s_Activated.Count + " keys");
            return true;
        }

        /// <summary>
        /// The activated value, else the default, else an empty value.
        /// </summary>
        public static ConfigValue GetValue(string i_Key)
        {
            if (s_Activated.TryGetValue(i_Key, out string value) || s_Defaults.TryGetValue(i_Key, out value))
                return new ConfigValue(value);
            return new ConfigValue(null);
        }

        private static string ToText(object i_Value)
        {
            switch (i_Value)
            {
                case null: return string.Empty;
                case bool flag: return flag ? "true" : "false";
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                default: return i_Value.ToString();
            }
        }
    }
}
