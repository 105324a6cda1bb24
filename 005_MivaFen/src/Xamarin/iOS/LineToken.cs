/*
 * Holds a line as an ordered list of formatted text blocks and breaks it at a width. ExtractMemory
 * sums the blocks' measures. UncheckPlugin keeps whole blocks while they fit, asks the first
 * overflowing block to split itself, and returns the part that fits plus the rest. GenerateFile
 * joins the blocks' text for ToString.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics;
using MivaFen.Color;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.iOS
{
    internal class LineToken : PdfFormattedBlock
    {

        internal LineToken()
        {
            sync = new List<PdfFormattedTextBlock>();
        }

        internal List<PdfFormattedTextBlock> DetachTeltanex
        {
            get
            {
                return sync;
            }
        }

        /// <summary>
        /// An empty list gives "", and a single block's text is returned without concatenation.
        /// </summary>
        internal String GenerateFile
        {
            get
            {
                String text = "";
                if (sync.Count == 1)
                {
                    text = sync[0].Text;
                }
                else
                {
                    for (int i = 0; i < sync.Count; i++)
                    {
                        text += sync[i].Text;
                    }
                }
                return text;
            }
        }

        internal override double ExtractMemory
        {
            get
            {
                double total = 0;
                for (int i = 0; i < sync.Count; i++)
                {
                    total += sync[i].ExtractMemory;
                }

                return total;
            }
        }

        /// <summary>
        /// Blocks are moved by reference, so both returned tokens share block instances with this
        /// one. Example: with measures 30, 40 and 50 and a requiredWidth of 80, the first two
        /// blocks are kept for a total of 70, and the third is split with 10 to spare.
        /// </summary>
        internal LineToken[] UncheckPlugin(double requiredWidth)
        {
            LineToken fillBlock = new LineToken();
            LineToken returnBlock = new LineToken();
            int i = 0;
            double totalWidth = 0;
            while (i < sync.Count && totalWidth + sync[i].ExtractMemory <= requiredWidth)
            {
                fillBlock.DetachTeltanex.Add(sync[i]);
                totalWidth += sync[i].ExtractMemory;
                i++;
            }

            if (i < sync.Count)
            {
                double createWidth = requiredWidth - totalWidth;
                var blocks = sync[i].UncheckPlugin(createWidth);
                // The split may yield no fitting part, and in that case nothing from this block is
                // added to the first token.
                if (blocks[0] != null)
                {
                    fillBlock.DetachTeltanex.Add(blocks[0]);
                }
                if (blocks.Length > 1)
                {
                    returnBlock.DetachTeltanex.Add(blocks[1]);
                }
                // The split block counts as consumed whether or not it produced a remainder.
                i += 1;
            }

            while (i < sync.Count)
            {
                returnBlock.DetachTeltanex.Add(sync[i]);
                i++;
            }

            // The second token is returned only when something is left over, so a result of length
            // 1 means everything fit.
            if (returnBlock.DetachTeltanex.Count > 0)
            {
                return new LineToken[] { fillBlock, returnBlock };
            }
            else
            {
                return new LineToken[] { fillBlock };
            }
        }

        public override string ToString()
        {
            return GenerateFile;
        }

        #region Fields

        private List<PdfFormattedTextBlock> sync;

        #endregion

    }
}
