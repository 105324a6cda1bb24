/*
 * Declares an enumeration of four members valued consecutively from 0 to 3.
 */
namespace MivaFen.Wpf
{
    internal enum FormScope : int
    {
        generator = 0,
        currentManager = 1,
        parentAddress = 2,
        syncObjectLength = 3,
    }
}
