// Stands in for Firebase Analytics: every event and user property it receives is printed through
// UnityEngine.Debug.Log, one line each, with its parameters.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string Name;
        internal readonly string Value;

        public Parameter(string i_Name, string i_Value)
        {
            Name = i_Name;
            Value = i_Value;
        }

        public Parameter(string i_Name, long i_Value) : this(i_Name, i_Value.ToString(CultureInfo.InvariantCulture)) { }

        public Parameter(string i_Name, double i_Value) : this(i_Name, i_Value.ToString(CultureInfo.InvariantCulture)) { }

        public override string ToString() => Name + "=" + Value;
    }

    public static class FirebaseAnalytics
    {
        private const string k_Prefix = "[Firebase Analytics] ";

        public static void LogEvent(string i_Name, string i_ParameterName, string i_ParameterValue)
        {
            LogEvent(i_Name, new Parameter(i_ParameterName, i_ParameterValue));
        }

        public static void LogEvent(string i_Name, string i_ParameterName, long i_ParameterValue)
        {
            LogEvent(i_Name, new Parameter(i_ParameterName, i_ParameterValue));
        }

        public static void LogEvent(string i_Name, params Parameter[] i_Parameters)
        {
            StringBuilder line = new StringBuilder(k_Prefix).Append("LogEvent ").Append(i_Name);
            if (i_Parameters != null)
            {
                foreach (Parameter parameter in i_Parameters)
                {
                    if (parameter != null)
                        line.Append(' ').Append(parameter);
                }
            }
            Debug.Log(line.ToString());
        }

        public static void SetUserProperty(string i_Name, string i_Property)
        {
            Debug.Log(k_Prefix + "SetUserProperty " + i_Name + "=" + i_Property);
        }

        /// <summary>
        /// A stable 32-hex-digit id derived from the device identifier.
        /// </summary>
        public static Task<string> GetAnalyticsInstanceIdAsync()
        {
            // Here the id is the first 16 bytes of a SHA-256 of SystemInfo.deviceUniqueIdentifier,
            // so the same device always gets the same id, whereas Firebase's app instance id is
            // made per app installation.
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier ?? string.Empty));

            StringBuilder id = new StringBuilder(32);
            for (int i = 0; i < 16; i++)
                id.Append(hash[i].ToString("x2", CultureInfo.InvariantCulture));

            Debug.Log(k_Prefix + "GetAnalyticsInstanceIdAsync " + id);
            return Task.FromResult(id.ToString());
        }
    }
}
