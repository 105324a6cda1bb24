/*
 * Some members are combinations: uriInstance 3 is 1|2, currentGenerator 12 is 4|8, and
 * rootKeywords 13 is 1|4|8.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum TeltanexType
    {
        activeCancel = 0,
        optionsHandle = 1,

        handlerToken = 2,
        dataCount = 4,

        managerDisposed = 8,
        currentGenerator = 12,

        rootKeywords = 13,
        uriInstance = 3,

        lineLength = 16,
        parentFilter = 32,
        propStoreHandle = 64,
    }
}
