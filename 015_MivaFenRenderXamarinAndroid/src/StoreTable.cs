/*
 * Defines an internal enum of 24 members that take the default values 0 to 23 in declaration
 * order, so inserting or reordering a member shifts every later value.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal enum StoreTable
    {
        lastManager,
        fontAvailable,
        captionMap,
        rootCaption,
        generatorLength,
        captionEnabled,
        previousData,
        currentLine,
        nextData,
        propStoreMap,
        activeLog,
        handlerPosition,
        previousKeywords,
        containerPosition,
        captionAvailable,
        lineHandle,
        firstVersion,
        valuesHandle,
        childReason,
        variableID,
        optionsLength,
        uriHeader,
        keywordsPosition,
        valuesCache,
    }
}
