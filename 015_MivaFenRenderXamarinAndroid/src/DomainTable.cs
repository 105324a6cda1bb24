/*
 * Defines five named constants numbered consecutively from zero to four.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum DomainTable
    {
        userDataList = 0,
        currentNode = 1,
        addressCache = 2,
        captionEnabled = 3,
        previousWrapper = 4
    }
}
