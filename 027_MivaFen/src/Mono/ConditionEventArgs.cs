/*
 * Overrides ToolboxManager's block-adding step to order formatted text blocks by the
 * ReduceReference of their first entry. Blocks that are not text blocks, or that have no entries,
 * are simply appended.
 */
using MivaFen.Graphics.FormattedContent;


namespace MivaFen.Mono
{
    internal class ConditionEventArgs : ToolboxManager
    {
        internal ConditionEventArgs()
        {
        }

        internal override void ReplacePane(PdfFormattedBlock rootPath)
        {
            PdfFormattedTextBlock a = rootPath as PdfFormattedTextBlock;
            if ((a != null))
            {
                if ((a.DisconnectPartition.Count > 0))
                {
                    // A zero first value is always appended. A nonzero block that follows a zero
                    // one, or that comes first, is appended and its index is saved in currentName.
                    // Each further nonzero block in a row is inserted at that saved index, so the
                    // run ends up reversed.
                    if (((int)(a.DisconnectPartition[0].ReduceReference) == 0))
                    {
                        base.rootPath.Add(a);
                    }
                    else if ((lineInitialized == null || ((int)(lineInitialized.DisconnectPartition[0].ReduceReference) == 0)))
                    {
                        base.rootPath.Add(a);
                        currentName = base.rootPath.Count - 1;
                    }
                    else
                    {
                        base.rootPath.Insert(currentName, a);
                    }
                    lineInitialized = a;
                    return;
                }
            }
            base.rootPath.Add(rootPath);
        }

        internal override ToolboxManager ShowBuilder()
        {
            return new ConditionEventArgs();
        }
    }
}
