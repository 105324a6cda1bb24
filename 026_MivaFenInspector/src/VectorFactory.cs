/*
 * Consecutive codes 0 to 23 with no gaps or repeats. Any int in that range therefore maps to
 * exactly one name, and the default value is firstContainer.
 */
namespace MivaFen.Inspector {
    internal enum VectorFactory {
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
        lockAvailable = 13,
        lastColor = 14,
        managerLength = 15,
        valuesPosition = 16,
        nameSet = 17,
        outputLength = 18,
        colorMap = 19,
        parentFont = 20,
        colorSet = 21,
        queryMap = 22,
        lastTimer = 23,
    }
}
