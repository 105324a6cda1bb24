using System.Collections.Generic;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// One unit of a paragraph that line wrapping does not break: the text blocks of one word,
    /// several when the word changes font in the middle.
    /// </summary>
    internal class PdfFormattedParagraphLine
    {
        private List<PdfFormattedTextBlock> blocks = new List<PdfFormattedTextBlock>();

        internal List<PdfFormattedTextBlock> Blocks
        {
            get { return blocks; }
        }

        /// <summary>
        /// The summed block widths, measured on each read, so text trimmed after the unit was
        /// built is measured as it now stands.
        /// </summary>
        internal double Width
        {
            get
            {
                double width = 0;
                for (int i = 0; i < blocks.Count; i++)
                {
                    width += blocks[i].Width;
                }
                return width;
            }
        }
    }
}
