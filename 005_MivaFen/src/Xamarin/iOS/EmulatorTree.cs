using System;
using UIKit;

namespace MivaFen.Xamarin.iOS
{
    class EmulatorTree : ComponentSet
    {
        ComponentContext sessionCount;

        internal EmulatorTree(ComponentContext sessionCount)
            : base(PaneToken.SplitClient(83020))
        {
            this.sessionCount = sessionCount;
        }

        /// <summary>
        /// Works like DatabaseInfo.EnableToolbar, but the target can have several components and
        /// one of them is chosen as the anchor.
        /// </summary>
        public override bool EnableToolbar(AssistantConverter sessionCount)
        {
            SymbolLayout convertor = sessionCount.EnableAction;

            int BuildDashlet = this.sessionCount.CloseDomain.FormatGroup(convertor.ReplaceWindow().NavigateEditor);
            if (BuildDashlet < 0)
                return false;

            MemoryConverter codeReader = sessionCount.OpenView;
            codeReader.FindClient(8);

            if (sessionCount.BuildSymbol > convertor.NavigateToolbar)
            {
                sessionCount.BuildSymbol = 0;
                sessionCount.EditDevice = -1;
            }

            int IBuild = convertor.NavigateToolbar;
            // Scans backwards, stopping at the first covered candidate, unlike DatabaseInfo, which
            // can reject some candidates.
            while (IBuild > sessionCount.BuildSymbol)
            {
                if (codeReader.NavigateAction(convertor.BuildSymbol[IBuild - 1]) == MemoryConverter.DatabaseStream.sessionCount)
                {
                    sessionCount.EditDevice = IBuild - 1;
                    break;
                }
                IBuild--;
            }

            sessionCount.BuildSymbol = convertor.NavigateToolbar;

            if (sessionCount.EditDevice == -1)
            {
                convertor.PrintToolbox(0, convertor.NavigateToolbar + 1);
                return false;
            }


            int DashletIndex = sessionCount.EditDevice;

            int LoadDashlet = this.sessionCount.ConnectBuilder.FormatGroup(convertor.BuildSymbol[DashletIndex].NavigateEditor);
            if (LoadDashlet == -1)
            {
                convertor.PrintToolbox(DashletIndex, convertor.NavigateToolbar + 1);
                return false;
            }

            // A target with no components cannot take an anchor, so the rule fails.
            int templatesPasteBuffCount = this.sessionCount.SelectIcon[LoadDashlet].Length;
            if (templatesPasteBuffCount == 0)
            {
                convertor.PrintToolbox(DashletIndex, convertor.NavigateToolbar + 1);
                return false;
            }

            int templateIndex;
            int branch = convertor.BuildSymbol[DashletIndex].QuoteDeployment();
            int nodeBranch = convertor.ReplaceWindow().QuoteDeployment();

            int nodeVersion = convertor.ReplaceWindow().NavigateDrive();

            // When both glyphs share a nonzero QuoteDeployment and the current NavigateDrive is
            // positive, that value picks the component, capped at the count. Otherwise the last
            // component is used. For example, count 3 with value 2 gives index 1.
            if (branch != 0 && branch == nodeBranch && nodeVersion > 0)
            {
                templateIndex = Math.Min(templatesPasteBuffCount, convertor.ReplaceWindow().NavigateDrive()) - 1;
            }
            else
            {
                templateIndex = templatesPasteBuffCount - 1;
            }


            ResourceSite grid = this.sessionCount.CleanContext[BuildDashlet];
            int gridIndex = grid.ChangeForm;
            PaneService searchDashlet = this.sessionCount.NavigatePath(LoadDashlet, templateIndex, gridIndex);

            return DatabaseInfo.CheckActivator(sessionCount, grid, searchDashlet, this.sessionCount.EditAssembly, DashletIndex);
        }
    }
}
