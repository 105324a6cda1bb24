/*
 * Values run 0 to 6 consecutively under [Flags], so 3, 5 and 6 equal ORs of lower members, e.g.
 * sessionList = childData | addressDisposed.
 */
using System;
using ObjCRuntime;

namespace MivaFen.Xamarin.Mac
{
    [Flags()]
    internal enum WindowService
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2,
        sessionList = 3,
        nextOptions = 4,
        currentNames = 5,
        childManager = 6,
    }
}
