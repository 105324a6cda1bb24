/*
 * None is 0, then come bits 1 to 16; Others, int.MaxValue, has all of those bits set.
 */
namespace MivaFen.Inspector
{
    internal enum DomainDictionaryAspectDesigner
    {
        None = 0,

	        ThreeDotsCollection = 1,

        MaxFindDistance = 2,

        DoubleInflationBaseline = 4,

        FirstLevel = 8,

        Position = 16,

        Others = int.MaxValue
    }
}
