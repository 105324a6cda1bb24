/*
 * Declares five internal enum members that take implicit values zero through four in declaration
 * order.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ActivityAttribute
    {
        previousMessage,
        firstColor,
        generatorList,
        queryInstance,
        nextCategory
    }
}
