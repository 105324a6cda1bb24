/*
 * Declares five internal enum members with implicit values zero to four, in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ContextResolver
    {
        previousMessage,
        firstColor,
        generatorList,
        queryInstance,
        nextCategory
    }
}
