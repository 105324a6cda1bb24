/*
 * Holds a run of formatted text blocks that can be split to fit a width. The width is the sum of
 * the block widths and the text is their concatenation. SortPartition fills a first stack with
 * whole blocks, lets the block that overflows split itself, and moves the remainder into a second
 * stack.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Mono
{
    internal class XmlFileStack : PdfFormattedBlock
    {
        private List<PdfFormattedTextBlock> blocks;

        internal XmlFileStack()
        {
            blocks = new List<PdfFormattedTextBlock>();
        }

        internal List<PdfFormattedTextBlock> UncheckPath
        {
            get
            {
                return this.blocks;
            }
        }

        /// <summary>
        /// An empty stack yields an empty string.
        /// </summary>
        internal string BatchBuildEmulator
        {
            get
            {
                string text = "";
                int i;
                if (this.blocks.Count == 1)
                {
                    text = this.blocks[0].Text;
                }
                else
                {
                    for (i = 0; i < this.blocks.Count; i++)
                    {
                        text = (text + this.blocks[i].Text);
                    }
                }
                return text;
            }
        }

        internal override double CopyEmulator
        {
            get
            {
                double total = 0.0;
                int i;
                for (i = 0; i < this.blocks.Count; i++)
                {
                    total += this.blocks[i].CopyEmulator;
                }
                return total;
            }
        }

        /// <summary>
        /// Returns one stack when everything fits and two when something spills over. Example:
        /// widths 30, 40 and 50 with maxWidth 100 keep 30 and 40, then ask the 50-wide block to
        /// split within the remaining 30.
        /// </summary>
        internal XmlFileStack[] SortPartition(double maxWidth)
        {
            XmlFileStack first = new XmlFileStack();
            XmlFileStack second = new XmlFileStack();
            int index = 0;
            double width = 0.0;
            while (index < this.blocks.Count)
            {
                // The test is strict, so a block that lands exactly on maxWidth still fits: 30
                // plus 70 against 100 keeps both.
                if (width + this.blocks[index].CopyEmulator > maxWidth)
                {
                    break;
                }
                first.UncheckPath.Add(this.blocks[index]);
                width += this.blocks[index].CopyEmulator;
                index++;
            }
            if (index < this.blocks.Count)
            {
                double remainingWidth = maxWidth - width;
                PdfFormattedTextBlock[] parts = this.blocks[index].SortPartition(remainingWidth);
                // A null first part means none of that block fit into the first stack.
                if (parts[0] != null)
                {
                    first.UncheckPath.Add(parts[0]);
                }
                if (parts.Length > 1)
                {
                    second.UncheckPath.Add(parts[1]);
                }
                // Every block after the split one goes to the second stack unchanged, even if it
                // would have fit in the first.
                index++;
                while (index < this.blocks.Count)
                {
                    second.UncheckPath.Add(this.blocks[index]);
                    index++;
                }
            }
            if (second.UncheckPath.Count > 0)
            {
                return
                    new XmlFileStack[]
                        {
                            first, second
                        };
            }
            return
                new XmlFileStack[]
                    {
                        first
                    };
        }

        public override string ToString()
        {
            return this.BatchBuildEmulator;
        }
    }
}
