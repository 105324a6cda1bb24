/*
 * Holds five integer fields and three four-element arrays, one of bools and two of ints, with no
 * behaviour.
 */
namespace MivaFen.Win
{
    internal class VectorDesigner
    {
        internal int generator;
        internal int urlInitialized;
        internal int colorDisposed;
        internal int dataInitialized;
        internal int firstAddress;
        internal bool[] versionAvailable = new bool[4];
        internal int[] parentCaption = new int[4];
        internal int[] handlerEnabled = new int[4];
    }
}
