/*
 * Five switch kinds with underlying values 0 to 4 in declaration order.
 */
namespace SevenZip.CommandLineParser
{
    public enum SwitchType
    {
        Simple, 
        PostMinus,
        LimitedPostString,
        UnLimitedPostString,
        PostChar
    }
}
