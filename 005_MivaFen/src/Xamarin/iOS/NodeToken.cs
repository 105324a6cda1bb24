/*
 * The first member is minus one, so the seven members after it take values zero through six, and
 * default(NodeToken) is firstColor.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum NodeToken
    {
        previousMessage = -1,
        firstColor,
        generatorList,
        queryInstance,
        nextCategory,
        managerCollection,
        cancelHandle,
        addressID
    }
}
