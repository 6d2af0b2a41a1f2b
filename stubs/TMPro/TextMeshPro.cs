// Stands in for TextMesh Pro (TMPro): the 3D text component, keeping its text.
namespace TMPro
{
    /// <summary>A text shown in the world; only its string is kept (nothing is drawn).</summary>
    public class TextMeshPro : UnityEngine.MonoBehaviour
    {
        public string text { get; set; }
    }
}
