/*
 * Component exposing one public flag, RandomXPos, for other code.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public bool RandomXPos;
}
