/*
 * Single-method contract that configures a decoder from a byte array of properties.
 */
namespace SevenZip
{
    public interface ISetDecoderProperties
    {
        void SetDecoderProperties(byte[] properties);
    }
}
