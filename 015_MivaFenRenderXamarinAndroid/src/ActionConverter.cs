/*
 * Internal enum of twenty-four members whose values are implicit, 0 through 23 in declaration
 * order, so inserting or reordering members renumbers every later one.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum ActionConverter
    {
        nextName,
        firstOutput,
        optionsHandle,
        userDataDisposed,
        childOptions,
        lockCache,
        captionSet,
        lockCount,
        messageDisposed,
        pathInstance,
        urlInitialized,
        variableList,
        nodeCollection,
        wrapperSet,
        messageList,
        windowHandle,
        nextQuery,
        parentUrl,
        childCategory,
        dataCount,
        propStoreToken,
        activeOutput,
        activeHandler,
        currentGenerator,
    }
}
