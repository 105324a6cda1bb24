/*
 * Holds plain mutable fields: two index bounds, three counters and three four-element arrays, with
 * no behavior of its own.
 */
namespace MivaFen.Wpf
{
    internal class CommanselneNoer
    {
        internal int FirstIndex;
        internal int LastIndex;

        internal int numChars;
        internal int curPos;
        internal int endPos;

        internal bool[] inTestNoCase = new bool[4];
        internal int[] 
            consoleHeight = new int[4],
            consoleWidth = new int[4];
    }
}
