/*
 * Fifteen named integer constants numbered consecutively from 0 to 14 in declaration order. The
 * names shared with DockingPaneOptions have the same values only up to uriInstance, so read each
 * value from the class it belongs to.
 */
namespace MivaFen.Wpf
{
    internal class FileSettings
    {
        internal const int activeCancel = 0;
        internal const int optionsHandle = 1;
        internal const int handlerToken = 2;
        internal const int dataCount = 3;
        internal const int managerDisposed = 4;
        internal const int currentGenerator = 5;
        internal const int rootKeywords = 6;
        internal const int uriInstance = 7;
        internal const int lineLength = 8;
        internal const int parentFilter = 9;
        internal const int propStoreHandle = 10;
        internal const int childUserData = 11;
        internal const int childId = 12;
        internal const int colorMap = 13;
        internal const int rootPath = 14;

    }
}
