/// <summary>
/// Three treasure kinds; Normal comes first, so it is the zero default value.
/// </summary>
public enum TreasureType
{
    Normal,
    Free,
    Jewel
}
