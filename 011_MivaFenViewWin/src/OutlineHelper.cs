/*
 * Eleven values whose names repeat the first eleven of ViewSettings, though the two enums are
 * separate types.
 */
namespace MivaFen.View.Win
{
    internal enum OutlineHelper
    {
        versionAvailable,
        generator,
        parentCaption,
        handlerEnabled,
        urlInitialized,
        colorDisposed,
        dataInitialized,
        firstAddress,
        urlPosition,
        nameCollection,
        pathPosition
    }
}
