/*
 * Public values 0 to 5 in order, so the default is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum SolutionInfo {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
        addressSet = 4,
        queryHeader = 5,
    }
}
