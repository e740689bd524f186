namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Only NeedMore is explicit (0); the rest follow as 1 to 3.
    /// </summary>
    internal enum BlockState
    {
        NeedMore = 0, // block not completed, need more input or more output
        BlockDone, // block flush performed
        FinishStarted, // finish started, need more output only
        FinishDone // finish done
    }
}
