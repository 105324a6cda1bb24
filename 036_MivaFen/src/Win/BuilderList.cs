/*
 * Holds two strings, a string array and a DirectoryLayout, each exposed through a read-write
 * property with no checks. The constructor sets the first three, and ExtractOutline stays null
 * until it is assigned. Values are stored as given, so a null string or array is kept as null.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class BuilderList
    {
        string activeMessage;
        string nextReason;
        string[] activeLock;
        DirectoryLayout caption;

        internal BuilderList(string activeMessage, string nextReason, string[] activeLock)
        {
            this.activeMessage = activeMessage;
            this.nextReason = nextReason;
            this.activeLock = activeLock;
        }

        #region internal methods

        internal string GeneratePane
        {
            get { return activeMessage; }
            set { activeMessage = value; }
        }

        internal string RemoveFunction
        {
            get { return nextReason; }
            set { nextReason = value; }
        }

        internal string[] FindFunction
        {
            get { return activeLock; }
            set { activeLock = value; }
        }

        internal DirectoryLayout ExtractOutline
        {
            get { return caption; }
            set { caption = value; }
        }

        #endregion
    }
}
