/*
 * Defines four integer-backed named values, numbered consecutively from zero through three.
 */
namespace MivaFen.Uwp
{
    enum AddinType
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
        handler = 3,
    }
}
