/// <summary>
/// Three members, Low, Middle and High, with underlying values 0, 1 and 2.
/// </summary>
public enum TaskLevel
{
    Low,
    Middle,
    High
}
