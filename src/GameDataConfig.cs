/// <summary>
///   <para>Free Treasure State.</para>
/// </summary>
public enum FreeTreasureState
{
    /// <summary>
    ///   <para>RemianingTime.</para>
    /// </summary>
    RemianingTime,
    /// <summary>
    ///   <para>Get.</para>
    /// </summary>
    Get
}
/// <summary>
///   <para>Main Treasure State.</para>
/// </summary>
public enum MainTreasureState
{
    /// <summary>
    /// None is 0 here, so an unset main treasure is None. NormalTreasureState has no None, so an
    /// unset normal treasure is Buy. The shared names also differ by one between the two enums: Buy
    /// is 1 here but 0 there.
    /// </summary>
    None,
    /// <summary>
    ///   <para>Buy Main Treasure.</para>
    /// </summary>
    Buy,
    /// <summary>
    ///   <para>Open Main Treasure.</para>
    /// </summary>
    Open,
    /// <summary>
    ///   <para>Remianing Time.</para>
    /// </summary>
    RemianingTimeBuy,
    /// <summary>
    ///   <para>Get ignot of Main Treasure.</para>
    /// </summary>
    Get
}
/// <summary>
///   <para>Normal Treasure State.</para>
/// </summary>
public enum NormalTreasureState
{
    /// <summary>
    ///   <para>Buy Normal Treasure.</para>
    /// </summary>
    Buy,
    /// <summary>
    ///   <para>Open Normal Treasure.</para>
    /// </summary>
    Open,
    /// <summary>
    ///   <para>Remianing Time.</para>
    /// </summary>
    RemianingTimeBuy,
    /// <summary>
    ///   <para>Get ignot of Normal Treasure.</para>
    /// </summary>
    Get
}
