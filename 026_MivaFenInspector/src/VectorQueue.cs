/*
 * Int-backed values 5, 7, 9, 10 and 12, so zero is unnamed.
 */
namespace MivaFen.Inspector {
    internal enum VectorQueue : int {
        firstContainer = 5,
        activeAddress = 7,
        userDataDisposed = 9,
        currentNode = 10,
        addressSet = 12,
    }
}
