/*
 * Type and format codes 1 to 8. ActivityQueue dispatches its subtable parsers on them, and
 * PaneQueue reuses 1 and 2 as its format numbers.
 */
namespace MivaFen.Win
{
    internal class BuilderTree
    {
        internal const ushort reasonSet = 1;
        internal const ushort wrapperSet = 2;
        internal const ushort queryID = 3;
        internal const ushort containerHeader = 4;
        internal const ushort valuesSet = 5;
        internal const ushort dataPosition = 6;
        internal const ushort messageMap = 7;
        internal const ushort colorToken = 8;

        public BuilderTree() { }
    }
}
