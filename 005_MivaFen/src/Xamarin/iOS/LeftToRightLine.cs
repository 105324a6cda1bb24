/*
 * Builds a left-to-right line. Left-to-right text blocks are kept in arrival order, while each run
 * of consecutive right-to-left blocks is stored reversed so it reads right to left within the
 * line. The block list, the last text block seen and the index where the current right-to-left run
 * starts are fields inherited from FormattedLine.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class LeftToRightLine : FormattedLine
    {


        internal LeftToRightLine()
        {
        }

        /// <summary>
        /// The direction of a text block is read from its first text run. Non-text blocks and text
        /// blocks with no runs are appended and do not change the run tracking.
        /// </summary>
        internal override void AddBlock(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;

            if (textBlock != null)
            {
                if (textBlock.TextRuns.Count > 0)
                {
                    if (textBlock.TextRuns[0].Direction == PdfTextDirection.LeftToRight)
                    {
                        blocks.Add(textBlock);
                    }
                    else if (lastBlockLeftToRight == null || lastBlockLeftToRight.TextRuns[0].Direction == PdfTextDirection.LeftToRight)
                    {
                        blocks.Add(textBlock);
                        firstRightToLeftBlockIndex = blocks.Count - 1;
                    }
                    else
                    {
                        // Later blocks of the same run go in front of the earlier ones. Adding L1,
                        // R1, R2, R3 stores L1, R3, R2, R1.
                        blocks.Insert(firstRightToLeftBlockIndex, textBlock);
                    }

                    lastBlockLeftToRight = textBlock;
                }
                else
                {
                    blocks.Add(block);
                }
            }
            else
            {
                blocks.Add(block);
            }


        }

        internal override FormattedLine CreateNew()
        {
            return new LeftToRightLine();
        }



    }
}
