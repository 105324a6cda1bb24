/*
 * Values start at 1, so the zero default has no name.
 */
namespace MivaFen.Inspector
{
    internal enum EmulatorEditorAspectDesigner
    {
        MaxFindDistance = 1,
        DoubleInflationBaseline = 2,
        FirstLevel = 3
    }
}
