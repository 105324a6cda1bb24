namespace MivaFen.NetCore {
    /// <summary>
    /// Values 0 to 30 run without gaps, but valuesList repeats 21, the value of propStoreCount. The
    /// two compare equal, and a switch cannot list both as case labels.
    /// </summary>
    internal enum DirectoryAttribute { 
        syncObjectToken = 0,
        optionsList = 1,
        lockToken = 2,
        timerSet = 3,
        wrapperToken = 4,
        windowToken = 5,
        sessionCollection = 6,
        nodeToken = 7,
        previousColor = 8,
        valuesInstance = 9,
        childMessage = 10,
        activeGenerator = 11,
        filterCollection = 12,
        currentPath = 13,
        propStoreSet = 14,
        parentSyncObject = 15,
        reasonPosition = 16,
        syncObjectID = 17,
        syncObjectCache = 18,
        lastNode = 19,
        outputMap = 20,
        propStoreCount = 21,
        nodeList = 22,
        currentNames = 23,
        sessionAvailable = 24,
        userData = 25,
        wrapperCount = 26,
        lineMap = 27,
        previousUrl = 28,
        handlerPosition = 29,
        nodeSet = 30,
        valuesList = 21,
    }
}
