/// <summary>
///   <para>Music name.</para>
/// </summary>
public enum MusicName
{
    /// <summary>
    /// UIBackground is 0. GameBackground1 to GameBackground5 take the values 1 to 5, matching their
    /// suffixes.
    /// </summary>
    UIBackground,
    GameBackground1,
    GameBackground2,
    GameBackground3,
    GameBackground4,
    GameBackground5
}
