/*
 * A bit-flag enum whose members are single powers of two, combined with | and tested with & or
 * HasFlag.
 */
namespace MivaFen.Xamarin.Android
{ 
    [System.Flags]
    internal enum WindowStream
    {
        lockHeader = 1,
        lastVariable = 2,
        activeSession = 4,
        session = 16384,
        containerDisposed = 32768,
        nodeDisposed = 65536,
        activeReason = 33554432,
        wrapperCount = 4096,
        valuesMap = 8192,
        activeTimer = 1048576,
        managerHandle = 4194304,
        rootUrl = 8388608,
        categoryCount = 16777216,
        /// <summary>
        /// Has the same value as activeReason (2^25), so the two names cannot be told apart in a
        /// combined value.
        /// </summary>
        lockCache = 33554432,
        lockDisposed = 131072,
        userDataDisposed = 262144,
        nextManager = 524288,
        captionList = 2097152,
        nameDisposed = 67108864,
    }
}
