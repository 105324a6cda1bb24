/*
 * Builds a right-to-left line in visual order. Each right-to-left block is put at the front of the
 * list, and each run of left-to-right blocks keeps its reading order. GetBlocks turns the stored
 * visual order back into reading order, and TrimBlocks strips whitespace from the start of the
 * stored list. The block list and run tracking fields are inherited from FormattedLine.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class RightToLeftLine : FormattedLine
    {
        internal RightToLeftLine()
        {
        }

        internal override void AddBlock(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;

            if (textBlock != null)
            {
                if (textBlock.TextRuns.Count > 0)
                {
                    if (textBlock.TextRuns[0].Direction == PdfTextDirection.RightToLeft)
                    {
                        // Putting each right-to-left block at the front reverses them into visual
                        // order.
                        blocks.Insert(0, textBlock);
                    }
                    else if (lastBlockLeftToRight == null || lastBlockLeftToRight.TextRuns[0].Direction == PdfTextDirection.RightToLeft)
                    {
                        // A left-to-right block that follows a right-to-left block, or comes
                        // first, goes to the front and starts a run whose next slot is index 1.
                        blocks.Insert(0, textBlock);
                        firstRightToLeftBlockIndex = 1;
                    }
                    else
                    {
                        // Later blocks of the same left-to-right run go after it in reading order.
                        // Adding R1, R2, L1, L2 stores L1, L2, R2, R1.
                        blocks.Insert(firstRightToLeftBlockIndex, textBlock);
                        firstRightToLeftBlockIndex++;
                    }

                    lastBlockLeftToRight = textBlock;

                }
                else
                {
                    // Non-text blocks and text blocks with no runs are appended at the end and
                    // leave the run tracking as it was.
                    blocks.Add(block);
                }
            }
            else
            {
                blocks.Add(block);
            }

        }

        /// <summary>
        /// Works from the front of the stored list, trimming spaces, tabs and line breaks from text
        /// blocks. Non-text blocks are passed over, an emptied text block is removed unless it is
        /// at index 0, and the loop stops at the first text block that still has text.
        /// </summary>
        internal override void TrimBlocks()
        {

            PdfFormattedTextBlock stat;
            for (int i = 0; i < blocks.Count; i++)
            {
                stat = blocks[i] as PdfFormattedTextBlock;

                if (stat != null)
                {
                    stat.TrimText(new char[] { ' ', '\r', '\n', '\t' });

                    if (stat.Text == "")
                    {
                        if (i > 0)
                        {
                            blocks.RemoveAt(i);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        internal override FormattedLine CreateNew()
        {
            return new RightToLeftLine();
        }

        /// <summary>
        /// Rebuilds reading order by walking the stored blocks from the end. It uses local tracking
        /// variables, so the line's own fields are not changed. Stored L1, L2, R2, R1 gives R1, R2,
        /// then L2 starting a run at index 2, then L1 inserted there, giving R1, R2, L1, L2.
        /// </summary>
        internal override PdfFormattedBlockCollection GetBlocks()
        {
            PdfFormattedBlockCollection reversedBlocks = new PdfFormattedBlockCollection();

            PdfFormattedTextBlock lastBlockLeftToRight = null;
            int firstRightToLeftBlockIndex = 0;

            for (int i = blocks.Count - 1; i >= 0; i--)
            {
                PdfFormattedTextBlock textBlock = blocks[i] as PdfFormattedTextBlock;

                if (textBlock != null && textBlock.TextRuns.Count > 0)
                {
                    // Text blocks with no runs fall through and are added like other blocks.
                    if (textBlock.TextRuns[0].Direction == PdfTextDirection.RightToLeft)
                    {
                        reversedBlocks.Add(textBlock);
                    }
                    else if (lastBlockLeftToRight == null || lastBlockLeftToRight.TextRuns[0].Direction == PdfTextDirection.RightToLeft)
                    {
                        reversedBlocks.Add(textBlock);
                        firstRightToLeftBlockIndex = reversedBlocks.Count - 1;
                    }
                    else
                    {
                        // Left-to-right blocks are met in reverse, so each earlier one is inserted
                        // in front of its run to restore reading order.
                        reversedBlocks.Insert(firstRightToLeftBlockIndex, textBlock);
                    }

                    lastBlockLeftToRight = textBlock;
                }
                else
                {
                    reversedBlocks.Add(blocks[i]);
                }
            }

            return reversedBlocks;
        }

    }
}
