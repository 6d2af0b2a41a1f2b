/*
 * Component with only a public flag, false by default, and no behaviour.
 */
using UnityEngine;

public class SimpleMeshCombineMaster : MonoBehaviour
{
    public bool generateLightmapUV = false;
}
