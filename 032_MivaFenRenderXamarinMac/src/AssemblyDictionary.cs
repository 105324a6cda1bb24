/*
 * Declares two enumerations and a delegate type. Neither enum sets explicit values, so members
 * number from zero in declaration order, and ConnectionToken reuses the first three BitmapResolver
 * names with the same numbers 0 to 2.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    enum BitmapResolver
    {
        firstFilter,
        activeUrl,
        variableSet,
        valuesInitialized,
        propStoreList,
        namesPosition,
        rootReason,
        pathCollection,
        firstSession,
        userDataInitialized,
        previousManager,
        firstVariable,
        previousFilter,
        parentManager,
        sessionCache,
        currentCancel,
        urlList,
        previousName,
        previousHandler,
        rootData,
        nodeSet,
        captionID,
        valuesHandle,
        fontMap
    }

    enum ConnectionToken
    {
        firstFilter,
        activeUrl,
        variableSet
    }

    /// <summary>
    /// Callback that takes a PdfRenderingGraphicsState and returns nothing.
    /// </summary>
    delegate void AssemblyDictionary(PdfRenderingGraphicsState gs);
}
