/*
 * Enum of eleven named members with the default values 0 through 10, in declaration order.
 */
namespace MivaFen.View.Wpf
{
    internal enum TeltanexContext
    {
        queryToken,
        dataInitialized,
        currentNames,
        nextTimer,
        activeValues,
        parentNames,
        queryCount,
        managerEnabled,
        filterLength,
        handlerMap,
        lastSession
    }
}
