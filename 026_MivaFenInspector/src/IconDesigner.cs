/*
 * Explicit values 0 to 3; MaxFindDistance is the default.
 */
namespace MivaFen.Inspector
{
    public enum IconDesigner
    {
        MaxFindDistance = 0,

        DoubleInflationBaseline = 1,

        FirstLevel = 2,

        Position = 3
    }
}
