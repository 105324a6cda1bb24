/*
 * Names a sparse set of int codes in two runs, 254 to 342 and 512 to 532, plus a lone value at
 * 33432. Some numbers inside each run are skipped, so code that loops over a range or casts from
 * an int must not assume every number in between has a name.
 */
namespace MivaFen.Xamarin.Android
{
    internal enum ConditionContext : int
    {
        /// <summary>
        /// Numbering starts at 254, so zero is unnamed: default(ConditionContext) and an unset
        /// field hold no member, and Enum.IsDefined returns false for them.
        /// </summary>
        versionCache = 254,
        rootContainer = 255,
        containerCache = 256,
        cancelEnabled = 257,
        outputList = 258,
        activeCancel = 259,
        /// <summary>
        /// The sequence jumps from 259 to 262, so casting 260 or 261 gives a value whose ToString
        /// prints just the number.
        /// </summary>
        optionsMap = 262,
        reasonHeader = 263,
        pathEnabled = 264,
        lastName = 265,
        parentValues = 266,
        nextOptions = 269,
        nextManager = 270,
        messageCount = 271,
        lastGenerator = 272,
        address = 273,
        nodeID = 274,
        colorAvailable = 277,
        generatorEnabled = 278,
        namePosition = 279,
        childSession = 280,
        optionsDisposed = 281,
        optionsHandle = 282,
        fontCache = 283,
        containerInitialized = 284,
        dataInstance = 285,
        timerHeader = 286,
        propStoreEnabled = 287,
        cancelLength = 288,
        urlDisposed = 289,
        colorID = 290,
        parentWrapper = 291,
        firstFont = 292,
        variableCache = 293,
        windowLength = 296,
        containerID = 297,
        addressCache = 301,
        containerLength = 305,
        activeLog = 306,
        syncObjectInstance = 315,
        parentSyncObject = 316,
        lineToken = 317,
        containerDisposed = 318,
        fontPosition = 319,
        valuesHeader = 320,
        cancelInstance = 321,
        currentAddress = 322,
        versionAvailable = 323,
        pathLength = 324,
        activeContainer = 325,
        dataHandle = 332,
        nextNode = 333,
        firstVariable = 334,
        namesHandle = 336,
        logAvailable = 337,
        activeLock = 338,
        idList = 339,
        lastMessage = 340,
        parentCancel = 341,
        managerInstance = 342,
        /// <summary>
        /// The second run starts here at 512, well above the first run's last value of 342.
        /// </summary>
        propStoreAvailable = 512,
        windowInitialized = 513,
        uriID = 514,
        dataCache = 515,
        activeOptions = 517,
        currentValues = 518,
        rootLock = 519,
        timerInstance = 520,
        fontToken = 521,
        keywordsToken = 529,
        generator = 530,
        pathHandle = 531,
        categoryInitialized = 532,
        /// <summary>
        /// This value lies far outside both runs, so range checks built from the other members
        /// leave it out.
        /// </summary>
        pathDisposed = 33432,
    }
}
