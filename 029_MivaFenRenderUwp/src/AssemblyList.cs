/*
 * Declares an internal enumeration of five named values, implicitly numbered zero through four.
 */
namespace MivaFen.Render.Uwp
{
    internal enum AssemblyList
    {
        currentCaption,
        filterCount,
        filterInitialized,
        keywordsInstance,
        queryHeader
    }
}
