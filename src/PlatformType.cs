/// <summary> 手机平台枚举 </summary>
public enum PlatformType
{
    /// <summary>
    /// Names are lowercase, so ToString() yields "android" and "ios" exactly.
    /// </summary>
    android,
    ios,
}
