/*
 * Plain data holder: four integer fields, a byte array, and the constants 1, 2 and 4, which are
 * distinct bits and so can be combined as flags.
 */
namespace MivaFen.Wpf
{
    internal class AssemblySettings
    {
        internal uint rootUserData;
        internal uint nodeCount;
        internal int lastCaption;
        internal int lastFilter;
        internal byte[] previousManager;
        internal const int outputCache = 1;
        internal const int windowAvailable = 2;
        internal const int firstManager = 4;
    }
}
