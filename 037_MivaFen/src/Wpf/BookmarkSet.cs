/*
 * Declares an enumeration of three members valued 0, 1 and 2.
 */
namespace MivaFen.Wpf
{
    internal enum BookmarkSet : int
    {
        generator = 0,
        currentManager = 1,
        parentAddress = 2,
    }
}
