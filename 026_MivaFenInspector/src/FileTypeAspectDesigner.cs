/*
 * Two values: 0 and int.MaxValue, the largest int.
 */
namespace MivaFen.Inspector
{
    internal enum FileTypeAspectDesigner
    {
        MaxFindDistance = 0,

        DoubleInflationBaseline = int.MaxValue
    }
}
