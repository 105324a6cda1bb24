namespace MivaFen.Uwp
{
    using System;

    /// <summary>
    /// Flags combine with bitwise OR, and parentLine (0) means no bit is set. optionsCache is
    /// 0b11111 = 31 = 1|2|4|8|16, the union of every single bit above it. Any new bit must be added
    /// to optionsCache as well, or the combined value will leave it out.
    /// </summary>
    [Flags]
    internal enum VectorEditor
    {
        /// <summary>
        /// The parent line.
        /// </summary>
        parentLine = 0,

        /// <summary>
        /// The child lock.
        /// </summary>
        childLock = 1,

        /// <summary>
        /// The current url.
        /// </summary>
        currentUrl = 2,

        /// <summary>
        /// The filter set.
        /// </summary>
        filterSet = 4,

        /// <summary>
        /// The next name.
        /// </summary>
        nextName = 8,

        /// <summary>
        /// The next reason.
        /// </summary>
        nextReason = 16,

        /// <summary>
        /// The options cache.
        /// </summary>
        optionsCache = 0b11111,
    }
}
