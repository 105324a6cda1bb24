/*
 * Public enum numbered 0 to 6 without gaps, whose default value is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum PartitionProvider {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
        addressSet = 4,
        queryHeader = 5,
        addressMap = 6,
    }
}
