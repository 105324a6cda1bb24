/*
 * Flags made of the single bits 1, 2 and 4; combinations such as 3 are valid, and 0 has no name.
 */
using System;

namespace MivaFen.Inspector {
    [Flags]
    public enum OutlineSetAspectDesigner {
        firstContainer = 1,
        activeAddress = 2,
        userDataDisposed = 4,
    }
}
