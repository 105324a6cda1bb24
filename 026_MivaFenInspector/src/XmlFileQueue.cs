/*
 * Public codes 0 to 12 without gaps or repeats, so default(XmlFileQueue) is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum XmlFileQueue {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
        addressSet = 4,
        queryHeader = 5,
        addressMap = 6,
        timer = 7,
        managerInstance = 8,
        previousContainer = 9,
        generatorCache = 10,
        userDataID = 11,
        handler = 12,
    }
}
