/*
 * Values run zero through six, then filterCollection jumps to eight, leaving seven unnamed.
 */
namespace MivaFen.Uwp
{
    enum ProjectProvider
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
        handler = 3,
        nodeMap = 4,
        wrapperAvailable = 5,
        childGenerator = 6,
        filterCollection = 8,
    }
}
