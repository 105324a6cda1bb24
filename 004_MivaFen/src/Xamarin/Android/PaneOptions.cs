/*
 * Defines named integer codes as an int-backed enum whose values are set explicitly and are not
 * contiguous: one run from 254 to 342, a second from 512 to 532, and a lone value at 33432. Many
 * names match members of TextFileHelper and WindowStream but carry different numbers, so
 * converting between these enums must go by name, not by cast.
 */
namespace MivaFen.Xamarin.Android
{ 
    internal enum PaneOptions
    {
        /// <summary>
        /// Numbering starts at 254, so default(PaneOptions) is 0 and matches no named member.
        /// </summary>
        lockHeader = 254,
        lastVariable = 255,
        activeSession = 256,
        session = 257,
        containerDisposed = 258,
        nodeDisposed = 259,
        /// <summary>
        /// Values 260 and 261 are skipped; casting either int yields an unnamed value for which
        /// Enum.IsDefined returns false.
        /// </summary>
        activeReason = 262,
        wrapperCount = 263,
        valuesMap = 264,
        activeTimer = 265,
        managerHandle = 266,
        rootUrl = 269,
        categoryCount = 270,
        lockCache = 271,
        lockDisposed = 272,
        userDataDisposed = 273,
        nextManager = 274,
        captionList = 277,
        nameDisposed = 278,
        childLock = 279,
        childFilter = 280,
        colorPosition = 281,
        versionHeader = 282,
        pathSet = 283,
        wrapper = 284,
        activeNames = 285,
        dataEnabled = 286,
        messageCollection = 287,
        versionSet = 288,
        lineAvailable = 289,
        fontDisposed = 290,
        activeData = 291,
        filterCache = 292,
        activeUserData = 293,
        previousPath = 296,
        nextLog = 297,
        addressID = 301,
        sessionInitialized = 305,
        categoryID = 306,
        lastLock = 315,
        addressEnabled = 316,
        activeVersion = 317,
        wrapperSet = 318,
        lastNames = 319,
        nodeID = 320,
        uri = 321,
        keywordsCollection = 322,
        currentMessage = 323,
        rootData = 324,
        previousName = 325,
        nextSyncObject = 332,
        sessionCollection = 333,
        nextUri = 334,
        managerList = 336,
        managerMap = 337,
        idCache = 338,
        versionInitialized = 339,
        variablePosition = 340,
        childOptions = 341,
        lockInstance = 342,
        filterInstance = 512,
        parentKeywords = 513,
        parentHandler = 514,
        firstValues = 515,
        nodeCollection = 517,
        idList = 518,
        childCancel = 519,
        queryID = 520,
        previousUserData = 521,
        previousKeywords = 529,
        userDataToken = 530,
        timerPosition = 531,
        firstId = 532,
        /// <summary>
        /// This value lies far above both runs, so code that treats these codes as one dense range
        /// must not take 532 as the largest.
        /// </summary>
        filterMap = 33432,
    }
}
