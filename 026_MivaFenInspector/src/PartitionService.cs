/*
 * Public consecutive values 0 to 4, so default(PartitionService) is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum PartitionService {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
        addressSet = 4,
    }
}
