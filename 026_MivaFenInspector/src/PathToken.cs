/*
 * Public enumeration of thirteen members valued zero through twelve in declaration order, with
 * childAddress last at twelve.
 */
namespace MivaFen.Inspector {
    public enum PathToken {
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
        childAddress
    }
}
