/*
 * A flag set of single bits from 1 to 32. syncObjectToken is 0, the empty set, and nodeToken is
 * 63, all six bits together.
 */
using System;

namespace MivaFen.NetCore {
	[Flags]
	internal enum DomainTable {
        syncObjectToken = 0,
        optionsList = 1,
        lockToken = 2,
        timerSet = 4,
        wrapperToken = 8,
        windowToken = 16,
        sessionCollection = 32,
        nodeToken = 63,
   }
}
