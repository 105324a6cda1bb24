/*
 * Codes mostly rise from 192 in declaration order. lastColor 196 and managerLength 204 are listed
 * out of place, filling the gaps after currentNode 195 and generatorCache 203.
 */
namespace MivaFen.Inspector {
    internal enum TextFileOptionsAspectDesigner {
        firstContainer = 192,
        activeAddress = 193,
        userDataDisposed = 194,
        currentNode = 195,
        addressSet = 197,
        queryHeader = 198,
        addressMap = 199,
        timer = 200,
        managerInstance = 201,
        previousContainer = 202,
        generatorCache = 203,
        userDataID = 205,
        handler = 206,
        lockAvailable = 207,
        lastColor = 196,
        managerLength = 204,
        valuesPosition = 208,
        nameSet = 209,
        outputLength = 210,
        colorMap = 211,
        parentFont = 212,
        colorSet = 213,
        queryMap = 214,
        lastTimer = 215,
        versionToken = 216,
        reasonInstance = 217,
        userDataCount = 218,
        reasonHeader = 219,
        childId = 220,
        variableInstance = 221,
        log = 222,
        rootUserData = 223,
        timerID = 224,
        lockDisposed = 225,
        generatorCollection = 226,
        containerHandle = 227,
        currentLog = 228,
        cancelCache = 229,
        currentFont = 230,
        nextData = 231,
        previousLock = 232,
        previousNode = 233,
        handlerCount = 234,
        nextNames = 235,
        fontSet = 236,
        generatorInstance = 237,
        nodeID = 238,
        versionCollection = 239,
        handlerList = 240,
        /// <summary>
        /// Jumps from 240 to 248, so 241 to 247 have no name; 249 to 252 and 255 are likewise
        /// unnamed.
        /// </summary>
        timerLength = 248,
        uriMap = 253,
        addressList = 254,
        /// <summary>
        /// userDataToken 1 sits far below the 192 to 256 block the other members occupy.
        /// </summary>
        userDataToken = 1,
        /// <summary>
        /// Unlike every other member, 256 does not fit in a byte, so an unchecked cast to byte
        /// gives 0.
        /// </summary>
        outputPosition = 256,
    }
}
