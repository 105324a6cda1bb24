/*
 * Flags enum whose members are each a single bit, combined with |. nextSyncObject and
 * captionEnabled share 33554432, and no member is 0, so an empty combination prints as 0.
 */
using System;

namespace MivaFen.Win
{
    [Flags]
    internal enum DeviceFactory {

        previousMessage = 1,

        wrapperInitialized = 2,

        fontCollection = 4,

        handlerDisposed = 16384,

        windowCollection = 32768,

        uriLength = 65536,

        captionEnabled = 33554432,


        dataInitialized = 4096,

        namesMap = 8192,

        uriInstance = 1048576,

        activeSession = 4194304,

        activeName = 8388608,

        generatorCollection = 16777216,

        /// <summary>
        /// Same bit as captionEnabled, so setting either one sets both.
        /// </summary>
        nextSyncObject = 33554432,

        lastReason = 131072,

        dataPosition = 262144,

        timerDisposed = 524288,

        activeNode = 2097152,

        fontDisposed = 67108864,
    }
}
