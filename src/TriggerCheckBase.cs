using System.Collections.Generic;
using LorvaTor;
using UnityEngine;

/// <summary>
/// Sits on a trigger collider and tells whether it overlaps the ground; the ball curves only
/// while its GroundTrigger is active.
/// </summary>
public class TriggerCheckBase : MonoBehaviour
{
    private readonly HashSet<Collider> m_GroundColliders = new HashSet<Collider>();

    public bool IsActive => m_GroundColliders.Count > 0;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == eTags.Ground.ToString())
            m_GroundColliders.Add(other);
    }

    /// <summary>
    /// Also counts ground that was already touched when the object was enabled again.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        OnTriggerEnter(other);
    }

    private void OnTriggerExit(Collider other)
    {
        m_GroundColliders.Remove(other);
    }

    private void OnDisable()
    {
        m_GroundColliders.Clear();
    }
}
