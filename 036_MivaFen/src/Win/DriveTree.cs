/*
 * A line that stores its text blocks grouped by text direction. ReplaceEmulator inserts each block
 * near the front, keeping each left-to-right run in its own order while reversing the order of
 * runs and right-to-left blocks. SaveTreeNode walks that list backwards to undo the arrangement,
 * and PublishDatabase processes blocks from the front.
 */
namespace MivaFen.Win
{
    using MivaFen.Graphics.Text;
    using MivaFen.Graphics.FormattedContent;
    internal class DriveTree : ToolboxType
    {
        internal DriveTree()
        {
        }
        /// <summary>
        /// Example: adding L1, L2, R1, L3 gives [L1, L2] with nodeSet 2, then [R1, L1, L2], then
        /// [L3, R1, L1, L2] with nodeSet 1. Non-text blocks, or blocks with no DeleteMenu entry,
        /// are appended and leave colorToken unchanged.
        /// </summary>
        internal override void ReplaceEmulator(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock wrapper;
            wrapper = block as PdfFormattedTextBlock;
            if (wrapper != null && wrapper.DeleteMenu.Count > 0)
            {
                if (wrapper.DeleteMenu[0].ExtractConfig == PdfTextDirection.RightToLeft)
                {
                    this.reasonSet.Insert(0, wrapper);
                }
                else if (colorToken == null || colorToken.DeleteMenu[0].ExtractConfig == PdfTextDirection.RightToLeft)
                {
                    // A left-to-right block with no previous text block, or after a right-to-left
                    // one, starts a new run at the front; a null colorToken means nodeSet gets set
                    // before it is read.
                    this.reasonSet.Insert(0, wrapper);
                    nodeSet = 1;
                }
                else
                {
                    this.reasonSet.Insert(nodeSet, wrapper);
                    nodeSet++;
                }
                colorToken = wrapper;
            }
            else 
            {
                this.reasonSet.Add(block);
            }
        }
        internal override void PublishDatabase()
        {
            // Drops text blocks that are empty after GeneratePackage, except at index 0, and stops
            // at the first non-empty one; i-- rechecks the element that moved into the removed
            // slot.
            int i;
            for (i = 0; i < reasonSet.Count; i++)
            {
                PdfFormattedTextBlock wrapper = reasonSet[i] as PdfFormattedTextBlock;
                if (wrapper != null)
                {
                    wrapper.GeneratePackage(new [] {' ', '\r', '\n', '\t'} );
                    if (wrapper.Text == "")
                    {
                        if (i > 0)
                        {
                            reasonSet.RemoveAt(i);
                            i--;
                        }
                    }
                    else break;
                }
            }
        }
        internal override ToolboxType ReplaceMenuItem()
        {
            return new DriveTree();
        }
        internal override PdfFormattedBlockCollection SaveTreeNode()
        {
            PdfFormattedBlockCollection ordered = new PdfFormattedBlockCollection();
            PdfFormattedTextBlock previous = null;
            int insertIndex = 0;
            // Walking [L3, R1, L1, L2] backwards yields [L1, L2, R1, L3]: each run's first block
            // is appended and later ones go to insertIndex.
            for (int index = reasonSet.Count - 1; index >= 0; index--)
            {
                PdfFormattedTextBlock textBlock = reasonSet[index] as PdfFormattedTextBlock;
                if (textBlock != null && textBlock.DeleteMenu.Count > 0)
                {
                    if (textBlock.DeleteMenu[0].ExtractConfig == PdfTextDirection.RightToLeft)
                    {
                        ordered.Add(textBlock);
                    }
                    else if (previous == null || previous.DeleteMenu[0].ExtractConfig == PdfTextDirection.RightToLeft)
                    {
                        ordered.Add(textBlock);
                        insertIndex = ordered.Count - 1;
                    }
                    else
                    {
                        ordered.Insert(insertIndex, textBlock);
                    }
                    previous = textBlock;
                }
                else
                {
                    ordered.Add(reasonSet[index]);
                }
            }
            return ordered;
        }
    }
}
