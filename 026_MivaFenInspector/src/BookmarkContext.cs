/*
 * Two values, zero and one, with zero as the default.
 */
namespace MivaFen.Inspector
{
    enum BookmarkContext
    {
        firstContainer = 0,
        activeAddress = 1
    }
}
