/*
 * Holds a DriveStream array, two integers and two ProcessScope values behind read/write
 * properties. The parameterless constructor sets nothing, so each field starts at its type default
 * and the integers at 0 until callers assign them.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ResourceSettings
    {
        private DriveStream[] mediaFileCount;
        private int explicitFolder;
        private int valuesEnabled;
        private ProcessScope cancelEvent;
        private ProcessScope autoUpdater;

        /// <summary>
        /// DeleteAddin starts null here and must be assigned before its elements are used.
        /// </summary>
        public ResourceSettings() { }

        internal DriveStream[] DeleteAddin
        {
            get { return mediaFileCount; }
            set { mediaFileCount = value; }
        }

        internal int BuildPage
        {
            get { return explicitFolder; }
            set { explicitFolder = value; }
        }

        internal int SplitBookmark
        {
            get { return valuesEnabled; }
            set { valuesEnabled = value; }
        }

        internal ProcessScope ReplaceFile
        {
            get { return cancelEvent; }
            set { cancelEvent = value; }
        }

        internal ProcessScope BatchBuildTreeNode
        {
            get { return autoUpdater; }
            set { autoUpdater = value; }
        }
    }
}
