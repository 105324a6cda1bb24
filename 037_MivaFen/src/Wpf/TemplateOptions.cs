/*
 * Values begin at 5 with gaps, so the default 0 names no member.
 */
namespace MivaFen.Wpf
{
    internal enum TemplateOptions
    {
        activeCancel = 5,
        optionsHandle = 7,

        handlerToken = 9,
        dataCount = 10,

        managerDisposed = 12,
    }
}
