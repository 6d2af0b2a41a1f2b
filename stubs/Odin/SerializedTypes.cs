// Stands in for Odin Inspector (Sirenix.OdinInspector): the Odin-serialized Unity base classes and the
// value list of a dropdown. Unity's own serializer stand-in handles the fields; nothing more is needed.
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
    /// <summary>A MonoBehaviour whose fields Odin serializes.</summary>
    public abstract class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }

    /// <summary>A ScriptableObject whose fields Odin serializes.</summary>
    public abstract class SerializedScriptableObject : UnityEngine.ScriptableObject { }

    /// <summary>The values a ValueDropdown offers.</summary>
    public class ValueDropdownList<T> : List<T> { }
}
