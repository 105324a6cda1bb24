/*
 * Flags 1 to 32 are single bits, and uriInstance, 63, is all six bits combined.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum RegistryDesigner
    {
        activeCancel = 0,
        optionsHandle = 1,

        handlerToken = 2,
        dataCount = 4,

        managerDisposed = 8,
        currentGenerator = 16,

        rootKeywords = 32,
        uriInstance = 63,
    }
}
