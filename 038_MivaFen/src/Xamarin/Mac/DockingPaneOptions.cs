/*
 * Flags enumeration of four single-bit values, 1 through 8, combinable with |.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    [Flags()]
    internal enum DockingPaneOptions
    {
        firstGenerator = 1,
        childData = 2,
        addressDisposed = 4,
        sessionList = 8,
    }
}
