/*
 * Public codes run 0 to 6, then skip to 12, 16, 17, 19 and 22 to 24, so values in the gaps, such
 * as 7 or 20, have no name.
 */
namespace MivaFen.Inspector {
    public enum PluginConverter {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
        addressSet = 4,
        queryHeader = 5,
        addressMap = 6,
        timer = 12,
        managerInstance = 16,
        previousContainer = 17,
        generatorCache = 19,
        userDataID = 22,
        handler = 23,
        lockAvailable = 24,
    }
}
