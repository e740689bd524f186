/// <summary>
///   <para>Lane type.</para>
/// </summary>
public enum LaneType
{
    /// <summary>
    ///   <para>Left Lane.</para>
    /// </summary>
    Left,
    /// <summary>
    ///   <para>Center Lane.</para>
    /// </summary>
    Center,
    /// <summary>
    ///   <para>Right Lane.</para>
    /// </summary>
    Right,
    /// <summary>
    ///   <para>Null Lane.</para>
    /// </summary>
    Null
}
