/*
 * Internal enumeration of thirty-one distinct values, zero through thirty in declaration order,
 * plus one alias name.
 */
namespace MivaFen.Inspector {
    enum PartitionDictionary {
        lineAvailable,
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
        captionCache,
        /// <summary>
        /// lastUrl shares the value twenty-one with sessionDisposed, so formatting that value may
        /// print either name, and switch cases on both would not compile.
        /// </summary>
        lastUrl = sessionDisposed,
    }
}
