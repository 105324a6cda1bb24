/*
 * Internal enum with five members, numbered 0 through 4 in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ConditionStream
    {
        wrapperPosition = 0,
        managerHeader,
        nodeAvailable,
        lineList,
        rootManager
    }
}
