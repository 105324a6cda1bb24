/*
 * Flags enum in which queryHeader equals activeAddress at 1, so the two names cannot be told
 * apart.
 */
using System;

namespace MivaFen.Inspector {
    [Flags]
    internal enum PageOptionsAspectDesigner {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 4,
        addressSet = 8,
        queryHeader = 1,
    }
}
