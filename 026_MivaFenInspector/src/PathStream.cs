/*
 * Consecutive codes 0 to 30, each name one above the previous one, except the last member, which
 * reuses 21.
 */
namespace MivaFen.Inspector {
    internal enum PathStream {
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
        versionToken = 24,
        reasonInstance = 25,
        userDataCount = 26,
        reasonHeader = 27,
        childId = 28,
        variableInstance = 29,
        log = 30,
        /// <summary>
        /// rootUserData equals colorSet at 21, so a value of 21 cannot show which name was meant,
        /// and equality checks treat the two as the same.
        /// </summary>
        rootUserData = 21,
    }
}
