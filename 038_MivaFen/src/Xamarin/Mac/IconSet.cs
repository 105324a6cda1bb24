/*
 * Flags enumeration whose single bits run 1 to 64; currentNames (12), childManager (13) and
 * rootMessage (3) are combinations of lower bits.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    [Flags()]
    internal enum IconSet
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2,
        sessionList = 4,
        nextOptions = 8,
        currentNames = 12,
        childManager = 13,

        rootMessage = 3,
        nextVariable = 16,
        captionID = 32,
        lineToken = 64
    }
}
