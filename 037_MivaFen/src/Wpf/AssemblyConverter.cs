/*
 * Values run 0 to 6, then jump to 16 to 21, leaving 7 to 15 unnamed.
 */
namespace MivaFen.Wpf
{
    internal enum AssemblyConverter
    {
        activeCancel = 0,
        optionsHandle = 1,

        handlerToken = 2,
        dataCount = 3,

        managerDisposed = 4,
        currentGenerator = 5,

        rootKeywords = 6,
        uriInstance = 16,

        lineLength = 17,
        parentFilter = 18,

        propStoreHandle = 19,
        childUserData = 20,

        childId = 21,
    }
}
