// Stands in for Easy Save's ES3File: a key-value file in Application.persistentDataPath, kept in
// memory and written as JSON on Sync. A value is stored by its public fields and its public
// readable and writable properties, leaving out delegates and [NonSerialized] members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

public class ES3File
{
    private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
    {
        IncludeFields = true,
        WriteIndented = true,
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { KeepStoredMembersOnly } }
    };

    private readonly string m_Path;
    /// <summary>Each key's value as JSON text, snapshot at Save.</summary>
    private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

    public ES3File(string i_FileName)
    {
        m_Path = Path.Combine(Application.persistentDataPath, i_FileName);
        if (!File.Exists(m_Path))
            return;

        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(m_Path)))
        {
            foreach (JsonProperty property in document.RootElement.EnumerateObject())
                m_Values[property.Name] = property.Value.GetRawText();
        }
    }

    public void Save<T>(string i_Key, T i_Value)
    {
        m_Values[i_Key] = JsonSerializer.Serialize(i_Value, s_Options);
    }

    /// <summary>
    /// The stored value read back as T; the default when the key is missing.
    /// </summary>
    public T Load<T>(string i_Key, T i_DefaultValue)
    {
        if (!m_Values.TryGetValue(i_Key, out string json))
            return i_DefaultValue;

        return JsonSerializer.Deserialize<T>(json, s_Options);
    }

    /// <summary>
    /// Writes every key to the file.
    /// </summary>
    public void Sync()
    {
        string directory = Path.GetDirectoryName(m_Path);
        if (!string.IsNullOrEmpty(directory))
            Directory.CreateDirectory(directory);

        using (FileStream stream = File.Create(m_Path))
        using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, string> pair in m_Values)
            {
                writer.WritePropertyName(pair.Key);
                using (JsonDocument value = JsonDocument.Parse(pair.Value))
                    value.RootElement.WriteTo(writer);
            }
            writer.WriteEndObject();
        }
    }

    private static void KeepStoredMembersOnly(JsonTypeInfo i_TypeInfo)
    {
        if (i_TypeInfo.Kind != JsonTypeInfoKind.Object)
            return;

        for (int i = i_TypeInfo.Properties.Count - 1; i >= 0; i--)
        {
            JsonPropertyInfo member = i_TypeInfo.Properties[i];
            bool isDelegate = typeof(Delegate).IsAssignableFrom(member.PropertyType);
            bool isNonSerialized = member.AttributeProvider != null
                && member.AttributeProvider.IsDefined(typeof(NonSerializedAttribute), true);
            if (isDelegate || isNonSerialized || member.Get == null || member.Set == null)
                i_TypeInfo.Properties.RemoveAt(i);
        }
    }
}
