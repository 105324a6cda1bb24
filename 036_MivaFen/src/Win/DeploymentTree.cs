/*
 * Groups formatted text blocks into one block whose text is their concatenation and whose
 * ShowStore is the sum of theirs. ListFile splits the group against a width: whole blocks go to a
 * head group while they fit, the first block that does not fit is split by its own ListFile, and
 * every block after it goes to a tail group.
 */
using System;
namespace MivaFen.Win
{
    using MivaFen.Graphics;
    using MivaFen.Graphics.FormattedContent;
    using System.Collections.Generic;
    class DeploymentTree : PdfFormattedBlock
    {
        private List<PdfFormattedTextBlock> textBlocks;

        internal DeploymentTree()
        {
            textBlocks = new List<PdfFormattedTextBlock>() ;
        }

        internal List<PdfFormattedTextBlock> NavigateView
        {
            get { return textBlocks; }
        }

        internal string PrintMenu
        {
            get
            {
                string text = "";
                if (textBlocks.Count == 1) text = textBlocks[0].Text;
                else
                {
                    int index;
                    for (index = 0; index < textBlocks.Count; index++) text += textBlocks[index].Text;
                }
                return text;
            }
        }

        internal override double ShowStore
        {
            get
            {
                double content = 0;
                int offset;
                for (offset = 0; offset < textBlocks.Count; offset++) content += textBlocks[offset].ShowStore;
                return content;
            }
        }

        /// <summary>
        /// Example: ShowStore values 30, 40, 50 with width 80 put the first two (70) in head, and
        /// the third is split with 10 left. Its first part, when not null, joins head, and any
        /// second part starts tail. Returns a single element when nothing spills into tail.
        /// </summary>
        internal DeploymentTree[] ListFile(double width)
        {
            DeploymentTree head = new DeploymentTree();
            DeploymentTree tail = new DeploymentTree();

            int index = 0;
            double usedWidth = 0;
            while (index < textBlocks.Count && usedWidth + textBlocks[index].ShowStore <= width)
            {
                head.NavigateView.Add(textBlocks[index]);
                usedWidth += textBlocks[index].ShowStore;
                index++;
            }
            if (index < textBlocks.Count)
            {
                double remainingWidth = width - usedWidth;
                PdfFormattedTextBlock[] parts = textBlocks[index].ListFile(remainingWidth);
                if (parts[0] != null) head.NavigateView.Add(parts[0]);
                if (parts.Length > 1) tail.NavigateView.Add(parts[1]);
                // Moves past the block just split so it is not also added to the tail whole.
                index++;
                for (; index < textBlocks.Count; index++) tail.NavigateView.Add(textBlocks[index]);
            }
            if (tail.NavigateView.Count > 0) return new DeploymentTree[] { head, tail };
            return new DeploymentTree[] { head };
        }

        public override string ToString()
        {
            return PrintMenu;
        }
    }
}
