/*
 * Enumeration with sixteen members and implicit values, so activeManager is 0 and each later
 * member is one more than the one before it.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// Win cross platform compilation helper enumeration.
    /// </summary>
    internal enum EmulatorStream
    {
        activeManager,
        dataPosition,
        nextFilter,
        managerToken,
        parentVersion,
        currentLock,
        filterHandle,
        dataSet,
        previousCaption,
        optionsLength,
        childManager,
        uriDisposed,
        queryAvailable,
        queryDisposed,
        variablePosition,
        /// <summary>
        /// Last member, so its implicit value is 15.
        /// </summary>
        variableCount
    }
}
