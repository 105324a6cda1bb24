/*
 * Public consecutive values 0 to 3, defaulting to firstContainer.
 */
namespace MivaFen.Inspector {
    public enum ServerFactory {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
    }
}
