/*
 * Defines two integer-backed named values, zero and one, with no attached behavior.
 */
namespace MivaFen.Uwp
{
    enum BuilderOptions
    {
        keywordsToken = 0,
        idInitialized = 1
    }
}
