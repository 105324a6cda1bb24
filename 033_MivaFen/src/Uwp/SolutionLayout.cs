/*
 * Members take implicit values 0 to 4, so versionID is the default.
 */
namespace MivaFen.Uwp
{
    internal enum SolutionLayout
    {
        versionID,
        lastData,
        colorInitialized,
        reasonHeader,
        currentData
    }
}
