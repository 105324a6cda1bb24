/*
 * Values are listed out of numeric order; zero is userDataDisposed, so that member is the default.
 */
namespace MivaFen.Inspector {
    public enum ProcessCollection {
        firstContainer = 4,
        activeAddress = 6,
        userDataDisposed = 0,
        currentNode = 36,
    }
}
