/*
 * Defines an internal flags enumeration of seven values numbered consecutively from zero to six.
 */
using System;
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
    [Flags]
    internal enum VectorDictionary
    {
        sessionCount = 0,
        activePath = 1,
        filterInitialized = 2,
        parentQuery = 3,
        optionsCollection = 4,
        parentFilter = 5,
        logToken = 6,
    }
}
