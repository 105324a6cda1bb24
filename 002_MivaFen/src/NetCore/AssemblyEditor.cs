/*
 * An internal flag set whose members are each a single power of two, from 1 up to 67108864,
 * declared out of value order and combined by OR. For example, syncObjectToken | lockToken is 5.
 */
using System;

namespace MivaFen.NetCore {
    [Flags]
    internal enum AssemblyEditor {
        syncObjectToken = 1,
        optionsList = 2,
        lockToken = 4,
        timerSet = 16384,
        wrapperToken = 32768,
        windowToken = 65536,
        sessionCollection = 33554432,
        nodeToken = 4096,
        previousColor = 8192,
        valuesInstance = 1048576,
        childMessage = 4194304,
        activeGenerator = 8388608,
        filterCollection = 16777216,
        currentPath = 33554432,
        propStoreSet = 131072,
        parentSyncObject = 262144,
        reasonPosition = 524288,
        syncObjectID = 2097152,
        syncObjectCache = 67108864,
    }
}
