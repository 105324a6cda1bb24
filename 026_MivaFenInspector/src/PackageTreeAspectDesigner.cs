/*
 * Codes with repeats: userDataDisposed and currentNode share 3, and addressSet and queryHeader
 * share 4, so casting 3 or 4 back cannot tell the pair apart. parentFont 8 sits among the large
 * values. The other members run 1 to 7, then jump to 32766 and rise from there.
 */
namespace MivaFen.Inspector {
    internal enum PackageTreeAspectDesigner {
        firstContainer = 1,
        activeAddress = 2,
        userDataDisposed = 3,
        currentNode = 3,
        addressSet = 4,
        queryHeader = 4,
        addressMap = 5,
        timer = 6,
        managerInstance = 7,
        previousContainer = 32766,
        generatorCache = 32771,
        userDataID = 32773,
        handler = 32809,
        lockAvailable = 32895,
        lastColor = 32896,
        managerLength = 32897,
        valuesPosition = 32898,
        nameSet = 32908,
        outputLength = 32909,
        colorMap = 32946,
        parentFont = 8,
        colorSet = 32947,
        queryMap = 34661,
        lastTimer = 34676,
        versionToken = 34677,
        reasonInstance = 34712,
    }
}
