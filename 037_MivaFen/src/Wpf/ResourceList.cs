/*
 * Declares flags where some members combine others: fontPosition 3 = 1|2, variableID 12 = 4|8, and
 * addressToken 13 = 12|1.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum ResourceList
    {
        uriInitialized = 0,
        generatorDisposed = 1,
        childVersion = 2,
        previousCaption = 4,
        activeSession = 8,
        variableID = 12,
        addressToken = 13,
        fontPosition = 3,
        categoryHandle = 16,
        sessionInitialized = 32,
        currentNames = 64,
    }
}
