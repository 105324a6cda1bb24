/*
 * Named integer constants with values from 0 to 9. Several names also appear in FileSettings,
 * where the values differ from lineLength onward.
 */
namespace MivaFen.Wpf
{
    internal class DockingPaneOptions
    {
        internal const int activeCancel = 0;
        internal const int optionsHandle = 1;
        internal const int handlerToken = 2;
        internal const int dataCount = 3;
        internal const int managerDisposed = 4;
        internal const int currentGenerator = 5;
        internal const int rootKeywords = 6;
        internal const int uriInstance = 7;
        internal const int lineLength = 7;
        internal const int parentFilter = 8;
        internal const int propStoreHandle = 9;

    }
}
