/*
 * Plain data holder: three parallel four-element arrays (bool, int, int) and five integer fields,
 * with no logic of its own.
 */
namespace MivaFen.Wpf
{
    internal class DomainSerializer
    {
        internal bool[] valuesEnabled = new bool[4];
        internal int[] currentMessage = new int[4];
        internal int[] currentLog = new int[4];
        internal int optionsCollection;
        internal int firstId;
        internal int parentFilter;
        internal int colorHandle;
        internal int fontInitialized;
    }
}
