/*
 * Internal enum of three deflate variants: Store, Fast and Slow.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
}
