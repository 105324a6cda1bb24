/*
 * Values fall into bands: 1 to 6, 101 to 106, and 201 to 202. No member is 0, the default.
 */
namespace MivaFen.Inspector
{
    public enum FunctionDictionary
    {
        MaxFindDistance = 1,
        DoubleInflationBaseline = 2,
        FirstLevel = 3,
        Position = 4,
        QueryHeader = 5,
        Scaling = 6,

        BoundUpperLeft = 101,
        FirstLog = 102,
        DescriptorBoundHeight = 103,
        DescriptorWidth = 104,
        DescriptorHeight = 105,
        FirstGenerator = 106,

        DescriptorWeight = 201,
        DescriptorSlant = 202
    }
}
