/*
 * Lookup type codes 1 to 8 that FunctionQueue switches on. Extension (7) marks a lookup whose
 * subtables each wrap one of the other types.
 */
namespace MivaFen.Wpf
{
    #pragma warning disable

    internal class TeltanexList
    {
        internal const ushort Single = 1;
        internal const ushort Multiple = 2;
        internal const ushort Alternate = 3;
        internal const ushort Ligature = 4;
        internal const ushort Context = 5;
        internal const ushort ChainingContext = 6;
        internal const ushort Extension = 7;
        internal const ushort ReverseChainingSingle = 8;
    }
}
