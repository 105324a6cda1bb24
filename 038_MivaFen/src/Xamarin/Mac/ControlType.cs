/*
 * Values run 0 to 6, then activeUrl jumps to 16, so the following members take 17 through 21 and 7
 * to 15 go unused.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ControlType
    {
        addressInstance,
        queryHeader,
        currentCategory,
        urlHandle,
        lockHeader,
        parentManager,
        logHandle,
        activeUrl = 16,
        namesCount,
        nextWindow,
        variableCount,
        timerSet,
        queryList
    }
}
