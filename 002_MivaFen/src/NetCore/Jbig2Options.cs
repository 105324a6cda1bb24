/*
 * A flag set with one bit, Embedded; an unset value means no options.
 */
using System;

namespace MivaFen.NetCore {
    [Flags]
    internal enum Jbig2Options {
        Embedded = 1,
    }
}
