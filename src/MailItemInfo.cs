/// <summary>
/// Holds the fields parsed from one stored mail entry.
/// </summary>
public class MailItemInfo
{
    public string title;
    public string desc;
    public PropType propType;
    public int propCount;
    public string addTimeStr;
}
