/*
 * Applies a TeltanexCollection's entries through a FunctionDesigner. ProcessVector acts only when
 * the first entry's QuoteDialog is 0, then RemoveVector walks every entry. For each entry whose
 * BatchBuildGroup matches a DriveQueue check, it may first prepare the designer's DeviceLayout
 * slots once. It then dispatches the entry by QuoteDialog, bracketing the call with SplitView when
 * the entry's direction must be reversed. fontHeader counts the entries visited and is reset at
 * the start of each walk.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal partial class StoreLoader
    {
        private Client handlerID;

        private OtfFont wrapperHandle;

        private FunctionDesigner previousReason;

        private int fontHeader;

        public StoreLoader(Client handlerID, OtfFont wrapperHandle, FunctionDesigner previousReason)
        {
            this.handlerID = handlerID;
            this.wrapperHandle = wrapperHandle;
            this.previousReason = previousReason;
            this.fontHeader = 0;
        }

        internal void ProcessVector(TeltanexCollection handlerID)
        {
            // An empty collection does nothing, which also guards the [0] access below.
            if (handlerID.SortActivator.Length != 0)
            {
                if (handlerID.SortActivator[0].QuoteDialog == 0)
                {
                    this.RemoveVector(handlerID);
                }
            }
        }

        private bool RemoveVector(TeltanexCollection handlerID)
        {
            // Runs once before any entry is examined, on every walk.
            this.previousReason.DisposeProject(0, -1);
            bool applied = false;
            bool directionSet = false;
            this.fontHeader = 0;
            // Each pass reads the entry selected by the loop index.
            int count = handlerID.SortActivator.Length;
            for (int i = 0; i < count; i++)
            {
                MenuService menuService = handlerID.SortActivator[i];
                // Only entries whose BatchBuildGroup equals the current DriveQueue result are
                // applied; the others are only counted.
                if (DriveQueue.ExtractSelection(this.previousReason.ClearQueue.wrapperHandle) == menuService.BatchBuildGroup)
                {
                    // Reverse when AllocateVector differs from whether the handle is one of two
                    // PartitionEventArgs values, e.g. AllocateVector true and the handle matching
                    // neither gives true.
                    bool reverse = menuService.AllocateVector != (this.previousReason.ClearQueue.wrapperHandle == PartitionEventArgs.previousReason || this.previousReason.ClearQueue.wrapperHandle == PartitionEventArgs.pathCount);
                    // The per-item setup below runs at most once per call, on the first matching
                    // entry whose OpenTeltanex is set.
                    if (!directionSet)
                    {
                        if (menuService.OpenTeltanex)
                        {
                            directionSet = true;
                            DeviceLayout[] copyFunction = this.previousReason.CopyFunction;
                            int enableSymbol = this.previousReason.EnableSymbol;
                            // Covers the first EnableSymbol slots: each gets SelectCondition 2 and
                            // SortCommand -1 when the handle equals
                            // PartitionEventArgs.wrapperHandle or fontHeader, otherwise 1.
                            for (int j = 0; j < enableSymbol; j++)
                            {
                                copyFunction[j].SelectCondition = 2;
                                DeviceLayout deviceLayout = copyFunction[j];
                                int direction;
                                if (this.previousReason.ClearQueue.wrapperHandle != PartitionEventArgs.wrapperHandle && this.previousReason.ClearQueue.wrapperHandle != PartitionEventArgs.fontHeader)
                                {
                                    direction = 1;
                                }
                                else
                                {
                                    direction = -1;
                                }
                                deviceLayout.SortCommand = (short)direction;
                            }
                        }
                    }
                    // The SplitView calls before and after bracket the dispatch, one pair for each
                    // reversed entry.
                    if (reverse)
                    {
                        this.previousReason.SplitView();
                    }
                    // The non-short-circuit |= still dispatches every later matching entry after
                    // one has returned true.
                    applied |= this.RemoveVector(menuService);
                    if (reverse)
                    {
                        this.previousReason.SplitView();
                    }
                }
                // Incremented for every entry, matched or not, so it equals count when the loop
                // ends.
                this.fontHeader++;
            }
            return applied;
        }

        /// <summary>
        /// QuoteDialog 0 goes to ViewServer, 2 goes to SearchImage, and any other value yields
        /// false.
        /// </summary>
        private bool RemoveVector(MenuService handlerID)
        {
            byte quoteDialog = handlerID.QuoteDialog;
            if (quoteDialog != 0)
            {
                if (quoteDialog == 2)
                {
                    return this.SearchImage(handlerID);
                }
            }
            else
            {
                return this.ViewServer(handlerID);
            }
            return false;
        }

        /// <summary>
        /// Declines when the client's BatchBuildDirectory is off or the entry has AllocateVector
        /// set; otherwise it builds LineSettings from the entry and applies it with the font,
        /// designer and client queue.
        /// </summary>
        private bool ViewServer(MenuService handlerID)
        {
            if (!this.handlerID.BatchBuildDirectory)
            {
                return false;
            }
            if (handlerID.AllocateVector)
            {
                return false;
            }
            LineSettings lineSettings = new LineSettings(handlerID, handlerID.OpenTeltanex);
            lineSettings.ReplaceVector(this.wrapperHandle, this.previousReason, this.handlerID.ClearQueue, true);
            return true;
        }
    }
}
