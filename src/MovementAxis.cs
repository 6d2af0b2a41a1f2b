/// <summary>
/// The axis along which a following camera keeps its distance behind the ball.
/// </summary>
public enum MovementAxis
{
    Vertical,
    Right,
    Left
}
