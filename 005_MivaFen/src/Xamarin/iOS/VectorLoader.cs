/*
 * Defines an internal enumeration of five values numbered consecutively from zero to four.
 */
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
    internal enum VectorLoader
    {
        sessionCount = 0,
        activePath = 1,
        filterInitialized = 2,
        parentQuery = 3,
        optionsCollection = 4,
    }
}
