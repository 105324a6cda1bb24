/*
 * Members take implicit values 0 to 4, so versionID is the default.
 */
namespace MivaFen.Uwp
{
    internal enum TextFileSite
    {
        versionID,
        lastData,
        colorInitialized,
        reasonHeader,
        currentData
    }
}
