/*
 * Two implicit values: Empty is 0 and MaxFindDistance is 1.
 */
namespace MivaFen.Inspector
{
    internal enum BuilderTable
    {
        Empty,
        MaxFindDistance
    }
}
