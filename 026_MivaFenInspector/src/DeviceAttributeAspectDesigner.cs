/*
 * Shifted bits 1, 2 and 4; no member has the default value 0.
 */
namespace MivaFen.Inspector
{
    internal enum DeviceAttributeAspectDesigner
    {
        MaxFindDistance = 1 << 0,
        DoubleInflationBaseline = 1 << 1,
        FirstLevel = 1 << 2
    }
}
