/// <summary>
/// Four members, One through Four, with underlying values 0 to 3.
/// </summary>
public enum SpeedType
{
    One,
    Two,
    Three,
    Four
}
