// Stands in for Unity services: Unity Remote Settings (served by StandIns.RemoteConfigServer's
// file) and the Android Java bridge (a device stand-in that prints every call).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A fetch starts at the first frame and at ForceUpdate; about 0.5 s of real time later, when the
    /// remote-config file can be read, its values are kept and Completed(true, true, 200) is raised.
    /// With no file the fetch fails: Completed(false, false, 0), and the last values stay. Get* read
    /// the last fetched values.
    /// </summary>
    public static class RemoteSettings
    {
        const double k_FetchSeconds = 0.5;
        static Dictionary<string, string> s_Values = new Dictionary<string, string>();
        static double s_FetchDue = -1;
        static bool s_FirstFetchStarted;

        public static event Action<bool, bool, int> Completed;

        public static void ForceUpdate() => s_FetchDue = Engine.s_UnscaledTime + k_FetchSeconds;

        public static bool GetBool(string key, bool defaultValue = false) =>
            s_Values.TryGetValue(key, out string v) && bool.TryParse(v, out bool b) ? b : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) =>
            s_Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            s_Values.TryGetValue(key, out string v) ? v : defaultValue;

        internal static void Tick()
        {
            if (!s_FirstFetchStarted)
            {
                s_FirstFetchStarted = true;
                ForceUpdate();
            }
            if (s_FetchDue < 0 || Engine.s_UnscaledTime + 1e-7 < s_FetchDue)
                return;
            s_FetchDue = -1;
            if (!StandIns.RemoteConfigServer.TryFetch(out Dictionary<string, string> values))
            {
                Completed?.Invoke(false, false, 0);
                return;
            }
            s_Values = values;
            Completed?.Invoke(true, true, 200);
        }

        internal static void ResetState()
        {
            s_Values = new Dictionary<string, string>();
            s_FetchDue = -1;
            s_FirstFetchStarted = false;
        }
    }

    /// <summary>A Java object on the device: each call is printed with its arguments and returns the default.</summary>
    public class AndroidJavaObject
    {
        protected readonly string m_ClassName;

        internal AndroidJavaObject(string className) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) => Print(m_ClassName + "." + methodName, args);

        public void CallStatic(string methodName, params object[] args) => Print(m_ClassName + "." + methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(m_ClassName + "." + methodName, args);
            return Answer<T>(methodName);
        }

        public override string ToString() => m_ClassName;

        T Answer<T>(string methodName) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_ClassName + "#" + methodName) : default(T);

        static void Print(string call, object[] args) =>
            Debug.Log("[Android] " + call + "(" + string.Join(", ", (args ?? new object[0]).Select(Format)) + ")");

        static string Format(object arg) =>
            arg == null ? "null" : arg is string s ? "\"" + s + "\"" : Convert.ToString(arg, CultureInfo.InvariantCulture);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
