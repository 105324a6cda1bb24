/*
 * Gives a PaneEventArgs its default entries in BatchBuildQueue and two overrides that hand a box
 * to the target's FindPartition. The public constructor seeds the keyed entries and the
 * ChangeNetwork, ResolveDialog, NavigateActivity and PublishNode members, while the internal
 * constructor passes an existing AddinHelper to the base. UnregisterWindow and SaveStub both
 * choose PublishReference or ReplaceTextFile according to UncheckAction. SaveStub also insets the
 * box by its width and reports that width.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The <see cref="MemoryTable"/> class represents a document printer status.
    /// </summary>
    public class MemoryTable : PaneEventArgs
    {

        #region Public Constructors

        /// <summary>
        /// The base constructor for the <see cref="MemoryTable"/> class.
        /// </summary>
        public MemoryTable() : base()
        {
            // Each key receives a default SelectionLoader value, with activePropStore starting as
            // a pair of int.MaxValue and uriCache as a zero Component.
            BatchBuildQueue[SelectionLoader.categoryHandle] = SelectionLoader.firstVersion;
            BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.parentCategory;
            BatchBuildQueue[SelectionLoader.childWrapper] = SelectionLoader.parentKeywords;
            BatchBuildQueue[SelectionLoader.rootLine] = SelectionLoader.handlerLength;
            BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(new double[] { int.MaxValue, int.MaxValue });
            BatchBuildQueue[SelectionLoader.uriCache] = new Component(0);

            // Builds the nested path from lastWindow through parentSyncObject to activeCaption,
            // using the same lastWindow and parentSyncObject keys that
            // CommandOptions.PublishProcess looks up.
            AddinHelper error = new AddinHelper();
            error[SelectionLoader.activeCaption] = WindowTree.PublishNode;

            AddinHelper warningHandling = new AddinHelper();
            warningHandling[SelectionLoader.parentSyncObject] = error;

            BatchBuildQueue[SelectionLoader.lastWindow] = warningHandling;
            this.ChangeNetwork = new TeltanexConverter(ConfigDesigner.logHeader, 0.0);
            // The three bytes come from SaveLine; SaveStub builds the same kind of
            // PackageSerializer from its own three values when it needs one.
            this.ResolveDialog = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1639760), (byte)PaneManagerContextEditor.SaveLine(1639764), (byte)PaneManagerContextEditor.SaveLine(1639768));
            this.NavigateActivity = new ContextSettings(0.0, 0.0);
            this.PublishNode = new ContextSettings(0.0, 0.0);
        }

        #endregion

        #region Internal Constructors

        /// <summary>
        /// The constructor with parameters for the <see cref="MemoryTable"/> class.
        /// </summary>
        internal MemoryTable(AddinHelper lineAvailable, bool managerInitialized) : base(lineAvailable, managerInitialized)
        {

        }

        #endregion

        #region Internal Methods

        internal override void UnregisterWindow(ContextSettings lineAvailable)
        {
	        // Does nothing when HidePath is null. Otherwise the box runs from (0, 0) across the
	        // target's full QuoteComponent by ChangeDomain size.
	        if (HidePath is { } printingOptions)
            {
                FormFactory acceptStatus = new FormFactory(printingOptions);

                if (UncheckAction == SelectionConverter.activeMessage)
                {
                    lineAvailable.FindPartition.PublishReference(acceptStatus, 0.0, 0.0, lineAvailable.QuoteComponent, lineAvailable.ChangeDomain);
                }
                else
                {
                    lineAvailable.FindPartition.ReplaceTextFile(acceptStatus, 0.0, 0.0, lineAvailable.QuoteComponent, lineAvailable.ChangeDomain);
                }
            }
        }

        internal override double[] SaveStub(ContextSettings lineAvailable, bool managerInitialized)
        {
            MenuType prefixSetting = SaveMenu;
            double handleConverter = AllocateBookmark;

            // A prefix without a width takes the AttachDrive default, and a width without a prefix
            // gets a new PackageSerializer. With neither, both stay empty and the method returns
            // four zeros.
            if ((handleConverter == 0) && (prefixSetting != null))
            {
                handleConverter = PaneManagerContextEditor.AttachDrive(1639592);
            }

            if ((handleConverter != 0) && (prefixSetting == null))
            {
                prefixSetting = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1639612), (byte)PaneManagerContextEditor.SaveLine(1639616), (byte)PaneManagerContextEditor.SaveLine(1639620));
            }

            double adjustedLeft = 0.0;
            double adjustedTop = 0.0;
            double adjustedWidth = 0.0;
            double adjustedHeight = 0.0;

            if (prefixSetting != null)
            {
                DockingPaneStack adjustedArea = new DockingPaneStack(prefixSetting, handleConverter);

                if (UncheckAction == SelectionConverter.activeMessage)
                {
                    // The box is inset by half the width on each side, so a width of 2 on a 100 by
                    // 50 target is passed as (1, 1, 98, 48).
                    lineAvailable.FindPartition.PublishReference(adjustedArea, handleConverter / 2.0, handleConverter / 2.0, lineAvailable.QuoteComponent - handleConverter, lineAvailable.ChangeDomain - handleConverter);
                }
                else
                {
                    lineAvailable.FindPartition.ReplaceTextFile(adjustedArea, handleConverter / 2.0, handleConverter / 2.0, lineAvailable.QuoteComponent - handleConverter, lineAvailable.ChangeDomain - handleConverter);
                }

                // All four returned values equal the width, not the coordinates of the inset box.
                adjustedLeft = adjustedTop = adjustedWidth = adjustedHeight = handleConverter;
            }

            return new double[] { adjustedLeft, adjustedTop, adjustedWidth, adjustedHeight };
        }

        #endregion

    }
}
