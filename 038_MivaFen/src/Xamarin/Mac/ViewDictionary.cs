/*
 * Flags enum of six single-bit members, an empty zero member, and parentPropStore, which combines
 * all of them.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    [Flags]
    internal enum ViewDictionary
    {
        previousFilter = 0,
        firstValues = 1,
        lockHandle = 2,
        nextPath = 4,
        childManager = 8,
        variableDisposed = 16,
        urlPosition = 32,
        /// <summary>
        /// Evaluates to 32|16|8|4|2|1 = 63; OR-ing in previousFilter adds no bits.
        /// </summary>
        parentPropStore = urlPosition | variableDisposed | childManager | nextPath | lockHandle | firstValues | previousFilter
    }
}
