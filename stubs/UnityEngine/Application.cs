// Stands in for the Unity engine: Application, Debug, Time, Screen, Input, SystemInfo, Resources
// and LayerMask, answered from the engine's state and what the host sets through EngineHost.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug.Log* line.</summary>
        public static event LogCallback logMessageReceived;

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static string persistentDataPath => Engine.s_PersistentDataPath;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Prints the address instead of opening it.</summary>
        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);

        /// <summary>Sends OnApplicationQuit to every live behaviour; no frame runs afterwards.</summary>
        public static void Quit() => Engine.Quit();

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    /// <summary>Each message is one Console.Out line (warnings and errors marked) and an Application.logMessageReceived event.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogWarningFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogErrorFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Error);

        public static void LogException(Exception exception)
        {
            string condition = exception.GetType().Name + ": " + exception.Message;
            Console.Out.WriteLine("[Exception] " + condition + Environment.NewLine + exception.StackTrace);
            Application.RaiseLog(condition, exception.StackTrace ?? string.Empty, LogType.Exception);
        }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Warning ? "[Warning] " : type == LogType.Error ? "[Error] " : string.Empty;
            Console.Out.WriteLine(prefix + text);
            Application.RaiseLog(text, string.Empty, type);
        }
    }

    /// <summary>
    /// Simulated time: every frame lasts 1/60 s unscaled (deltaTime = 1/60 × timeScale); fixed steps of
    /// fixedDeltaTime; realtimeSinceStartup is the unscaled simulated time, so runs are deterministic.
    /// </summary>
    public static class Time
    {
        public static float deltaTime => Engine.s_InFixedStep ? Engine.k_FixedDeltaTime : Engine.k_FrameTime * Engine.s_TimeScale;
        public static float unscaledDeltaTime => Engine.k_FrameTime;
        public static float realtimeSinceStartup => (float)Engine.s_UnscaledTime;

        public static float timeScale
        {
            get { return Engine.s_TimeScale; }
            set { Engine.s_TimeScale = Math.Max(0f, value); }
        }

        public static float fixedDeltaTime => Engine.k_FixedDeltaTime;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.s_MousePosition;
        public static bool GetKeyDown(KeyCode key) => Engine.s_KeysDown.Contains(key);
    }

    public enum KeyCode
    {
        Escape = 27,
        E = 101,
        Q = 113,
        R = 114,
        T = 116,
        W = 119
    }

    public static class SystemInfo
    {
        static string s_DeviceId;

        /// <summary>Stable on a machine: a hash of the machine name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceId == null)
                {
                    using (SHA1 sha = SHA1.Create())
                    {
                        StringBuilder text = new StringBuilder();
                        foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)))
                            text.Append(b.ToString("x2"));
                        s_DeviceId = text.ToString();
                    }
                }
                return s_DeviceId;
            }
        }
    }

    /// <summary>Answers what the host registered with EngineHost.RegisterResource.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path) =>
            path != null && Engine.s_Resources.TryGetValue(path, out Object asset) && asset != null ? asset : null;

        /// <summary>Every live object of the type, inactive ones and registered assets included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), true))
                result.Add((T)o);
            return result.ToArray();
        }
    }

    public struct LayerMask
    {
        /// <summary>The name the host gave the layer, else an empty string.</summary>
        public static string LayerToName(int layer) => Engine.s_LayerNames.TryGetValue(layer, out string name) ? name : string.Empty;
    }
}
