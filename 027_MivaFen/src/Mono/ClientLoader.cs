/*
 * Declares an enumeration of five members with implicit values zero through four.
 */
namespace MivaFen.Mono
{
    internal enum ClientLoader
    {
        parentOptions,
        valuesPosition,
        addressCollection,
        fontMap,
        reasonCache
    }
}
