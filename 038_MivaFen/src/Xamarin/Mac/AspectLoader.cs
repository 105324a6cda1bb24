/*
 * Sixteen members numbered 0 through 15 with no gaps or shared values, so each value maps back to
 * one name and a zeroed field reads as previousFilter.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum AspectLoader
    {
        previousFilter = 0,
        firstValues = 1,
        lockHandle = 2,
        nextPath = 3,
        childManager = 4,
        variableDisposed = 5,
        urlPosition = 6,
        parentPropStore = 7,
        valuesAvailable = 8,
        lineCache = 9,
        syncObjectPosition = 10,
        lockInitialized = 11,
        childVersion = 12,
        currentValues = 13,
        previousNames = 14,
        firstPropStore = 15
    }
}
