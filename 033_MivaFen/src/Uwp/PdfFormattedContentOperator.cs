using System;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Lays out blocks from left to right, putting runs of right-to-left blocks in reverse order
    /// where they are.
    /// </summary>
    internal class LeftToRightLine : FormattedLine
    {
        internal LeftToRightLine()
        {
        }

        internal override void AddBlock(MivaFen.Graphics.FormattedContent.PdfFormattedBlock block)
        {
            // Blocks that are not text, or text blocks with no runs, are added at the end as they
            // come.
            MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock textBlock = block as MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock;

            if (textBlock != null)
            {
                if (textBlock.TextRuns.Count > 0)
                {
                    // check that something with the same direction already in there
                    if (textBlock.TextRuns[0].Direction == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
                    {
                        m_Blocks.Add(textBlock);
                    }
                    else
                    {
                        // if textblock has opposite direction than last textblock
                        // and the last block is the same disposition as this one
                        // then we have to insert it before the last one
                        if (m_LastTextBlock == null || m_LastTextBlock.TextRuns[0].Direction == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
                        {
                            m_Blocks.Add(textBlock);
                            // Records where a run of right-to-left blocks starts, so that later
                            // blocks of the run go in front of it.
                            m_LastLTRIndex = m_Blocks.Count - 1;
                        }
                        else
                        {
                            // otherwise add it at the last ltr position
                            // this way we are maintaining order
                            m_Blocks.Insert(m_LastLTRIndex, textBlock);
                        }
                    }

                    m_LastTextBlock = textBlock;

                    return;
                }
            }

            m_Blocks.Add(block);
        }

        internal override FormattedLine CreateLine()
        {
            return new LeftToRightLine();
        }
    }

    /// <summary>
    /// Lays out blocks from right to left: each new block goes in front, and runs of left-to-right
    /// blocks keep their reading order.
    /// </summary>
    internal class RightToLeftLine : FormattedLine
    {
        internal RightToLeftLine()
        {
        }

        internal override void AddBlock(MivaFen.Graphics.FormattedContent.PdfFormattedBlock block)
        {
            MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock textBlock = block as MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock;

            if (textBlock != null)
            {
                if (textBlock.TextRuns.Count > 0)
                {
                    // check that something with the same direction already in there
                    if (textBlock.TextRuns[0].Direction == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
                    {
                        m_Blocks.Insert(0, textBlock);
                    }
                    else
                    {
                        // if textblock has opposite direction than last textblock
                        // and the last block is the same disposition as this one
                        // then we have to insert it behind the last one
                        if (m_LastTextBlock == null || m_LastTextBlock.TextRuns[0].Direction == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
                        {
                            m_Blocks.Insert(0, textBlock);
                            // Later left-to-right blocks of the same run are placed after this
                            // one, which is now at index 0.
                            m_LastLTRIndex = 1;
                        }
                        else
                        {
                            // otherwise add it at the last rtl position
                            // this way we are maintaining order
                            m_Blocks.Insert(m_LastLTRIndex, textBlock);
                            // Moves the insert point so that the next left-to-right block comes
                            // after this one.
                            m_LastLTRIndex++;
                        }
                    }

                    m_LastTextBlock = textBlock;

                    return;
                }
            }

            // Blocks that are not text are added at the end, not in front.
            m_Blocks.Add(block);
        }

        internal override void TrimLeadingWhitespace()
        {
            MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock textBlock;

            int i = 0;
            while (i < m_Blocks.Count)
            {
                textBlock = m_Blocks[i] as MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock;

                if (textBlock != null)
                {
                    textBlock.TrimStart(new char[] { ' ', '\r', '\n', '\t' });
                    if (textBlock.Text != "")
                    {
                        break;
                    }
                    else
                    {
                        // The first block is kept even when it is empty, so the line always keeps
                        // a block.
                        if (i > 0)
                        {
                            m_Blocks.RemoveAt(i);
                        }
                    }
                }

                i++;
            }
        }

        internal override FormattedLine CreateLine()
        {
            return new RightToLeftLine();
        }

        /// <summary>
        /// Reads the blocks from last to first to give back reading order; runs of left-to-right
        /// blocks are put back in forward order.
        /// </summary>
        internal override MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection GetOrderedBlocks()
        {
            MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection result = new MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection();

            MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock lastInputBox = null;

            int lastLTRIndex = 0;

            for (int i = m_Blocks.Count - 1; i >= 0; i--)
            {
                MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock textBlock = m_Blocks[i] as MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock;

                if (textBlock != null && textBlock.TextRuns.Count > 0)
                {
                    // check that something with the same direction already in there
                    if (textBlock.TextRuns[0].Direction == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
                    {
                        result.Add(textBlock);
                    }
                    else
                    {
                        // if textblock has opposite direction than last textblock
                        // and the last block is the same disposition as this one
                        // then we have to insert it before the last one
                        if (lastInputBox == null || lastInputBox.TextRuns[0].Direction == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
                        {
                            result.Add(textBlock);
                            lastLTRIndex = result.Count - 1;
                        }
                        else
                        {
                            // otherwise add it at the last ltr position
                            // this way we are maintaining order
                            result.Insert(lastLTRIndex, textBlock);
                        }
                    }

                    lastInputBox = textBlock;

                    continue;
                }

                result.Add(m_Blocks[i]);
            }

            return result;
        }
    }
}
