/*
 * Six consecutive integer codes, from zero through five, with no other members.
 */
namespace MivaFen.Mono
{
    internal enum SelectionService : int
    {
        rootManager = 0,
        fontHeader = 1,
        fontList = 2,
        lastHandler = 3,
        colorSet = 4,
        activeTimer = 5,
    };
}
