/*
 * Enumerates int values from 254; each unmarked member is one more than the member before it, and
 * explicit assignments open gaps between runs.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ToolboxOptions
    {
        /// <summary>
        /// Starting at 254 makes pathSet 259, so the jump to 262 leaves 260 and 261 unassigned.
        /// </summary>
        activeOptions = 254,
        parentFilter,
        messageCount,
        cancelID,
        versionPosition,
        pathSet,
        namesInstance = 262,
        pathInitialized,
        lastFilter,
        activePropStore,
        userDataHeader,
        urlEnabled = 269,
        queryToken,
        /// <summary>
        /// The explicit 271 equals queryToken's 270 plus one, so this run stays contiguous through
        /// uriCount at 274.
        /// </summary>
        idHandle
		= 271,
        variableHandle,
        currentNames,
        uriCount,
        parentLine = 277,
        handlerPosition,
        firstAddress,
        currentWrapper,
        nameHeader,
        lastAddress,
        currentAddress,
        colorHeader,
        nextTimer,
        logInitialized,
        pathLength,
        idDisposed,
        activeLock,
        nextFont,
        nameDisposed,
        optionsHeader,
        dataCache,
        /// <summary>
        /// dataCache ends the previous run at 293, leaving 294 and 295 unassigned.
        /// </summary>
        timerPosition = 296,
        addressCollection,
        containerInitialized = 301,
        manager = 305,
        reasonMap,
        wrapperLength = 315,
        lastData,
        dataEnabled,
        cancelSet,
        outputToken,
        parentSyncObject,
        containerInstance,
        activeFilter,
        versionMap,
        managerID,
        lockCache,
        /// <summary>
        /// lockCache is 325, so 326 to 331 are unassigned.
        /// </summary>
        previousLog = 332,
        variableSet,
        currentFont,
        rootKeywords = 336,
        previousNames,
        currentId,
        lastLog,
        windowHeader,
        nodeInstance,
        colorDisposed,
        /// <summary>
        /// The run before this ends with colorDisposed at 342.
        /// </summary>
        timerLength = 512,
        syncObjectMap,
        reasonCache,
        idList,
        filterID = 517,
        optionsCollection,
        nextHandler,
        queryAvailable,
        managerInstance,
        /// <summary>
        /// managerInstance is 521, so 522 to 528 are skipped.
        /// </summary>
        childUri = 529,
        childKeywords,
        managerToken,
        dataMap,
        /// <summary>
        /// Stands far outside the other ranges, after dataMap at 532.
        /// </summary>
        logSet = 33432
    }
}
