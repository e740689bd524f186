/// <summary>
/// Implicit values 0 to 2; YiDong is the default.
/// </summary>
public enum PlatformItemType
{
    YiDong,//移动
    DianXin,//电信
    LianTong,//联通
}
