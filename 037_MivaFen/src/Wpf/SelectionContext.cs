/*
 * A plain data record of unsigned and signed 16-bit fields plus one byte array, with no behaviour;
 * the code that fills it decides what each field means.
 */
namespace MivaFen.Wpf
{
    internal class SelectionContext
    {
        internal ushort generator;
        internal byte[] currentManager;
        internal ushort parentAddress;
        internal ushort syncObjectLength;
        internal ushort childName;
        internal ushort keywordsHandle;
        internal short rootGenerator;
        internal short nodeInstance;
        internal short syncObjectList;
        internal short wrapperCount;
        internal short reasonAvailable;
        internal short namesHeader;
        internal short versionPosition;
    }
}
