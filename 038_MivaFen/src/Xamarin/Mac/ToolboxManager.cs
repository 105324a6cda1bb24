/*
 * Sixteen members take the implicit values 0 through 15 in declaration order, so inserting or
 * reordering any member shifts every later value.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ToolboxManager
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

        /// <summary>
        /// currentCancel is 15, the highest value.
        /// </summary>
        currentCancel
    }
}
