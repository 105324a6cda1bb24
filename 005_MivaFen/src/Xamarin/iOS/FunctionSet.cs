/*
 * Groups formatted text blocks into one block whose text is the concatenation of its parts and
 * whose width is the sum of their widths. SaveProcess breaks the group at a width limit. Whole
 * blocks are kept while they fit, and the first block that does not fit is asked to split itself
 * at the remaining width. Its remainder and every later block go into a second group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.iOS
{
    internal class FunctionSet : PdfFormattedBlock
	{
        /// <summary>
        /// The list is created in the constructor and cannot be replaced from outside; blocks are
        /// added through the list itself.
        /// </summary>
        internal List<PdfFormattedTextBlock> AllocateTreeNode { get; private set; }

        internal FunctionSet() 
        {
            this.AllocateTreeNode = new List<PdfFormattedTextBlock>();
        }

        internal string ClearPane 
        { 
            get
            {
                // An empty list gives an empty string, and one block returns its Text unchanged.
                string strWord = "";
                if (this.AllocateTreeNode.Count == 1)
                {
                    strWord = this.AllocateTreeNode[0].Text;
                }
                else
                {
                    for (int i = 0; i < this.AllocateTreeNode.Count; i++)
                    {
                        strWord += this.AllocateTreeNode[i].Text;
                    }
                }

                return strWord;
            }
        }

        public override string ToString()
        {
            return this.ClearPane;
        }

        internal override double JoinVector
        {
            get {

                // An empty group has width 0.
                double dblWidth = 0;
                for (int i = 0; i < this.AllocateTreeNode.Count; i++)
                {
                    dblWidth += this.AllocateTreeNode[i].JoinVector;
                }

                return dblWidth;
            }
        }

        internal FunctionSet[] SaveProcess(double limitWidth)
        {
            FunctionSet lineBefore = new FunctionSet();
            FunctionSet lineAfter = new FunctionSet();

            int i = 0;
            double dblWidth = 0;
            // Blocks are taken whole while the running width stays at or under the limit. With
            // widths 30, 40 and 50 and a limit of 80, the first two fit (70) and the third is
            // split with 10 left.
            while (i < this.AllocateTreeNode.Count && (dblWidth + this.AllocateTreeNode[i].JoinVector) <= limitWidth)
            {
                lineBefore.AllocateTreeNode.Add(this.AllocateTreeNode[i]);
                dblWidth += this.AllocateTreeNode[i].JoinVector;
                i++;
            }

            if (i < this.AllocateTreeNode.Count)
            {

                double dblRemainingWidth = limitWidth - dblWidth;
                PdfFormattedTextBlock[] splittedTextBlock = this.AllocateTreeNode[i].SaveProcess(dblRemainingWidth);

                // A null first part adds nothing to the first line, and a one-element split result
                // adds nothing to the second.
                if (splittedTextBlock[0] != null)
                {
                    lineBefore.AllocateTreeNode.Add(splittedTextBlock[0]);
                }

                if (splittedTextBlock.Length > 1)
                {
                    lineAfter.AllocateTreeNode.Add(splittedTextBlock[1]);
                }

                // i moves past the split block so its remainder is not added a second time by the
                // loop below.
                i++;
            }

            for (; i < this.AllocateTreeNode.Count; i++)
            {
                lineAfter.AllocateTreeNode.Add(this.AllocateTreeNode[i]);
            }

            // One element is returned when nothing went to the second group. The first group can
            // be empty when the split gave a null first part for the very first block.
            if (lineAfter.AllocateTreeNode.Count > 0)
            {
                return new FunctionSet[2] { lineBefore, lineAfter };
            }

            return new FunctionSet[1] { lineBefore };
        }
    }
}
