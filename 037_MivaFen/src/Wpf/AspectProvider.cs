/*
 * Four sequential values, 0 to 3, with activeCancel as the default.
 */
namespace MivaFen.Wpf
{
    internal enum AspectProvider
    {
        activeCancel = 0,
        optionsHandle = 1,

        handlerToken = 2,
        dataCount = 3,
    }
}
