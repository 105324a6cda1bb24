/*
 * Declares an internal enumeration of five members valued 0 through 4 by declaration order.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal enum ResourceList
    {
        wrapperPosition,
        managerHeader,
        nodeAvailable,
        lineList,
        rootManager,
    }
}
