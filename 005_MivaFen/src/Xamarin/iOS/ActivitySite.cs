/*
 * Holds one StubHelper reference and three strings. The constructor sets all four in a fixed
 * order, and each property can read or replace its value later. No checks are made, so null
 * arguments are stored as passed.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ActivitySite
    {
        private StubHelper countNodes;
        private string selectDrive;
        private string newEmulator;
        private string countBoldNodes;

        /// <summary>
        /// Arguments map in order: mediaProvider to EditAspect, nameLocation to DeleteAddin,
        /// consoleLog to BuildPage, queueTaskFlow to SplitBookmark.
        /// </summary>
        internal ActivitySite(StubHelper mediaProvider, string nameLocation, string consoleLog, string queueTaskFlow)
        {
            this.countNodes = mediaProvider;
            this.selectDrive = nameLocation;
            this.newEmulator = consoleLog;
            this.countBoldNodes = queueTaskFlow;
        }

        internal StubHelper EditAspect
        {
            get { return countNodes; }
            set { countNodes = value; }
        }

        internal string DeleteAddin
        {
            get { return selectDrive; }
            set { selectDrive = value; }
        }

        internal string BuildPage
        {
            get { return newEmulator; }
            set { newEmulator = value; }
        }

        internal string SplitBookmark
        {
            get { return countBoldNodes; }
            set { countBoldNodes = value; }
        }
    }
}
