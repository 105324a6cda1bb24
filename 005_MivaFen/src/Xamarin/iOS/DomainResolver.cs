/*
 * Declares four single-bit flag values that combine with bitwise OR.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    [Flags]
    enum DomainResolver
    {
        timerID = 1,
        currentVersion = 1 << 1,
        logHandle = 1 << 2,
        activeData = 1 << 3
    }
}
