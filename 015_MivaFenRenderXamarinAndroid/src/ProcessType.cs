/*
 * Declares an internal enumeration whose members get implicit integer values counting up from zero
 * in declaration order.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal enum ProcessType
    {
        /// <summary>
        /// No member sets an explicit value, so inserting, removing or reordering entries renumbers
        /// every member after that point.
        /// </summary>
        currentWindow,
        managerLength,
        currentMessage,
        caption,
        colorSet,
        generatorCount,
        keywords,
        idCollection,
        versionCount,
        rootSyncObject,
        activeValues,
        categoryCollection,
        urlInstance,
        generatorMap,
        lastSyncObject,
        valuesCollection,
        logToken,
        optionsAvailable,
        timerAvailable,
        handlerList,
        sessionCache,
        cancelCollection,
        previousMessage,
        nodeCache,
    }
}
