/// <summary>
/// Item ids that the code checks by name.
/// </summary>
public enum ItemType
{
    Coin = 1,
}
