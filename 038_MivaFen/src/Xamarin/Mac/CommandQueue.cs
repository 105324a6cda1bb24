/*
 * Flags enum of six single-bit options, where All (63) is every option bit set at once.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    [Flags]
    internal enum CommandQueue : int
    {
        None = 0,
        Option1 = 1,
        Option2 = 2,
        Option4 = 4,
        Option8 = 8,
        Option16 = 16,
        Option32 = 32,
        All = 63,
    }
}
