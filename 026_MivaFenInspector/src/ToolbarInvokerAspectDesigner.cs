/*
 * Flags enum where firstContainer -1 has every bit set, so it contains each of the other members.
 */
using System;

namespace MivaFen.Inspector {
    [Flags]
    internal enum ToolbarInvokerAspectDesigner {
        firstContainer = -1,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 4,
    }
}
