/*
 * Groups text blocks into one line unit that can be measured and broken. DisableGroup joins the
 * blocks' text, and ResolveProject sums their widths. ReduceControl splits the unit at a given
 * width, so the remainder can be split again on the next pass.
 */
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Wpf
{
    internal class DriveInfo
        : PdfFormattedBlock
    {
        private List<PdfFormattedTextBlock> blocks;

        internal DriveInfo()
        {
            blocks = new List<PdfFormattedTextBlock>();
        }

        internal List<PdfFormattedTextBlock> ReduceDirectory
        {
            get { return this.blocks; }
        }

        internal string DisableGroup
        {
            get
            {
                // With one block, its text is returned directly; otherwise the pieces are joined
                // in list order. An empty list gives "".
                string text = "";

                if (this.blocks.Count == 1)
                {
                    text = this.blocks[0].Text;
                }
                else
                {
                    for (int i = 0; i < this.blocks.Count; i++)
                    {
                        text = text + this.blocks[i].Text;
                    }
                }

                return text;
            }
        }

        internal override double ResolveProject
        {
            get
            {
                double w = 0;
                for (int i = 0; i < this.blocks.Count; i++)
                {
                    w = w + this.blocks[i].ResolveProject;
                }
                return w;
            }
        }

        /// <summary>
        /// Whole blocks are taken while the running total stays within width. The first block that
        /// overflows is split to fill the gap. For example, widths 30, 40 and 50 with width 80 take
        /// 30 and 40 (total 70), then split the third block at 10.
        /// </summary>
        internal DriveInfo[] ReduceControl(double width)
        {
            DriveInfo firstPart = new DriveInfo();
            DriveInfo secondPart = new DriveInfo();

            int i = 0;
            double total = 0;
            while (i < this.blocks.Count && total + this.blocks[i].ResolveProject <= width)
            {
                firstPart.ReduceDirectory.Add(this.blocks[i]);
                total += this.blocks[i].ResolveProject;
                i++;
            }

            if (i < this.blocks.Count)
            {
                double widthToFill = width - total;
                PdfFormattedTextBlock[] splittedBlock = this.blocks[i].ReduceControl(widthToFill);
                // The split can leave no first piece, for example when nothing fits, so only
                // non-null pieces are added.
                if (splittedBlock[0] != null)
                    firstPart.ReduceDirectory.Add(splittedBlock[0]);
                if (splittedBlock.Length > 1)
                    secondPart.ReduceDirectory.Add(splittedBlock[1]);
                i++;
            }

            // Add back any other parts we may have gotten at the beginning of the line from a previous split even though we may not be done splitting that line.
            while (i < this.blocks.Count)
            {
                secondPart.ReduceDirectory.Add(this.blocks[i]);
                i++;
            }

            // A second part is returned only if something is left over, so callers can tell from
            // the array length whether the line was broken.
            if (secondPart.ReduceDirectory.Count > 0)
                return new DriveInfo[] { firstPart, secondPart };
            else
                return new DriveInfo[] { firstPart };
        }

        public override string ToString()
        {
            return this.DisableGroup;
        }
    }
}
