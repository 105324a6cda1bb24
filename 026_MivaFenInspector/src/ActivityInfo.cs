/*
 * Flag set of five single-bit members over a zero member; lineEnabled combines every bit, giving
 * 31.
 */
using System;

namespace MivaFen.Inspector
{
    [Flags]
    internal enum ActivityInfo
    {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
        valuesID = 4,
        windowList = 8,
        idCache = 16,
        lineEnabled = (logID | firstContainer | nodeInstance | valuesID | windowList | idCache),
    }
}
