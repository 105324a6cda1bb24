/*
 * Declares an internal enumeration of twenty-four named values, implicitly numbered zero through
 * twenty-three.
 */
namespace MivaFen.Render.Uwp
{
    internal enum BuilderManager
    {
        /// <summary>
        /// The first five names, in this order, match AssemblyList, so each has the same number
        /// there; for example, queryHeader is 4 in both.
        /// </summary>
        currentCaption,
        filterCount,
        filterInitialized,
        keywordsInstance,
        queryHeader,
        containerCount,
        childSession,
        timerID,
        previousVariable,
        previousLine,
        userDataToken,
        dataInitialized,
        lastWindow,
        wrapperDisposed,
        containerEnabled,
        rootManager,
        messagePosition,
        syncObjectHeader,
        valuesCollection,
        cancelCache,
        fontInitialized,
        generatorHeader,
        lineDisposed,
        generatorEnabled
    }
}
