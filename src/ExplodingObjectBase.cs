using UnityEngine;

/// <summary>
/// An object made of pieces that fly apart: each child Rigidbody is freed and pushed away from the
/// point of the explosion.
/// </summary>
public class ExplodingObjectBase : MonoBehaviour
{
    public float ExplosionForce = 5;

    public void Explode(Vector3 i_Position)
    {
        foreach (Rigidbody l_Piece in GetComponentsInChildren<Rigidbody>())
        {
            l_Piece.isKinematic = false;
            l_Piece.AddForce((l_Piece.position - i_Position).normalized * ExplosionForce, ForceMode.Impulse);
        }
    }
}
