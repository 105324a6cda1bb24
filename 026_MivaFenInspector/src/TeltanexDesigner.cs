/*
 * Public enumeration of three members, valued zero, one and two.
 */
namespace MivaFen.Inspector {
    public enum TeltanexDesigner {
        lineAvailable,
        managerInitialized,
        activeMessage
    }
}
