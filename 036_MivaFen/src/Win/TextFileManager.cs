/*
 * Flags enum whose combined members are sums of bits: uriLength is 12 (8+4), captionEnabled is 13,
 * and dataInitialized is 3 (1|2); previousMessage is implicitly 0.
 */
using System;

namespace MivaFen.Win
{
    [System.Flags]
    internal enum TextFileManager {
        previousMessage,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 4,

        windowCollection = 8,

        uriLength = windowCollection + handlerDisposed,

        captionEnabled = windowCollection + handlerDisposed + wrapperInitialized,

        dataInitialized = 3,

        namesMap = 16,

        uriInstance = 32,

        activeSession = 64,
    }
}
