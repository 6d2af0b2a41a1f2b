using LorvaTor;
using UnityEngine;

/// <summary>
/// One tile of a field. A tile that ends the field shows its Hole, or the hole of its top piece
/// (a child of Tops named "Hole"); FieldRefs.SetRefs finds the end tile through them.
/// </summary>
public class Tile : MonoBehaviour
{
    [NotNull]
    public Transform Hole;
    [NotNull]
    public Transform Tops;
}
