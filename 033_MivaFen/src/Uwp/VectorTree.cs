/*
 * Members take implicit values 0 to 3, so versionID is the default.
 */
namespace MivaFen.Uwp
{
    internal enum VectorTree
    {
        versionID,
        lastData,
        colorInitialized,
        reasonHeader
    }
}
