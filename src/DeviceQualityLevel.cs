/// <summary>
///   <para>Device Info.</para>
/// </summary>
public enum DeviceQualityLevel
{
    /// <summary>
    ///   <para>default</para>
    /// </summary>
    Null,
    /// <summary>
    /// Low is 1, Middle 2 and High 3. Null keeps 0 as the unset value.
    /// </summary>
    Low,
    Middle,
    High
}
