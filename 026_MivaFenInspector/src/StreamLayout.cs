/*
 * Public consecutive values 0 to 3, so the default is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum StreamLayout {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
    }
}
