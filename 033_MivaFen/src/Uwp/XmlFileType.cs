/*
 * Members take implicit values 0, 1 and 2, so versionID is the default.
 */
namespace MivaFen.Uwp
{
    internal enum XmlFileType
    {
        versionID,
        lastData,
        colorInitialized
    }
}
