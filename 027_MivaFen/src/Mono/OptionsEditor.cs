/*
 * Declares five members with implicit values zero through four.
 */
namespace MivaFen.Mono
{
    internal enum OptionsEditor
    {
        parentOptions,
        valuesPosition,
        addressCollection,
        fontMap,
        reasonCache
    }
}
