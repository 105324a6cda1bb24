/*
 * Explicit values 0, 1 and 2 in declaration order.
 */
namespace MivaFen.Inspector
{
    public enum DeviceDictionary
    {
        MaxFindDistance = 0,
        DoubleInflationBaseline = 1,
        FirstLevel = 2
    }
}
