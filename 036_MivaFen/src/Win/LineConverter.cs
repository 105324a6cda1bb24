/*
 * Flags enum of six single bits from 1 to 32; dataInitialized (63) sets all of them at once.
 */
using System;

namespace MivaFen.Win
{
    [Flags]
    internal enum LineConverter {
        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 4,

        windowCollection = 8,

        uriLength = 16,

        captionEnabled = 32,

        dataInitialized = 63,
    }
}
