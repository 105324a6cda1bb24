/*
 * Public enumeration offset to start at -2, so activeMessage is zero and rootUri is seven.
 */
namespace MivaFen.Inspector {
    public enum PaneStream {
        lineAvailable = -2,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable,
        lockMap,
        rootUri,
    }
}
