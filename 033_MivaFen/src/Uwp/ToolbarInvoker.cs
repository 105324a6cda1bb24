namespace MivaFen.Uwp
{
    /// <summary>
    /// The values are implicit, 0 to 2 in declaration order, so adding a member anywhere but the
    /// end renumbers the rest.
    /// </summary>
    internal enum ToolbarInvoker
    {
        /// <summary>
        /// The parent line.
        /// </summary>
        parentLine,

        /// <summary>
        /// The child lock.
        /// </summary>
        childLock,

        /// <summary>
        /// The current url.
        /// </summary>
        currentUrl,
    }
}
