/*
 * Declares an internal enum of twenty-four named members with implicit values counting up from
 * zero.
 */
namespace MivaFen.Mono
{
    internal enum ComponentToken
    {
        /// <summary>
        /// With no explicit values, categoryList is zero and handlerAvailable, the last member, is
        /// twenty-three, so reordering members shifts every later value.
        /// </summary>
        categoryList,
        parentValues,
        nodeCache,
        variableID,
        syncObjectEnabled,
        pathCache,
        childAddress,
        reasonInitialized,
        handlerMap,
        syncObjectToken,
        addressInstance,
        propStore,
        syncObjectDisposed,
        variableCollection,
        versionCount,
        parentData,
        namesPosition,
        managerSet,
        handlerInitialized,
        syncObjectHeader,
        firstUri,
        parentManager,
        categoryHeader,
        handlerAvailable
    }
}
