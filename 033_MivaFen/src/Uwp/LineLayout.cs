/*
 * Names five members numbered implicitly 0 through 4 in declaration order.
 */
namespace MivaFen.Uwp
{
    internal enum LineLayout
    {
        lineSet,
        colorInitialized,
        cancelInitialized,
        generatorAvailable,
        firstNames
    }
}
