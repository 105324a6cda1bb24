/*
 * Enumeration of 25 names with implicit values from 0 to 24. Its first eight names repeat
 * StreamSerializer's members in the same order.
 */
namespace MivaFen.Mono
{
    internal enum TextFileResolver
    {
        activeNode,
        sessionEnabled,
        syncObjectID,
        currentWrapper,
        firstTimer,
        lockInstance,
        firstWrapper,
        containerAvailable,
        /// <summary>
        /// Inserting or reordering any name shifts the value of every name after it.
        /// </summary>
        urlToken,
        parentAddress,
        containerList,
        lastHandler,
        propStoreEnabled,
        parentMessage,
        managerID,
        firstData,
        firstVersion,
        currentManager,
        nextLog,
        wrapperID,
        propStoreMap,
        outputInitialized,
        currentVersion,
        reasonPosition,
        rootWrapper
    }
}
