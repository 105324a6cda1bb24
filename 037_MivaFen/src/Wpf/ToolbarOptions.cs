/*
 * Three sequential values, 0 to 2, with activeCancel as the default.
 */
namespace MivaFen.Wpf
{
    internal enum ToolbarOptions
    {
        activeCancel = 0,
        optionsHandle = 1,

        handlerToken = 2,
    }
}
