/*
 * Consecutive values 0 to 3, with firstContainer as the zero default.
 */
namespace MivaFen.Inspector {
    internal enum PathServiceAspectDesigner {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
    }
}
