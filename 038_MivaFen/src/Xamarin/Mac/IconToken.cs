/*
 * Flags enum with five single-bit members in the low byte, while variableDisposed covers all of
 * bits 8 through 15.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    [Flags]
    internal enum IconToken
    {
        previousFilter = 1,
        firstValues = 2,
        lockHandle = 4,
        nextPath = 8,
        childManager = 16,
        variableDisposed = 0xFF00
    }
}
