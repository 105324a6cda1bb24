/*
 * Two values, zero and one, with zero as the default.
 */
namespace MivaFen.Inspector
{
    public enum BookmarkLayout
    {
        firstContainer = 0,
        activeAddress = 1
    }
}
