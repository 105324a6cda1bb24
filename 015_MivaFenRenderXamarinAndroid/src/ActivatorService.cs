/*
 * Declares an internal enum of 24 members with the implicit values 0 through 23 in declaration
 * order, so inserting or reordering a member renumbers every member after it.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum ActivatorService
    {
        handlerDisposed,
        logID,
        variable,
        nextGenerator,
        timerLength,
        keywordsList,
        firstHandler,
        currentLock,
        messageEnabled,
        propStoreHandle,
        propStoreDisposed,
        previousData,
        nameCount,
        windowCache,
        parentSyncObject,
        currentValues,
        uriCollection,
        urlInitialized,
        lockID,
        outputHandle,
        activeVersion,
        keywordsSet,
        lastColor,
        nextOptions
    }
}
