/*
 * Public enumeration of six members, valued zero through five in declaration order.
 */
namespace MivaFen.Inspector {
    public enum OutlineContext {
        lineAvailable,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection
    }
}
