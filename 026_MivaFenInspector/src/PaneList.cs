/*
 * Public flags where firstContainer 0 is the empty set, followed by six single bits from 1 up to
 * 32.
 */
using System;

namespace MivaFen.Inspector {
    [Flags]
    public enum PaneList {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 4,
        addressSet = 8,
        queryHeader = 16,
        addressMap = 32,
    }
}
