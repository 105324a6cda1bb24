/*
 * A plain data holder of unsigned and signed 16-bit fields plus one byte array, with no behavior
 * of its own.
 */
namespace MivaFen.Win
{
    internal class ImageLoader
    {
        internal ushort namesList; internal byte[] nextUri; 
        internal ushort nameInstance; internal ushort lineHeader; 
        internal ushort outputID; internal ushort containerSet;
        internal short activeVariable, currentQuery, colorMap, pathInitialized;
        internal short filterCollection, reasonLength, fontList;
    }
}
