/*
 * Enumeration of 24 members numbered consecutively from 0 to 23 with no duplicates, so a member
 * cast to int can index an array of length 24.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum DirectoryTree
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2,
        sessionList = 3,
        nextOptions = 4,
        currentNames = 5,
        childManager = 6,
        rootMessage = 7,
        nextVariable = 8,
        captionID = 9,
        lineToken = 10,
        parentOutput = 11,
        address = 12,
        rootSession = 13,
        categoryAvailable = 14,
        lineCount = 15,
        windowSet = 16,
        reasonSet = 17,
        rootOptions = 18,
        namesInitialized = 19,
        firstVersion = 20,
        filterToken = 21,
        rootHandler = 22,
        nextReason = 23
    }
}
