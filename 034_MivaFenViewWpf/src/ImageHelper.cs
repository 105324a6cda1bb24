/*
 * Declares two internal enums whose members have explicit values counting up from zero;
 * ProcessEventArgs repeats the first three names and values of ImageHelper, so casting between
 * them keeps those members aligned.
 */
namespace MivaFen.View.Wpf
{
    internal enum ImageHelper
    {
        activeCancel = 0,
        optionsHandle = 1,
        handlerToken = 2,
        dataCount = 3,
        managerDisposed = 4,
        currentGenerator = 5,
        rootKeywords = 6,
        uriInstance = 7,
        lineLength = 8,
        parentFilter = 9,
        propStoreHandle = 10,
        childUserData = 11,
        childId = 12,
        colorMap = 13,
    }

    internal enum ProcessEventArgs
    {
        activeCancel = 0,
        optionsHandle = 1,
        handlerToken = 2,
    }
}
