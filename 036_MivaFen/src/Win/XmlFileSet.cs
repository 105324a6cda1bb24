/*
 * Flags enum of bits from 1 to 16; captionEnabled (31) is all five combined.
 */
using System;

namespace MivaFen.Win
{
    [Flags]
    internal enum XmlFileSet {
        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 4,

        windowCollection = 8,

        uriLength = 16,

        captionEnabled = 31,
    }
}
