/*
 * A flag set of single bits from 1 to 16. syncObjectToken is 0, the empty set, and
 * sessionCollection is 31, all five bits together.
 */
using System;

namespace MivaFen.NetCore {
    [Flags]
    internal enum GroupConverter {
        syncObjectToken = 0,
        optionsList = 1,
        lockToken = 2,
        timerSet = 4,
        wrapperToken = 8,
        windowToken = 16,
        sessionCollection = 31,
    }
}
