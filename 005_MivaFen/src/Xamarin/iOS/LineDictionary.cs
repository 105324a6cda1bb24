/*
 * Holds five integer fields and three four-element arrays, one of bools and two of ints, as a
 * plain data holder.
 */
namespace MivaFen.Xamarin.iOS
{
    class LineDictionary
    {
        internal int activeLock;
        internal int rootSession;
        internal int nextCategory;
        internal int lastPath;
        internal int childGenerator;
        internal bool[] previousOutput = new bool[4];
        internal int[] lastNames = new int[4];
        internal int[] firstColor = new int[4];
    }
}
