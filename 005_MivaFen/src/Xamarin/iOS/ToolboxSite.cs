/*
 * Declares five enum members with implicit values zero through four, in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ToolboxSite
    {
        previousMessage,
        firstColor,
        generatorList,
        queryInstance,
        nextCategory
    }
}
