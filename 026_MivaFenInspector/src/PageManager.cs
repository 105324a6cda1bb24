/*
 * Public enumeration of twelve members valued zero through eleven in declaration order, so
 * reordering them renumbers them.
 */
namespace MivaFen.Inspector {
    public enum PageManager {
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
        categoryEnabled
    }
}
