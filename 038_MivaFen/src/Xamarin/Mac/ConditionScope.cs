/*
 * Internal enumeration spanning values 0 to 9 in which four pairs of names share a value, such as
 * activeContainer and versionToken both being 0, so each pair compares equal.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ConditionScope
    {
        activeContainer = 0,
        versionToken = 0,
        activeWrapper = 1,
        keywordsLength = 1,
        colorHandle = 2,
        currentContainer = 3,
        childTimer = 4,
        firstLock = 5,
        namesAvailable = 6,
        nodeLength = 6,
        propStoreToken = 7,
        optionsPosition = 8,
        lastSession = 9,
        currentCancel = 9
    }
}
