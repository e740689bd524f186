/// <summary>
///   <para>Link Efffct Type.</para>
/// </summary>
public enum EquipLinkEffectType
{
    /// <summary>
    /// None is last, with value 4. An unset field is therefore DoubleEnergy, not None.
    /// </summary>
    DoubleEnergy,
    Energy,
    Reborn,
    Score,
    None
}
