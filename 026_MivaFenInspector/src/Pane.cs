/*
 * Public enumeration of thirty-one members; lineAvailable is pinned to -1, so managerInitialized
 * is zero and captionCache is twenty-nine.
 */
namespace MivaFen.Inspector {
    public enum Pane {
        /// <summary>
        /// Because of the -1 start, a zero-initialized field of this type reads as
        /// managerInitialized, not lineAvailable.
        /// </summary>
        lineAvailable = -1,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable,
        lockMap,
        rootUri,
        currentName,
        categoryEnabled,
        childAddress,
        logHeader,
        sessionEnabled,
        dataHeader,
        categorySet,
        nextWrapper,
        managerEnabled,
        idAvailable,
        rootWindow,
        sessionDisposed,
        firstPath,
        lineHeader,
        reasonPosition,
        nameCount,
        currentCategory,
        currentSyncObject,
        pathCount,
        windowSet,
        captionCache
    }
}
