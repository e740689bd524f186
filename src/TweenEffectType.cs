/// <summary>
/// 特效类型
/// </summary>
public enum TweenEffectType
{
    /// <summary>
    /// Move is 0, so an unset effect type reads as Move.
    /// </summary>
    Move,
    Scale,
}
