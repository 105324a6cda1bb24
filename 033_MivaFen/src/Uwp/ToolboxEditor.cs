/*
 * The two members take implicit values 0 and 1, so versionID is the default.
 */
namespace MivaFen.Uwp
{
    internal enum ToolboxEditor
    {
        versionID,
        lastData
    }
}
