using System;
using UIKit;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Applies one attachment rule: the current glyph is attached to the nearest matching glyph
    /// found before it in the run.
    /// </summary>
    class DatabaseInfo : ComponentSet
    {
        MemoryEditor sessionCount;

        internal DatabaseInfo(MemoryEditor sessionCount)
            : base(PaneToken.SplitClient(82876))
        {
            this.sessionCount = sessionCount;
        }

        /// <summary>
        /// Returns false, leaving the position unchanged, when the current glyph is not covered or
        /// no suitable earlier glyph is found.
        /// </summary>
        public override bool EnableToolbar(AssistantConverter sessionCount)
        {
            SymbolLayout convertor = sessionCount.EnableAction;
            int BuildDashlet = this.sessionCount.CloseDomain.FormatGroup(convertor.ReplaceWindow().NavigateEditor);
            if (BuildDashlet < 0)
                return false;

            MemoryConverter codeReader = sessionCount.OpenView;
            codeReader.FindClient(8);

            // The cached scan start and found index are only valid up to the current position; if
            // the start lies beyond it, the cache is stale and the scan restarts from zero.
            if (sessionCount.BuildSymbol > convertor.NavigateToolbar)
            {
                sessionCount.BuildSymbol = 0;
                sessionCount.EditDevice = -1;
            }

            int IBuild = convertor.NavigateToolbar;

            // Scans backwards from the glyph just before the current one, stopping at the point
            // the last scan already covered.
            for (IBuild = convertor.NavigateToolbar; IBuild > sessionCount.BuildSymbol; IBuild--)
            {
                var currentToken = codeReader.NavigateAction(convertor.BuildSymbol[IBuild - 1]);
                if (currentToken == MemoryConverter.DatabaseStream.sessionCount)
                {
                    // A candidate failing NavigateNode is rejected only if the second coverage
                    // does not include it; otherwise it still counts as a match.
                    if (!NavigateNode(convertor, IBuild - 1))
                    {
                        if (-1 == this.sessionCount.RemoveConfig.FormatGroup(convertor.BuildSymbol[IBuild - 1].NavigateEditor))
                            currentToken = MemoryConverter.DatabaseStream.filterInitialized;
                    }
                }
                if (currentToken == MemoryConverter.DatabaseStream.sessionCount)
                {
                    sessionCount.EditDevice = IBuild - 1;
                    break;
                }
            }

            // Records how far this scan reached, so the next call only scans glyphs added since.
            sessionCount.BuildSymbol = convertor.NavigateToolbar;

            // EditDevice stays -1 when neither this scan nor an earlier cached one found a
            // candidate.
            if (sessionCount.EditDevice == -1)
            {
                convertor.PrintToolbox(0, convertor.NavigateToolbar + 1);
                return false;
            }

            int DashletIndex = sessionCount.EditDevice;

            // The candidate must also be in the second coverage; its index there selects the
            // anchor record.
            int LoadDashlet = this.sessionCount.RemoveConfig.FormatGroup(convertor.BuildSymbol[DashletIndex].NavigateEditor);
            if (LoadDashlet == -1)
            {
                convertor.PrintToolbox(DashletIndex, convertor.NavigateToolbar + 1);
                return false;
            }

            ResourceSite grid = this.sessionCount.CleanContext[BuildDashlet];
            int gridIndex = grid.ChangeForm;
            PaneService searchDashlet = this.sessionCount.ViewAction(LoadDashlet, gridIndex);

            return CheckActivator(sessionCount, grid, searchDashlet, this.sessionCount.EditAssembly, DashletIndex);
        }

        /// <summary>
        /// Returns false only when both glyphs pass ConnectAssistant, have nonzero NavigateDrive
        /// and equal QuoteDeployment, the previous glyph fails DisconnectDialog, and the current
        /// NavigateDrive is exactly one more than the previous. Every other path returns true,
        /// including index 0.
        /// </summary>
        private bool NavigateNode(SymbolLayout sessionCount, int activePath)
        {
            if (sessionCount.BuildSymbol[activePath].ConnectAssistant())
            {
                if (sessionCount.BuildSymbol[activePath].NavigateDrive() != 0)
                {
                    if (activePath != 0)
                    {
                        if (!sessionCount.BuildSymbol[activePath - 1].DisconnectDialog())
                        {
                            if (sessionCount.BuildSymbol[activePath - 1].ConnectAssistant())
                            {
                                if (sessionCount.BuildSymbol[activePath].QuoteDeployment() == sessionCount.BuildSymbol[activePath - 1].QuoteDeployment())
                                    return !(sessionCount.BuildSymbol[activePath].NavigateDrive() ==
                                             sessionCount.BuildSymbol[activePath - 1].NavigateDrive() + 1);
                            }
                        }
                    }
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same steps as the static overload but looks up both anchors by index; returns
        /// false when the second anchor is null.
        /// </summary>
        private bool CheckActivator(AssistantConverter sessionCount, int activePath, int filterInitialized, int parentQuery, int optionsCollection)
        {
            SymbolLayout convertor = sessionCount.EnableAction;
            
            ResourceSite grid = this.sessionCount.CleanContext[activePath];
            int gridIndex = grid.ChangeForm;
            PaneService gridBounds = grid.FreePartition;
            PaneService gridBoundsRelative = this.sessionCount.ViewAction(filterInitialized, gridIndex);
            
            if (gridBoundsRelative == null)
                return false;

            // Runs before the offset is written, with the attached-to index and the position just
            // past the current glyph.
            convertor.ConnectAssembly(optionsCollection, convertor.NavigateToolbar + 1);

            double x1;
            double y1;
            gridBounds.SortMenuItem(sessionCount.EditVector, out x1, out y1);

            double x2;
            double y2;
            gridBoundsRelative.SortMenuItem(sessionCount.EditVector, out x2, out y2);

            PaneDictionary relative = convertor.ReplaceClient();
            // Offset is the second anchor point minus the first, rounded, e.g. 120.4 - 100.0 gives
            // 20.
            relative.EnableForm = (int)Math.Round(x2 - x1);
            relative.NavigateNode = (int)Math.Round(y2 - y1);
            relative.ReduceMenu = 1;
            // Stored as the attached-to index minus the current position, so it is negative or
            // zero. For example, attaching at 3 from position 5 stores -2.
            relative.CheckActivator = (short)(optionsCollection - convertor.NavigateToolbar);
            // Sets bit 0x8 before the position moves on.
            convertor.parentManager |= 0x8;

            convertor.NavigateToolbar++;

            return true;
        }

        /// <summary>
        /// Shared by other attachment rules that have already resolved both anchors; a null second
        /// anchor makes it return false before anything is written.
        /// </summary>
        internal static bool CheckActivator(AssistantConverter sessionCount, ResourceSite activePath, PaneService filterInitialized, int parentQuery, int optionsCollection)
        {
            SymbolLayout convertor = sessionCount.EnableAction;

            int gridIndex = activePath.ChangeForm;
            PaneService gridBounds = activePath.FreePartition;
            PaneService gridBoundsRelative = filterInitialized;

            if (gridBoundsRelative == null)
                return false;

            convertor.ConnectAssembly(optionsCollection, convertor.NavigateToolbar + 1);

            double x1;
            double y1;
            gridBounds.SortMenuItem(sessionCount.EditVector, out x1, out y1);

            double x2;
            double y2;
            gridBoundsRelative.SortMenuItem(sessionCount.EditVector, out x2, out y2);

            PaneDictionary relative = convertor.ReplaceClient();
            relative.EnableForm = (int)Math.Round(x2 - x1);
            relative.NavigateNode = (int)Math.Round(y2 - y1);
            relative.ReduceMenu = 1;
            relative.CheckActivator = (short)(optionsCollection - convertor.NavigateToolbar);
            convertor.parentManager |= 0x8;

            convertor.NavigateToolbar++;

            return true;
        }

    }
}
