using UIKit;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// A rule type whose format is chosen by PrintDatabase. Only format 1 does any work; format 2
    /// always returns false.
    /// </summary>
    class ToolbarQueue : ComponentSet
    {

        StreamToken sessionCount;

        internal ToolbarQueue(StreamToken sessionCount)
            : base(PaneToken.SplitClient(82958))
        {
            this.sessionCount = sessionCount;
        }

        public override bool EnableToolbar(AssistantConverter sessionCount)
        {
            SymbolLayout convertor = sessionCount.EnableAction;

            // -1 means the current glyph is not covered, so nothing is applied.
            int BuildDashlet = this.sessionCount.EditActivator(convertor.ReplaceWindow().NavigateEditor);
            if (BuildDashlet == -1)
                return false;


            if (this.sessionCount.PrintDatabase == 1)
            {
                return ReduceMenu(sessionCount, BuildDashlet);
            }

            if (this.sessionCount.PrintDatabase == 2)
            {
                return NavigateEditor(sessionCount, BuildDashlet);
            }

            return false;
        }

        bool ReduceMenu(AssistantConverter sessionCount, int activePath)
        {
            SymbolLayout convertor = sessionCount.EnableAction;

            MemoryConverter codeReader = sessionCount.OpenView;
            // The reader starts at the current position and looks for the next glyph after it.
            codeReader.CheckActivator(convertor.NavigateToolbar);

            int[] elementIndex = new int[1];

            // When no following glyph exists, the index it reached is passed to PublishEditor and
            // the rule fails.
            if (!codeReader.ResolveReference(elementIndex))
            {
                convertor.PublishEditor(convertor.NavigateToolbar, elementIndex[0]);
                return false;
            }

            int IBuild = codeReader.LoadDialog;
            AssistantCollection[] currentHide = ((NetworkEventArgs)(object)this.sessionCount).ClearDialog[activePath];
            AssistantCollection searchHide = null;

            // Picks the first pair record whose second glyph matches; later duplicates are
            // ignored.
            for (int i = 0; i < currentHide.Length; i++)
            {
                if (currentHide[i].SavePartition == convertor.BuildSymbol[IBuild].NavigateEditor)
                {
                    searchHide = currentHide[i];
                    break;
                }
            }

            if (searchHide != null)
            {
                // Each value half is optional; a null half is treated as not applied.
                bool stop = searchHide.JoinProcess == null ? false : GroupCollection.PrintTeltanex(sessionCount, searchHide.JoinProcess, convertor.ExitEditor[convertor.NavigateToolbar]);

                bool end = searchHide.ToggleGroup == null ? false : GroupCollection.PrintTeltanex(sessionCount, searchHide.ToggleGroup, convertor.ExitEditor[IBuild]);

                // PublishEditor covers both glyphs of the pair when either half applied a value.
                if (stop || end)
                    convertor.PublishEditor(convertor.NavigateToolbar, IBuild + 1);

                // When the second glyph carries its own value, the position moves past it too, so
                // the pair is consumed as a whole.
                if (searchHide.ToggleGroup != null)
                {
                    IBuild++;
                    convertor.ConnectAssembly(convertor.NavigateToolbar, IBuild + 1);
                }

                convertor.NavigateToolbar = IBuild;
                return true;
            }

            // No pair record matched, so the span up to the following glyph is passed to
            // PublishEditor and the rule fails.
            convertor.PublishEditor(convertor.NavigateToolbar, IBuild + 1);

            return false;

        }

        bool NavigateEditor(AssistantConverter sessionCount, int activePath)
        {
            return false;
        }
    }
}
