/*
 * Three-member enum with implicit values 0, 1 and 2, with Empty first.
 */
namespace MivaFen.Inspector
{
    internal enum BookmarkSettingsAspectDesigner
    {
        Empty,
        MaxFindDistance,
        DoubleInflationBaseline
    }
}
