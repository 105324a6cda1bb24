namespace MivaFen.Win
{
    /// <summary>
    /// Win cross platform compilation helper enumeration.
    /// </summary>
    internal enum ToolbarLoader
    {
        activeManager,
        dataPosition,
        nextFilter,
        managerToken,
        parentVersion,
        currentLock,
        filterHandle,
        /// <summary>
        /// The explicit value skips 7, since filterHandle is 6 and no member is numbered 7.
        /// </summary>
        dataSet = 8
    }
}
