/// <summary>
///   <para>Ad Type.</para>
/// </summary>
public enum ADType
{
    RewardVideoAD,
    SceneVideoAD,
    CPAD,
    RedGift,
    NativeStartAD,
    NativeEndAD,
    /// <summary>
    /// Empty is the last member. Adding types before it changes its number.
    /// </summary>
    Empty
}
