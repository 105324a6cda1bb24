/*
 * Declares three int-backed enums that reuse the same leading member names but give them different
 * numbers. There is no logic here, so each member's meaning lies only in its numeric value.
 */
namespace MivaFen.Wpf
{
    /// <summary>
    /// A member without an explicit value is one more than the member before it. For example,
    /// parentLock comes out as 0x103 and optionsLength as 0x112.
    /// </summary>
    enum ComponentTree
    {
        dataPosition = 0xFE,
        activeNode,
        previousVersion,
        firstUserData,
        syncObjectHeader,
        parentLock,
        /// <summary>
        /// This restart skips 0x104 and 0x105, so neither value has a name.
        /// </summary>
        queryCache = 0x106,
        currentReason,
        pathSet,
        reasonHandle,
        syncObjectList,
        sessionToken = 0x10D,
        reasonPosition,
        firstName,
        messagePosition,
        versionSet,
        optionsLength,
        rootWrapper = 0x115,
        queryInstance,
        lockList,
        propStoreLength,
        nextVersion,
        windowSet,
        optionsEnabled,
        reasonSet,
        versionInitialized,
        syncObjectToken,
        parentFont,
        reasonID,
        nextFilter,
        keywords,
        windowInitialized,
        rootContainer,
        rootQuery,
        activeUserData = 0x128,
        colorCollection,
        rootManager = 0x12D,
        rootCaption = 0x131,
        lineInstance,
        currentLine = 0x13B,
        firstLog,
        childContainer,
        currentLock,
        valuesAvailable,
        firstPropStore,
        propStoreSet,
        lastFont,
        keywordsID,
        propStoreCollection,
        cancelList,
        firstManager = 0x14C,
        urlInitialized,
        logPosition,
        urlLength = 0x150,
        parentVersion,
        logLength,
        timerLength,
        windowInstance,
        fontMap,
        currentContainer,
        /// <summary>
        /// This jumps from currentContainer, which is 0x156, up to 0x200. Setting valuesCount to
        /// 0x205 then leaves 0x204 unnamed.
        /// </summary>
        namesDisposed = 0x200,
        sessionMap,
        nextLine,
        syncObjectAvailable,
        valuesCount = 0x205,
        versionToken,
        timerToken,
        valuesCollection,
        categoryCache,
        activeUri = 0x211,
        lineAvailable,
        propStore,
        logHeader,
        previousCaption = 0x8298,
    }

    /// <summary>
    /// Takes the implicit values 0, 1 and 2.
    /// </summary>
    enum NodeDictionary
    {
        dataPosition,
        activeNode,
        previousVersion,
    }

    enum ToolboxLoader
    {
        /// <summary>
        /// Starting at 2 shifts every member, so previousVersion is 4 here but 2 in NodeDictionary.
        /// Casting between these enums therefore changes which name a number maps to.
        /// </summary>
        dataPosition = 2,
        activeNode,
        previousVersion,
        firstUserData,
    }
}
