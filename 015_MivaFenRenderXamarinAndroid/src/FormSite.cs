/*
 * Declares an internal enumeration of twenty-four members, each given an explicit value, numbered
 * consecutively from 0 to 23.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// The first four names and values are the same as in FormTree, and the first three are the
    /// same as in ProcessDictionary.
    /// </summary>
    internal enum FormSite
    {
        activeContainer = 0,
        categoryInitialized = 1,
        activeWindow = 2,
        lastVariable = 3,
        timerDisposed = 4,
        firstCancel = 5,
        propStoreID = 6,
        versionHandle = 7,
        parentKeywords = 8,
        reasonDisposed = 9,
        nextManager = 10,
        childGenerator = 11,
        filterInstance = 12,
        parentNames = 13,
        valuesHandle = 14,
        variable = 15,
        nameDisposed = 16,
        urlInitialized = 17,
        dataCache = 18,
        handlerPosition = 19,
        currentReason = 20,
        previousVersion = 21,
        messageAvailable = 22,
        colorMap = 23
    }
}
