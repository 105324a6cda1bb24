/*
 * Explicit values 0, 1 and 2; MaxFindDistance is the zero default.
 */
namespace MivaFen.Inspector
{
    internal enum DialogStreamAspectDesigner
    {
        MaxFindDistance = 0,

        DoubleInflationBaseline = 1,

        FirstLevel = 2,
    }
}
