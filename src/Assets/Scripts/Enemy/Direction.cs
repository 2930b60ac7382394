/// <summary>
/// The four directions: up, down, left and right.
/// </summary>
public enum Direction
{
    UP,
    DOWN,
    LEFT,
    RIGHT
}
