/*
 * Plain data holder with three flags, an int and an eight-byte buffer, and no methods.
 */
namespace MivaFen.Wpf
{
    internal class ReferenceProvider
    {
        internal bool previousName;
        internal int nextLog;
        internal bool versionList;
        internal bool lockAvailable;
        internal byte[] lockInstance = new byte[8];

    }
}
