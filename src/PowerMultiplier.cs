/*
 * Component exposing one public Multiplier, 1 by default, for other code.
 */
using UnityEngine;

public class PowerMultiplier : MonoBehaviour
{
    public float Multiplier = 1;

}
