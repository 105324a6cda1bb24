/*
 * Declares an enumeration of five members valued consecutively from 0 to 4.
 */
namespace MivaFen.Wpf
{
    internal enum FileSite : int
    {
        generator = 0,
        currentManager = 1,
        parentAddress = 2,
        syncObjectLength = 3,
        childName = 4,
    }
}
