/*
 * Six sequential values, 0 to 5, with activeCancel as the default.
 */
namespace MivaFen.Wpf
{
    internal enum ConfigStack
    {
        activeCancel = 0,
        optionsHandle = 1,

        handlerToken = 2,
        dataCount = 3,

        managerDisposed = 4,
        currentGenerator = 5,
    }
}
