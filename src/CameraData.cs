using System;
using UnityEngine;

/// <summary>
/// The camera's target: its state, follow axis and final pose. A struct, so SetLastData keeps a
/// copy that later changes to the current data leave alone.
/// </summary>
[Serializable]
public struct CameraData
{
    public CameraState CameraState;
    public MovementAxis MovementAxis;
    public Vector3 FinalPos;
    public Vector3 FinalRot;
}
