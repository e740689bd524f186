using System;

/// <summary>
/// Redeem codes. The check is a purchase check and no code is valid in this build.
/// </summary>
public static class ExchangeCodeTool
{
    public static bool CheckExchangeCode(string code)
    {
        return false;
    }

    /// <summary>
    /// True when the player has already redeemed this code.
    /// </summary>
    public static bool CheckPlayerHasGetOneTypeCode(string code)
    {
        string[] codes = SingletonBase<PlayerData>.Instance.GetExchangeCode();
        if (codes == null)
        {
            return false;
        }
        return Array.IndexOf(codes, code) >= 0;
    }
}
