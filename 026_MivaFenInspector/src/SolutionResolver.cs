/*
 * Int-backed values 2 to 5, so 0 and 1 carry no name.
 */
namespace MivaFen.Inspector {
    internal enum SolutionResolver : int {
        firstContainer = 2,
        activeAddress = 3,
        userDataDisposed = 4,
        currentNode = 5,
    }
}
