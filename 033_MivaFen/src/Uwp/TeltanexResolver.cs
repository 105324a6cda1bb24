/*
 * Declares four internal enum values, numbered 0 to 3 in declaration order.
 */
namespace MivaFen.Uwp
{
    internal enum TeltanexResolver
    {
        lineSet,

        colorInitialized,
        cancelInitialized,
        generatorAvailable
    }
}
