/// <summary>
/// Two channel item kinds, SDK (0, the enum default) and Default (1).
/// </summary>
public enum ChannelItemType
{
    SDK,
    Default
}
