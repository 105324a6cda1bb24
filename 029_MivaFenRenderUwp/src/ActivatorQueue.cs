/*
 * Declares 24 named constants with implicit int values in declaration order, so keywordsSet is 0,
 * sessionLength is 4 and timerID is 23; reordering or inserting members shifts every value after
 * that point.
 */
namespace MivaFen.Render.Uwp
{
    internal enum ActivatorQueue
    {
        keywordsSet, handlerInstance,
        wrapperCollection, pathInitialized,
        sessionLength, messageList, 
        nextAddress, rootCancel,
        handlerSet, managerHandle, 
        previousReason, addressCount, 
        currentLog, generatorList,
        keywordsInstance, managerInitialized,
        versionCollection, urlPosition, 
        valuesInstance, lastKeywords, 
        wrapperMap, reasonLength, 
        messageCollection, timerID,
    }
}
