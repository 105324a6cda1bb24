/*
 * Public enumeration of twelve members valued zero to eleven; the trailing comma is legal and adds
 * no member.
 */
namespace MivaFen.Inspector {
    public enum PaneLoader {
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
    }
}
