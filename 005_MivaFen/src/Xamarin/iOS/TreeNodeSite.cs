/*
 * Flags enum of single bits 1 to 64, with zero meaning none, plus combinations: 3 is 1|2, 12 is
 * 4|8 and 13 is 1|4|8.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    [Flags]
    internal enum TreeNodeSite
    {
        previousMessage = 0,
        firstColor = 1,
        generatorList = 2,
        queryInstance = 4,
        nextCategory = 8,
        managerCollection = 12,
        cancelHandle = 13,
        addressID = 3,
        reasonList = 16,
        urlAvailable = 32,
        syncObjectDisposed = 64
    }
}
