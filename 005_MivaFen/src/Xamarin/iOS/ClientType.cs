/*
 * Declares five internal enum members taking implicit values zero to four, in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ClientType
    {
        previousMessage,
        firstColor,
        generatorList,
        queryInstance,
        nextCategory
    }
}
