/*
 * Five values whose names repeat the first five of ViewSettings.
 */
namespace MivaFen.View.Win
{
    internal enum ToolbarStream
    {
        versionAvailable,
        generator,
        parentCaption,
        handlerEnabled,
        urlInitialized
    }
}
