/*
 * MonoBehaviour with an empty Awake, so it adds no behaviour.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    private void Awake()
    {
    }
    
}
