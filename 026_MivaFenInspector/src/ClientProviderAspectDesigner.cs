/*
 * Three explicitly numbered members, 0 to 2, matching their implicit order.
 */
namespace MivaFen.Inspector
{
    internal enum ClientProviderAspectDesigner
    {
        Empty = 0,
        MaxFindDistance = 1,
        DoubleInflationBaseline = 2
    }
}
