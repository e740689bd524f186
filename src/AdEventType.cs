/// <summary>
/// Five ad event kinds: Show, Close, Click, Finish and Fail.
/// </summary>
public enum AdEventType
{
    Show,
    Close,
    Click,
    Finish,
    Fail
}
