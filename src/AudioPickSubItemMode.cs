/// <summary>
///   <para>Default pick mode for item.</para>
/// </summary>
public enum AudioPickSubItemMode
{
    /// <summary>
    /// Disabled is 0, so a new item defaults to no picking.
    /// </summary>
    Disabled,
    Random,
    RandomNotSameTwice,
    Sequence,
    SequenceWithRandomStart,
    AllSimultaneously,
    TwoSimultaneously,
    StartLoopSequenceWithFirst,
    RandomNotSameTwiceOddsEvens,
}
