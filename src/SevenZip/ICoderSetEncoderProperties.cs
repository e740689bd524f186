/*
 * Two coder interfaces: one writes properties to a Stream, the other sets them from ID and value
 * arrays.
 */
using System.IO;

namespace SevenZip
{
    public interface IWriteCoderProperties
    {
        void WriteCoderProperties(Stream outStream);
    }

    public interface ISetCoderProperties
    {
        void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
    }
}
