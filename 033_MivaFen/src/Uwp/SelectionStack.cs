/*
 * Pairs an int with an AddinDictionary as plain assembly-visible fields.
 */
namespace MivaFen.Uwp
{
    internal class SelectionStack
    {
        internal int currentCaption;
        internal AddinDictionary filterCount;
    }
}
