/// <summary>
///   <para>Equip Type.</para>
/// </summary>
public enum EquipType
{
    /// <summary>
    ///   <para>Wing.</para>
    /// </summary>
    Wing,
    /// <summary>
    ///   <para>Plane.</para>
    /// </summary>
    Plane
}
