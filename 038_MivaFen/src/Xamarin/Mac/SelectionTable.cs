/*
 * Bit flags with one bit per member, so every combination is distinct; all four together give 15.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    [Flags]
    internal enum SelectionTable
    {
        firstFilter = 1,

        activeUrl = 2,

        variableSet = 4,

        valuesInitialized = 8
    }
}
