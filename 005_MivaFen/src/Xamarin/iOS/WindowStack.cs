/*
 * Bit flags, one bit per member from 0x01 to 0x20, with uriCollection as the empty set.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    [Flags]
    enum WindowStack
    {
        uriCollection = 0,
        containerCache = 0x01,
        filterInitialized = 0x02,
        nextVersion = 0x04,
        addressMap = 0x08,
        filterID = 0x10,
        childSession = 0x20,
        /// <summary>
        /// ORing all six bits gives 0x3F, so variableLength contains every other flag.
        /// </summary>
        variableLength = uriCollection | containerCache | filterInitialized | nextVersion | addressMap | filterID | childSession
    }
}
