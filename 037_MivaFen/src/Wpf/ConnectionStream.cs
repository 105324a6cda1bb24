/*
 * Declares an enumeration with non-sequential values: 9, 12, 256 to 258, 4096 and 4097.
 */
namespace MivaFen.Wpf
{
    internal enum ConnectionStream : int
    {
        generator = 9,
        currentManager = 12,
        parentAddress = 4096,
        syncObjectLength = 256,
        childName = 257,
        keywordsHandle = 258,
        rootGenerator = 4097,
    }
}
