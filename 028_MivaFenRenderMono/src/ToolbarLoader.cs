/*
 * Declares a twenty-four-member enum with implicit values, from 0 for activeUserData through 23.
 */
namespace MivaFen.Render.Mono
{
    internal enum ToolbarLoader
    {
        activeUserData,
        generatorHandle,
        filterList,
        optionsToken,
        uriMap,
        rootVersion,
        syncObjectCount,
        lineCollection,
        lastVariable,
        syncObjectSet,
        handlerInstance,
        nextQuery,
        handlerSet,
        pathID,
        nextFont,
        rootLog,
        dataInitialized,
        lastFont,
        versionInstance,
        lockInstance,
        lineLength,
        previousTimer,
        addressList,
        /// <summary>
        /// Holds value 23; inserting or reordering any earlier member shifts this and every
        /// following value.
        /// </summary>
        currentWrapper
    }
}
