/*
 * Fifteen values taken as the changeType argument by AspectTable and by the WindowAttribute base
 * of TreeNodeLayout and PackageService.
 */
namespace MivaFen.View.Win
{
    internal enum ViewSettings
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
        pathPosition,
        urlToken,
        childId,
        lastHandler,
        nameHandle
    }
}
