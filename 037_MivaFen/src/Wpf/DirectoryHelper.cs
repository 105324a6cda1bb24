/*
 * Applies a ContextSet subtable at the buffer position BatchBuildSymbol, once
 * SplitLine.FreeBuilder finds the current glyph covered. Format 1 always applies the single
 * ToggleIcon page. Format 2 picks a page from BuildResource by coverage index. Either path then
 * advances BatchBuildSymbol by one and returns true, whatever ReduceResource reports.
 */
namespace MivaFen.Wpf
{
    internal class DirectoryHelper : ProjectHelper
    {
        private ContextSet mSubtable;

        internal DirectoryHelper(ContextSet subtable)
            : base(DirectoryStream.DisconnectOutline(82062))
        {
            mSubtable = subtable;
        }

        public override bool NavigateServer(PartitionSet context)
        {
            EditorEditor buffer = context.RebuildCondition;
            int coverageIndex = mSubtable.SplitLine.FreeBuilder(buffer.PublishControl().ShowIcon);
            if (coverageIndex == -1)
                return false;
            if (mSubtable.ListMenuItem == 1)
                return CheckBookmark(context);
            else if (mSubtable.ListMenuItem == 2)
                return ShowIcon(context, coverageIndex);
            return false;
        }

        private bool CheckBookmark(PartitionSet context)
        {
            EditorEditor buffer = context.RebuildCondition;
            ProjectSite page = ((ConditionProvider)mSubtable).ToggleIcon;
            bool applied = MemoryHelper.ReduceResource(context, page, buffer.AttachSymbol[buffer.BatchBuildSymbol]);
            buffer.BatchBuildSymbol++;
            return true;
        }

        private bool ShowIcon(PartitionSet context, int coverageIndex)
        {
            EditorEditor buffer = context.RebuildCondition;
            DomainEditor subtable = (DomainEditor)mSubtable;
            // A coverage index beyond the page array returns false and leaves the position
            // unchanged.
            if (coverageIndex >= subtable.BuildResource.Length)
                return false;
            ProjectSite page = subtable.BuildResource[coverageIndex];
            bool applied = MemoryHelper.ReduceResource(context, page, buffer.AttachSymbol[buffer.BatchBuildSymbol]);
            buffer.BatchBuildSymbol++;
            return true;
        }
    }
}
