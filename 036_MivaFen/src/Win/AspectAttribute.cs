/*
 * Groups several formatted text blocks into one unit. Its text is their concatenation and its
 * DisconnectFile is the sum of theirs. DisposeSymbol splits the unit at an available width: whole
 * blocks that fit go first, the first block that does not fit is cut with
 * PdfFormattedTextBlock.DisposeSymbol, and the rest go second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
    /// <summary>
    ///     Represents a word made of one or more formatted text blocks.
    /// </summary>
    internal class AspectAttribute : PdfFormattedBlock
    {
        internal AspectAttribute()
        {
            // Starts empty; callers fill it through EnableTemplate, which returns the live list.
            textBlocks = new List<PdfFormattedTextBlock>();
        }

        internal List<PdfFormattedTextBlock> EnableTemplate
        {
            get
            {
                return textBlocks;
            }
        }

        /// <summary>
        /// A single block returns its text directly; an empty list gives "".
        /// </summary>
        internal string DisconnectPartition
        {
            get
            {
                string word = "";

                if (textBlocks.Count == 1)
                {
                    word = textBlocks[0].Text;
                }
                else
                {
                    for (int i = 0; i < textBlocks.Count; i++)
                        word += textBlocks[i].Text;
                }

                return word;
            }
        }

        #region Internal members

        internal override double DisconnectFile
        {
            get
            {
                double width = 0;

                for (int i = 0; i < textBlocks.Count; i++)
                    width += textBlocks[i].DisconnectFile;

                return width;
            }
        }

        /// <summary>
        /// Widths 10, 20 and 15 with availableWidth 25 put the first block in word1. The second
        /// block is cut with 15 left: its first half, when non-null, joins word1 and its second
        /// half joins word2, and the third block joins word2. A one-element cut means the whole
        /// block went to word1.
        /// </summary>
        internal AspectAttribute[] DisposeSymbol(double availableWidth)
        {
            AspectAttribute word1 = new AspectAttribute();
            AspectAttribute word2 = new AspectAttribute();

            int symbolIndex = 0;

            double width = 0;

            while (symbolIndex < textBlocks.Count && width + textBlocks[symbolIndex].DisconnectFile <= availableWidth)
            {
                word1.EnableTemplate.Add(textBlocks[symbolIndex]);
                width += textBlocks[symbolIndex].DisconnectFile;
                symbolIndex++;
            }

            if (symbolIndex < textBlocks.Count)
            {
                double newWidth = availableWidth - width;
                PdfFormattedTextBlock[] textBlockArray = textBlocks[symbolIndex].DisposeSymbol(newWidth);

                if (textBlockArray[0] != null)
                    word1.EnableTemplate.Add(textBlockArray[0]);

                if (textBlockArray.Length > 1)
                    word2.EnableTemplate.Add(textBlockArray[1]);

                symbolIndex++;
            }

            for (; symbolIndex < textBlocks.Count; symbolIndex++)
                word2.EnableTemplate.Add(textBlocks[symbolIndex]);

            // A single-element result means everything fit; word1 can be empty when the cut
            // returned null first.
            if (word2.EnableTemplate.Count > 0)
                return new AspectAttribute[] { word1, word2 };
            
            return new AspectAttribute[] { word1 };
        }

        #endregion

        #region Public members

        /// <summary>
        ///     Returns a string representation of the text block.
        /// </summary>
        /// <returns>Text content of the block.</returns>
        public override string ToString()
        {
            return DisconnectPartition;
        }

        #endregion

        #region Private members

        private List<PdfFormattedTextBlock> textBlocks;

        #endregion
    }
}
