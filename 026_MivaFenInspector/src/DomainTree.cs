/*
 * Four explicit values from 0 to 3, with MaxFindDistance as the default.
 */
namespace MivaFen.Inspector
{
    internal enum DomainTree
    {
        MaxFindDistance = 0,
        DoubleInflationBaseline = 1,
        FirstLevel = 2,
        Position = 3
    }
}
