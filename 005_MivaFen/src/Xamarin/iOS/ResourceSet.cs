/*
 * Declares eleven enum members with implicit values zero through ten; inserting a member in the
 * middle renumbers every later one.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ResourceSet
    {
        previousMessage,
        firstColor,
        generatorList,
        queryInstance,
        nextCategory,
        managerCollection,
        cancelHandle,
        addressID,
        reasonList,
        urlAvailable,
        syncObjectDisposed
    }
}
