/*
 * Declares an internal enumeration of four values numbered zero to three, which match the first
 * four names and numbers of AssemblyList.
 */
namespace MivaFen.Render.Uwp
{
    internal enum PartitionDictionary
    {
        currentCaption,
        filterCount,
        filterInitialized,
        keywordsInstance,
    }
}
