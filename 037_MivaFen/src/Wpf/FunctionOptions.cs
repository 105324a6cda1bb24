/*
 * Declares an enumeration of five ascending values with gaps: 5, 7, 9, 10 and 12.
 */
namespace MivaFen.Wpf
{
    internal enum FunctionOptions : int
    {
        generator = 5,
        currentManager = 7,
        parentAddress = 9,
        syncObjectLength = 10,
        childName = 12,
    }
}
