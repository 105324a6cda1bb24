/*
 * Public consecutive values 0 to 7, so the default is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum ToolbarResolver {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
        addressSet = 4,
        queryHeader = 5,
        addressMap = 6,
        timer = 7,
    }
}
