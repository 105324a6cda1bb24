using AppKit;
using Foundation;
using ObjCRuntime;

namespace MivaFen.Xamarin.Mac
{
    internal partial class ControlCollection
    {
        private static byte[] activeContainer;
        private static byte[] versionToken;
        private static byte[] activeWrapper;
        private static byte[] keywordsLength;
        private static byte[] colorHandle;
        private static byte[] currentContainer;
        private static byte[] childTimer;
        private static byte[] firstLock;
        private static byte[] namesAvailable;
        private static byte[] nodeLength;
        private static byte[] propStoreToken;
        private static byte[] optionsPosition;
        private static byte[] lastSession;
        private static byte[] currentCancel;
        private static byte[] timerInstance;
        private static byte[] lockHandle;


        internal static byte CleanFile(int activeContainer)
        {
            if (activeContainer <= 6655)
            {
                return ControlCollection.activeContainer[activeContainer];
            }
            if (activeContainer <= 13311)
            {
                return ControlCollection.versionToken[activeContainer - 6656];
            }
            if (activeContainer <= 19903)
            {
                return 2;
            }
            if (activeContainer <= 19967)
            {
                return ControlCollection.activeWrapper[activeContainer - 19904];
            }
            if (activeContainer <= 40959)
            {
                return 2;
            }
            if (activeContainer <= 49151)
            {
                return ControlCollection.keywordsLength[activeContainer - 40960];
            }
            if (activeContainer <= 57343)
            {
                return ControlCollection.colorHandle[activeContainer - 49152];
            }
            if (activeContainer <= 65535)
            {
                return ControlCollection.currentContainer[activeContainer - 57344];
            }
            if (activeContainer <= 73727)
            {
                return ControlCollection.childTimer[activeContainer - 65536];
            }
            if (activeContainer <= 81919)
            {
                return ControlCollection.firstLock[activeContainer - 73728];
            }
            if (activeContainer <= 90111)
            {
                return ControlCollection.namesAvailable[activeContainer - 81920];
            }
            if (activeContainer <= 98303)
            {
                return ControlCollection.nodeLength[activeContainer - 90112];
            }
            if (activeContainer <= 106495)
            {
                return ControlCollection.propStoreToken[activeContainer - 98304];
            }
            if (activeContainer <= 114687)
            {
                return ControlCollection.optionsPosition[activeContainer - 106496];
            }
            if (activeContainer <= 122879)
            {
                return ControlCollection.lastSession[activeContainer - 114688];
            }
            if (activeContainer <= 131071)
            {
                return ControlCollection.currentCancel[activeContainer - 122880];
            }
            if (activeContainer <= 173791)
            {
                return 2;
            }
            if (activeContainer <= 177977)
            {
                return 2;
            }
            if (activeContainer <= 178205)
            {
                return 2;
            }
            if (activeContainer <= 183969)
            {
                return 2;
            }
            if (activeContainer <= 191456)
            {
                return 2;
            }
            if (activeContainer <= 192093)
            {
                return 2;
            }
            if (activeContainer >= 194560 && activeContainer <= 196607)
            {
                return ControlCollection.timerInstance[activeContainer - 194560];
            }
            if (activeContainer <= 201546)
            {
                return 2;
            }
            if (activeContainer <= 205743)
            {
                return 2;
            }
            if (activeContainer >= 917504 && activeContainer <= 918015)
            {
                return ControlCollection.lockHandle[activeContainer - 917504];
            }
            return 0;
        }
    }
}
