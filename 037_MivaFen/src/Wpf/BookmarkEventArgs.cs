/*
 * Applies one subtable, held as a DatabaseConverter, at the buffer position BatchBuildSymbol.
 * NavigateServer looks up the current glyph's ShowIcon with IncreaseOptions and then picks a path
 * by ListMenuItem. Format 1 pairs the current glyph with the next glyph found by the HideXmlFile
 * iterator. It then searches that coverage entry's records for the second glyph. Every outcome
 * either moves BatchBuildSymbol or reports a span to AllocateServer.
 */
namespace MivaFen.Wpf
{
    internal class BookmarkEventArgs : ProjectHelper
    {
        private DatabaseConverter mSubtable;

        internal BookmarkEventArgs(DatabaseConverter subtable)
            : base(DirectoryStream.DisconnectOutline(82033))
        {
            mSubtable = subtable;
        }

        public override bool NavigateServer(PartitionSet context)
        {
            EditorEditor buffer = context.RebuildCondition;
            // A result of -1 means the current glyph is not covered, so the buffer is left
            // untouched.
            int coverageIndex = mSubtable.IncreaseOptions(buffer.PublishControl().ShowIcon);
            if (coverageIndex == -1)
                return false;

            if (mSubtable.ListMenuItem == 1)
                return CheckBookmark(context, coverageIndex);
            else if (mSubtable.ListMenuItem == 2)
                return ShowIcon(context, coverageIndex);

            return false;
        }

        private bool CheckBookmark(PartitionSet context, int coverageIndex)
        {
            EditorEditor buffer = context.RebuildCondition;
            ProcessType iterator = context.HideXmlFile;
            // The iterator must start at the current position before RemoveTemplate can find the
            // partner glyph. When it fails, offset[0] holds the position where the search stopped,
            // and that position closes the reported span.
            iterator.RemoveTreeNode(buffer.BatchBuildSymbol);
            int[] offset = new int[1];
            if (!iterator.RemoveTemplate(offset))
            {
                buffer.AllocateServer(buffer.BatchBuildSymbol, offset[0]);
                return false;
            }
            int previous = iterator.ChangeDialog;
            // The first record whose RegisterIcon equals the partner glyph's ShowIcon wins. Any
            // later duplicates are ignored.
            RegistryLoader[] records = ((StubOptions)mSubtable).FindImage[coverageIndex];
            RegistryLoader matchingRecord = null;
            for (int i = 0; i < records.Length; i++)
            {
                if (records[i].RegisterIcon == buffer.UncheckFile[previous].ShowIcon)
                {
                    matchingRecord = records[i];
                    break;
                }
            }
            if (matchingRecord != null)
            {
                bool firstApplied;
                if (matchingRecord.DisposeActivity != null)
                {
                    firstApplied = MemoryHelper.ReduceResource(context, matchingRecord.DisposeActivity, buffer.AttachSymbol[buffer.BatchBuildSymbol]);
                }
                else
                    firstApplied = false;
                bool secondApplied = matchingRecord.DisposeEditor != null &&
                    MemoryHelper.ReduceResource(context, matchingRecord.DisposeEditor, buffer.AttachSymbol[previous]);
                // The span is reported only when at least one of the two records was actually
                // applied.
                if (firstApplied || secondApplied)
                    buffer.AllocateServer(buffer.BatchBuildSymbol, previous + 1);
                // With a DisposeEditor, the position moves past both glyphs. For example, with
                // current 4 and partner 5, ReduceAction gets (4, 7) and BatchBuildSymbol becomes
                // 6. Without it, BatchBuildSymbol becomes 5.
                if (matchingRecord.DisposeEditor != null)
                {
                    previous++;
                    buffer.ReduceAction(buffer.BatchBuildSymbol, previous + 1);
                }
                buffer.BatchBuildSymbol = previous;
                return true;
            }
            // No record matches the partner glyph, so the span from the current glyph through the
            // partner is reported and nothing is applied.
            buffer.AllocateServer(buffer.BatchBuildSymbol, previous + 1);
            return false;
        }

        private bool ShowIcon(PartitionSet context, int coverageIndex)
        {
            return false;
        }
    }
}
