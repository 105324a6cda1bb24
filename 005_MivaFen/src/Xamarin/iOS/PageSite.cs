/*
 * Declares six enum members with implicit values zero through five, in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum PageSite
    {
        previousMessage,
        firstColor,
        generatorList,
        queryInstance,
        nextCategory,
        managerCollection
    }
}
