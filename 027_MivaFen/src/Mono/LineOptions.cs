/*
 * Declares three members with implicit values zero, one and two.
 */
namespace MivaFen.Mono
{
    internal enum LineOptions
    {
        parentOptions,
        valuesPosition,
        addressCollection
    }
}
