/*
 * Explicit values 0, 1 and 2, matching declaration order.
 */
namespace MivaFen.Inspector
{
    internal enum EditorTableAspectDesigner
    {
        Empty = 0,
        MaxFindDistance = 1,
        DoubleInflationBaseline = 2
    }
}
