/*
 * Declares twenty-one enum members with implicit values zero through twenty. Declaration order
 * fixes every value, so inserting or reordering members renumbers all later ones, which matters
 * wherever values are stored or compared as integers.
 */
using CoreGraphics;

namespace MivaFen.Xamarin.iOS
{
    internal enum TemplateContext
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
        syncObjectDisposed,
        colorHandle,
        nextSyncObject,
        outputLength,
        logPosition,
        firstPropStore,
        keywordsID,
        syncObject,
        parentWindow,
        urlInitialized,
        keywordsHeader
    }
}
