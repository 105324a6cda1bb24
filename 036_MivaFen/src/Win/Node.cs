/*
 * Names the ushort values 1 through 9 as constants; apart from an empty public constructor there
 * are no other members.
 */
namespace MivaFen.Win
{
    internal class Node
    {
        internal const ushort nodeDisposed = 1;
        internal const ushort rootVariable = 2;
        internal const ushort lockEnabled = 3;
        internal const ushort nextLog = 4;
        internal const ushort childGenerator = 5;
        internal const ushort variableCount = 6;
        internal const ushort captionCache = 7;
        internal const ushort firstFont = 8;
        internal const ushort logCollection = 9;
        public Node()
        {
        }
    }
}
