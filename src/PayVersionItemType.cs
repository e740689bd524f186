/// <summary>
/// 支付版本别称枚举
/// </summary>
public enum PayVersionItemType
{
    /// <summary>
    /// LiBaoBai is 0, so it is the default value.
    /// </summary>
    LiBaoBai,//礼包白
    LiBaoHei,//礼包黑版本
    ShenHe,//审核白包
}
