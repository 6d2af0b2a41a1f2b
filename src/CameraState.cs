/// <summary>
/// How CameraManager moves the rig: after the ball, to a set pose, or left to a tween.
/// </summary>
public enum CameraState
{
    FollowBall,
    ManualSet,
    Dotween
}
