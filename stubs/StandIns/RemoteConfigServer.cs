// Stands in for the remote-config servers (Firebase Remote Config and Unity Remote Settings):
// their "server" is a local JSON file of keys and values, named by the host's setting.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace StandIns
{
    public static class RemoteConfigServer
    {
        /// <summary>
        /// The JSON file that serves the values; null or a missing file makes every fetch fail.
        /// </summary>
        public static string FilePath;

        /// <summary>
        /// Reads the file as key → value text (true/false, numbers as written, strings as they are).
        /// </summary>
        public static bool TryFetch(out Dictionary<string, string> o_Values)
        {
            o_Values = null;
            if (string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath))
                return false;

            o_Values = new Dictionary<string, string>();
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(FilePath)))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    o_Values[property.Name] = property.Value.ValueKind == JsonValueKind.String
                        ? property.Value.GetString()
                        : property.Value.GetRawText();
                }
            }
            return true;
        }
    }
}
