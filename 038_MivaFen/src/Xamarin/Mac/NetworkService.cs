/*
 * Flags enumeration of five single bits 1–16, plus currentNames covering bits 8–15 (0xFF00).
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    [Flags()]
    internal enum NetworkService
    {
        firstGenerator = 1,
        childData = 2,
        addressDisposed = 4,
        sessionList = 8,
        nextOptions = 16,

        currentNames = 0xFF00,
    }
}
