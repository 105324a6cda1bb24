/*
 * Defines five integer-backed named values, numbered consecutively from zero through four.
 */
namespace MivaFen.Uwp
{
    enum ConnectionList
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
        handler = 3,
        nodeMap = 4,
    }
}
