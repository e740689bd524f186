/// <summary>
/// Two audio sub-item kinds: Clip (value 0) and Item (value 1).
/// </summary>
public enum AudioSubItemType
{
    Clip,
    Item,
}
