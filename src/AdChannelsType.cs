/// <summary>
/// Ad channels: None (value 0, the enum default), VIVO and OPPO.
/// </summary>
public enum AdChannelsType
{
    None,
    VIVO,
    OPPO,
}
