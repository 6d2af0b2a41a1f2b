// Stands in for Odin Serializer (Sirenix.Serialization): the OdinSerialize marker and what the
// project's SerializedNetworkBehaviour calls. Unity's serializer stand-in keeps the fields, so
// serializing and deserializing through Odin change nothing here.
using System;

namespace Sirenix.Serialization
{
    /// <summary>Marks a member for Odin serialization (a marker here).</summary>
    public sealed class OdinSerializeAttribute : Attribute { }

    /// <summary>The data Odin keeps for an object's Odin-serialized members.</summary>
    [Serializable]
    public struct SerializationData { }

    /// <summary>An object that keeps its Odin data for prefab serialization.</summary>
    public interface ISupportsPrefabSerialization
    {
        SerializationData SerializationData { get; set; }
    }

    /// <summary>Writes and reads an object's Odin data: nothing to do here.</summary>
    public static class UnitySerializationUtility
    {
        public static void SerializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data) { }

        public static void DeserializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data) { }
    }
}
