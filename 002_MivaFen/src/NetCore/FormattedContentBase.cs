/*
 * A formatted block made of an ordered list of text blocks. Its width is the sum of the blocks'
 * widths, and its text is their texts joined in list order. DisposeGroup is a virtual hook that
 * here returns that joined text.
 */
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.NetCore
{
    internal class FormattedContentBase : PdfFormattedBlock
    {
        private List<PdfFormattedTextBlock> textBlocks;

        internal FormattedContentBase()
        {
            textBlocks = new List<PdfFormattedTextBlock>();
        }

        internal List<PdfFormattedTextBlock> TextBlocks
        {
            get
            {
                return textBlocks;
            }
        }

        /// <summary>
        /// With exactly one block, that block's text is returned directly. Otherwise the texts are
        /// concatenated in list order, so an empty list gives "".
        /// </summary>
        internal string ConvertSerial
        {
            get
            {
                string result = "";
                if (textBlocks.Count == 1)
                {
                    result = textBlocks[0].Text;
                }
                else
                {
                    for (int i = 0; i < textBlocks.Count; i++)
                    {
                        result += textBlocks[i].Text;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Sums each block's Width, which already includes that block's superscript or subscript
        /// width.
        /// </summary>
        internal override double Width
        {
            get
            {
                double result = 0;
                for (int i = 0; i < textBlocks.Count; i++)
                {
                    result += textBlocks[i].Width;
                }
                return result;
            }
        }

        public virtual string DisposeGroup()
        {
            return ConvertSerial;
        }
    }
}
