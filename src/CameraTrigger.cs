/*
 * When an object tagged Ball enters this trigger collider, it passes the inspector-set state,
 * axis, position, rotation and focus flag to the camera manager's SetData.
 */
using UnityEngine;
using LorvaTor;

public class CameraTrigger : LifeCycleAttacher
{
    public MovementAxis MovementAxis;
    public CameraState CameraState;

    public Vector3 Position;
    public Vector3 Rotation;

    public bool FocusBall = false;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == eTags.Ball.ToString())
        {
            GameManager.Refs.CameraManager.SetData(CameraState, MovementAxis, Position, Rotation, FocusBall);
        }
    }


}
