/*
 * Declares twenty-four named values that are numbered from zero in the order they are written, so
 * nextValues is 23.
 */
namespace MivaFen.Win
{
    #region Values

    enum PaneProviderAddinService
    {
        /// <summary>
        /// Every number here depends on position, so inserting or reordering a member changes the
        /// number of each member after it.
        /// </summary>
        uriHeader,
        keywordsCollection,
        versionToken,
        dataHeader,
        currentCaption,
        namesInstance,
        currentName,
        parentOutput,
        variableEnabled,
        currentOutput,
        propStoreInitialized,
        activeManager,
        parentCaption,
        containerHandle,
        handlerPosition,
        activeCaption,
        timerCount,
        lastKeywords,
        pathInitialized,
        currentHandler,
        currentId,
        nextSession,
        syncObjectAvailable,
        nextValues,
    }

    #endregion
}
