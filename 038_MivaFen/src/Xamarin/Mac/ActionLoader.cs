/*
 * Flags enum with a single bit, addressInstance equal to 1, meant for bitwise combination.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    [Flags]
    internal enum ActionLoader
    {
        addressInstance = 1,
    }
}
