/*
 * Defines three integer-backed named values, numbered consecutively from zero through two.
 */
namespace MivaFen.Uwp
{
    enum BuilderStream
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
    }
}
