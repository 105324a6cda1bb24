/*
 * Declares an internal enumeration of three members valued 0, 1 and 2 by declaration order.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal enum MenuItemList
    {
        wrapperPosition,
        managerHeader,
        nodeAvailable,
    }
}
