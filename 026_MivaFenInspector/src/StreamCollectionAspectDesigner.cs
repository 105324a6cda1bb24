/*
 * Named values are 0, 3, 4 and 33024, so 1 and 2 are left unnamed.
 */
namespace MivaFen.Inspector {
    internal enum StreamCollectionAspectDesigner {
        firstContainer = 0,
        activeAddress = 3,
        userDataDisposed = 4,
        currentNode = 33024,
    }
}
