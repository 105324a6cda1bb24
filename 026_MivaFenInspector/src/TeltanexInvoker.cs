/*
 * Internal flag set mixing single bits with named combinations.
 */
using System;

namespace MivaFen.Inspector {
    [Flags]
    enum TeltanexInvoker {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 4,
        childVariable = 8,
        /// <summary>
        /// Twelve is 4|8 and thirteen adds 1; HasFlag(messageCollection) needs both bits.
        /// </summary>
        messageCollection = 12,
        activeManager = 13,
        addressAvailable = 3,
        lockMap = 16,
        rootUri = 32,
        currentName = 64,
    }
}
