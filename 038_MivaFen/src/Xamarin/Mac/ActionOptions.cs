/*
 * Only previousFilter has an explicit value, so the others take 1 through 4 in order.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ActionOptions
    {
        previousFilter = 0,
        firstValues,
        lockHandle,
        nextPath,
        childManager
    }
}
