/*
 * Names come in pairs that share the values 0, 1, 6 and 9, so the two names of a pair can't be
 * told apart at run time, and a switch can list only one of each.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum AddinEditor
    {
        previousFilter = 0,

        firstValues = 0,

        lockHandle = 1,
        nextPath = 1,

        childManager = 2,

        variableDisposed = 3,

        urlPosition = 4,

        parentPropStore = 5,

        valuesAvailable = 6,
        lineCache = 6,

        syncObjectPosition = 7,

        lockInitialized = 8,

        childVersion = 9,
        currentValues = 9
    }
}
