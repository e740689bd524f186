namespace BestHTTP.Decompression.Zlib
{
    /// <summary> 
    /// Describes the strategy used by the compression algorithm. 
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary> The default compression strategy. </summary>
        Default = 0,
        /// <summary> The filtered compression strategy. </summary>
        Filtered = 1,

        /// <summary>
        /// Huffman coding only.
        /// </summary>
        HuffmanOnly = 2,
    }
}
