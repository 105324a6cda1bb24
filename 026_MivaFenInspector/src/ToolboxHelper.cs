/*
 * Hands a file or stream to an EditorTree and exposes one of the tree's entries at a time through
 * the DeviceSerializer store. LoadDialog records the entry count and selects the requested entry
 * through QuoteFile. The QuoteFile setter clamps the index, checks the entry's size and swaps in
 * that entry's settings. The size properties read and write the current settings store and reject
 * values that are not positive. IncreaseResource lets DeviceSerializer.NavigateFunction test a
 * stream and leave its position unchanged.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    public class ToolboxHelper : DeviceSerializer
    {
        private EditorTree logID;
        private int firstContainer;
        private int nodeInstance;
        public ToolboxHelper(string logID) :
            this(logID, 0)
        { }
        public ToolboxHelper(string logID, int firstContainer)
        {
            // The file is opened read-only with read sharing and closed once LoadDialog returns.
            using (FileStream stream = new FileStream(
                logID,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read))
            {
                LoadDialog(stream, firstContainer);
            }
        }
        public ToolboxHelper(Stream logID) :
            this(logID, 0)
        { }
        public ToolboxHelper(Stream logID, int firstContainer)
        {
            LoadDialog(logID, firstContainer);
        }
        internal void LoadDialog(Stream logID, int firstContainer)
        {
            this.logID = new EditorTree();
            this.logID.DisableAction(logID);
            this.firstContainer = this.logID.CopyDeployment.Count;
            // -1 is not a valid index, so for any non-negative request the QuoteFile assignment
            // below sees a change and loads an entry, including index 0.
            this.nodeInstance = -1;
            this.QuoteFile = firstContainer;
        }
        /// <summary>
        /// This is the number of entries in the loaded EditorTree, fixed when LoadDialog runs.
        /// </summary>
        public int ReduceReference { get { return firstContainer; } }
        public int QuoteFile
        {
            get { return nodeInstance; }
            set
            {
                // Setting the current index again does nothing. Otherwise the index is clamped to
                // the upper bound first and then the lower one: with 3 entries, 5 becomes 2 and -4
                // becomes 0.
                if (value != this.nodeInstance)
                {
                    this.nodeInstance = value;

                    if (this.nodeInstance > (this.logID.CopyDeployment.Count - 1))
                    {
                        this.nodeInstance = this.logID.CopyDeployment.Count - 1;
                    }

                    if (this.nodeInstance < 0)
                    {
                        this.nodeInstance = 0;
                    }

                    TemplateAttribute window = this.logID.CopyDeployment[this.nodeInstance];

                    int width = window.UnregisterComponent;
                    int height = window.DisconnectConnection;

                    // An entry with a zero or negative size is rejected with ResourceSet; by then
                    // nodeInstance has already been updated.
                    if (width <= 0 || height <= 0)
                    {
                        throw new ResourceSet(Strings.ProjectWindow);
                    }

                    EnableToolbar = window.PrintActivity(true);

                    // This writes the protected field directly, so the EditMenuItem setter is
                    // bypassed and the optionsMap entry is left as loaded.
                    idCache = PaneHelper.UncheckControl(EnableToolbar[TextFileConverter.optionsMap]);
                }
            }
        }
        public override int ToggleNetwork
        {
            get { return EnableToolbar.ViewProcess(Strings.LoadImg, 0); }
            set
            {
                // Unlike the base class, which ignores the assignment, this setter stores the
                // value after rejecting zero and negative values.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("MetricsRect", "MetricsRect must be greater than zero.");
                }

                EnableToolbar[TextFileConverter.messageList] =
                    new StoreStack(value);
            }
        }
        public override int PrintActivity
        {
            get { return EnableToolbar.ViewProcess(Strings.PrintActivity, 0); }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("MetricsRect", "MetricsRect must be greater than zero.");
                }

                EnableToolbar[TextFileConverter.colorLength] =
                    new StoreStack(value);
            }
        }
        internal static bool IncreaseResource(Stream logID)
        {
            // The position is restored after the check so NavigateFunction can hand the same
            // stream to the next probe or to a constructor. The stream must support seeking,
            // because reading and setting Position otherwise throws NotSupportedException.
            long valuesID = logID.Position;

            bool windowList = EditorTree.RegisterResource(logID);

            logID.Position = valuesID;

            return windowList;
        }
    }
}
