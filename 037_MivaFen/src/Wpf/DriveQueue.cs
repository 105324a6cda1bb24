/*
 * A flags enum with sequential values 0 to 6, so optionsHandle | handlerToken gives 3, the same
 * value as dataCount.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum DriveQueue
    {
        activeCancel = 0,
        optionsHandle = 1,

        handlerToken = 2,
        dataCount = 3,

        managerDisposed = 4,
        currentGenerator = 5,

        rootKeywords = 6,
    }
}
