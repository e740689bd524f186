/// <summary>
/// Gift event stages (the upgrade gift panel sends Show, Click, Pay) and bag types.
/// </summary>
public enum GiftEventType
{
    Activate,
    Auto,
    Show,
    Click,
    Pay,
}

public enum GiftType
{
    None,
    ABag,
    BBag,
    CBag,
}
