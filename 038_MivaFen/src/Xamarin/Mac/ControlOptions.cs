/*
 * Enumeration whose members count up from 0 to 6; pathCollection then jumps to 8, leaving 7
 * without a name.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ControlOptions
    {
        firstFilter,

        activeUrl,

        variableSet,

        valuesInitialized,

        propStoreList,

        namesPosition,

        rootReason,

        pathCollection = 8
    }
}
