/*
 * Value struct of a ushort, a long and an int, all zero by default.
 */
namespace MivaFen.Inspector
{
    internal struct MenuItemHelperAspectDesigner
    {
        public ushort NodeId;
        public long ErrorIndex;
        public int ParseErrorCount;
    }
}
