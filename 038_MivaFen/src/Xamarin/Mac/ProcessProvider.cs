/*
 * Three members, numbered 0, 1 and 2 in declaration order.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ProcessProvider
    {
        previousFilter = 0,
        firstValues = 1,
        lockHandle = 2
    }
}
