/// <summary>
/// Six input kinds; Null comes first, so it is the zero default value.
/// </summary>
public enum PlayerInputType
{
    Null,
    Left,
    Right,
    Up,
    Down,
    Click
}
