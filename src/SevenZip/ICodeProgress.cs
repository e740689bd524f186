/*
 * Progress callback contract that receives the input and output sizes as two long counts.
 */
namespace SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }
}
