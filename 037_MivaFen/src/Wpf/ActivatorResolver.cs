/*
 * Declares an enumeration whose five members run consecutively from 0 to 4.
 */
namespace MivaFen.Wpf
{
    internal enum ActivatorResolver : int
    {
        generator = 0,
        currentManager = 1,
        parentAddress = 2,
        syncObjectLength = 3,
        childName = 4,
    }
}
