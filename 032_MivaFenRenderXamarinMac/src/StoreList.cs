/*
 * Twenty-four named integer values numbered 0 to 23 in order; the first three share names and
 * numbers with `PageScope`.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum StoreList
	{ 
        versionMap = 0,
        uriLength = 1,
        rootVersion = 2,
        dataList = 3,
        captionInstance = 4,
        lastFilter = 5,
        variable = 6,
        namesID = 7,
        captionHandle = 8,
        nodeDisposed = 9,
        parentTimer = 10,
        activeLog = 11,
        idID = 12,
        currentLog = 13,
        firstCancel = 14,
        nameHeader = 15,
        wrapper = 16,
        namesList = 17,
        userDataID = 18,
        nextCancel = 19,
        queryMap = 20,
        captionCache = 21,
        messageCount = 22,
        idInstance = 23
    }
}
