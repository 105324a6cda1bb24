/*
 * Holds a plain record of internal fields, with five ushorts, one byte array and seven shorts, and
 * no behaviour. Code elsewhere reads and writes the fields directly.
 */
namespace MivaFen.Mono
{
    class ImageFactory
    {
        internal ushort idHeader;
        internal byte[] windowCount;
        internal ushort sessionCache;
        internal ushort rootGenerator;
        internal ushort valuesList;
        internal ushort parentCancel;
        internal short urlCount;
        internal short outputMap;
        internal short filterHeader;
        internal short userDataCollection;
        internal short generatorCount;
        internal short handlerPosition;
        internal short wrapperSet;
    }
}
