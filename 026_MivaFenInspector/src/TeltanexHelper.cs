/*
 * Defines a screen annotation pane that seeds its ShowMenu with fixed entries, a two-number array,
 * a counter and a nested FormSet. It exposes two optional attachments kept in step with ShowMenu:
 * a ToolboxScope under nextReason and an AssistantProvider's FormSet under lastSyncObject.
 * Changing the ToolboxScope also refreshes the editor at index 2 through UpdateEmulator.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents screen window in Viewer Interface.
    /// </summary>
    public class TeltanexHelper : Pane
    {
        ToolboxScope managerPosition;
        AssistantProvider firstLog;

        public TeltanexHelper(string logID)
            : base(logID)
        {
            AddEditor(logID);

            DisableEditor = DialogTree.ScreenAnnotation;
            ShowMenu[TextFileConverter.previousFilter] = TextFileConverter.urlCount;
            ShowMenu[TextFileConverter.activeHandler] = new IconInvoker(logID);
            ShowMenu[TextFileConverter.messageCollection] = TextFileConverter.activeGenerator;
            ShowMenu[TextFileConverter.timerHeader] = TextFileConverter.parentVariable;
            // A two-number array of zeros.
            ShowMenu[TextFileConverter.parentNames] = new WindowInfo(new double[] { 0, 0 });
            ShowMenu[TextFileConverter.reason] = new StoreStack(0);
            // Nested set built with index initializers; the addressCount key maps to itself.
            ShowMenu[TextFileConverter.previousWrapper] = new FormSet()
            {
                [TextFileConverter.addressCount] = TextFileConverter.addressCount,
                [TextFileConverter.keywordsHandle] = new StoreStack(0),
            };


            // Computed after all entries are seeded and before ToggleProcess runs.
            NavigateFunction = PageToken.ClearFile(ShowMenu);

            ToggleProcess();
        }

        /// <summary>
        /// Gets or sets an actual embedded file.
        /// </summary>
        public ToolboxScope ExtractImage
        {
            get { return managerPosition; }
            set
            {
                managerPosition = value;

                if (managerPosition == null)
                {
                    // Clearing stores null under nextReason rather than leaving the old value.
                    ShowMenu[TextFileConverter.nextReason] = null;
                }
                else
                {
                    ShowMenu[TextFileConverter.nextReason] = managerPosition.DisableAction;
                }
                // Runs after the field and ShowMenu are updated, so UpdateEmulator sees the new
                // scope.
                UpdateEmulator();
            }
        }

        public AssistantProvider ReduceImage
        {
            get { return firstLog; }
            set
            {
                firstLog = value;

                if (firstLog == null)
                {
                    this.ShowMenu[TextFileConverter.lastSyncObject] = null;
                }
                else
                {
                    // Stores the FormSet returned by CloneDialog. Unlike ExtractImage, this setter
                    // does not call UpdateEmulator.
                    this.ShowMenu[TextFileConverter.lastSyncObject] = firstLog.CloneDialog;
                }
            }
        }

        protected internal override void UpdateEmulator()
        {
            // Requires ShowEditor to hold at least three entries, with the one at index 2 being a
            // TreeNodeContext. A null scope clears its ClearTreeNode, and otherwise
            // ReduceImage(true) is called on it.
            TreeNodeContext connectionPath = this.ShowEditor[2] as TreeNodeContext;

            if (managerPosition == null)
            {
                connectionPath.ClearTreeNode = null;
            }
            else
            {
                connectionPath.ReduceImage(true);
            }
        }
    }
}
