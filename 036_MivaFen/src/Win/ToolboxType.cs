/*
 * A line of formatted blocks kept in reasonSet, with three flags, a paragraph and two numbers. Its
 * properties measure the line: the largest PublishDatabase and SaveTreeNode values among its
 * blocks, and the total ShowStore. ListClient combines that total with the paragraph's indents,
 * bullet and alignment to place the line's start within a width. ResolveTeltanex merges
 * neighbouring blocks, and subclasses override ReplaceEmulator, PublishDatabase, SaveTreeNode and
 * ReplaceMenuItem.
 */
using System;
namespace MivaFen.Win
{
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;
    using MivaFen.Graphics.FormattedContent;
    class ToolboxType
    {
        protected PdfFormattedBlockCollection reasonSet;

        bool navigateMemory;
        bool increaseControl;
        bool orderOptions;

        PdfFormattedParagraph paragraph;

        double resolveConfig;
        double formatDisk;

        /// <summary>
        /// The last text block added and an insertion index, both used by DriveTree's
        /// ReplaceEmulator; nodeSet starts at -1.
        /// </summary>
        protected PdfFormattedTextBlock colorToken;
        protected int nodeSet;

        internal ToolboxType()
        {
            reasonSet = new PdfFormattedBlockCollection();
            nodeSet = -1;
            colorToken = null;
        }

        /// <summary>
        /// Returns the live collection, so changes made through it change the line.
        /// </summary>
        internal PdfFormattedBlockCollection ShowStore
        {
            get
            {
                return reasonSet;
            }
        }

        internal double DisconnectView
        {
            get
            {
                double maximum = 0;
                int index;
                for (index = 0; index < reasonSet.Count; index++) maximum = Math.Max(maximum, reasonSet[index].PublishDatabase);
                return maximum;
            }
        }
        internal double DisconnectClient
        {
            get
            {
                double maximum = 0;
                int index;
                for (index = 0; index < reasonSet.Count; index++) maximum = Math.Max(maximum, reasonSet[index].SaveTreeNode);
                return maximum;
            }
        }
        internal double ExtractConfig
        {
            get
            {
                double total = 0;
                int index;
                for (index = 0; index < reasonSet.Count; index++) total += reasonSet[index].ShowStore;
                return total;
            }
        }
        internal bool NavigateMemory
        {
            get
            {
                return navigateMemory;
            }
            set
            {
                navigateMemory = value;
            }
        }
        internal bool IncreaseControl
        {
            get
            {
                return increaseControl;
            }
            set
            {
                increaseControl = value;
            }
        }
        internal bool OrderOptions
        {
            get
            {
                return orderOptions;
            }
            set
            {
                orderOptions = value;
            }
        }
        internal PdfFormattedParagraph ListFile
        {
            get
            {
                return paragraph;
            }
            set
            {
                paragraph = value;
            }
        }

        internal double ResolveConfig
        {
            get
            {
                return resolveConfig;
            }
            set
            {
                resolveConfig = value;
            }
        }

        internal double FormatDisk
        {
            get
            {
                return formatDisk;
            }
            set
            {
                formatDisk = value;
            }
        }

        internal virtual PdfFormattedBlockCollection SaveTreeNode()
        {
            return reasonSet;
        }

        /// <summary>
        /// Example: width 200, both indents 10, bullet 20, IncreaseControl false, FirstLineIndent
        /// -15, total 100 gives available 160 and offset 30, then 45. Center adds (160-100)/2 to
        /// make 75, Right gives 45+160-100=105, and other alignments keep 45.
        /// </summary>
        internal static double ListClient(ToolboxType line, double width)
        {
            double bulletWidth = line.ListFile.Bullet != null && !line.IncreaseControl ? line.ListFile.Bullet.ShowStore : 0;

            double availableWidth = width - line.ListFile.LeftIndentation - line.ListFile.RightIndentation - bulletWidth;

            double offset = line.ListFile.LeftIndentation + bulletWidth;

            // FirstLineIndent moves the offset only when it is non-negative with IncreaseControl
            // set, or negative without it, where subtracting it adds its size.
            if (line.IncreaseControl)
            {
                if (line.ListFile.FirstLineIndent >= 0) offset += line.ListFile.FirstLineIndent;
            }

            if (!line.IncreaseControl)
            {
                if (line.ListFile.FirstLineIndent < 0) offset -= line.ListFile.FirstLineIndent;
            }

            if (line.ListFile.HorizontalAlign == PdfStringHorizontalAlign.Center)
            {
                offset += (availableWidth - line.ExtractConfig)/2;
            }
            else if (line.ListFile.HorizontalAlign == PdfStringHorizontalAlign.Right)
            {
                offset = offset + availableWidth - line.ExtractConfig;
            }

            return offset;
        }

        internal virtual void ReplaceEmulator(PdfFormattedBlock block)
        {
            this.reasonSet.Add(block);
        }

        /// <summary>
        /// Tests block i against neighbour j; on a match j is merged into i by NavigateMemory and
        /// removed, and j keeps its index so the next neighbour is tested against the same i. Zero
        /// or one block does nothing.
        /// </summary>
        internal void ResolveTeltanex()
        {
            int i;
            int j;
            i = 0;
            j = i + 1;
            while (true)
            {
                if (j >= reasonSet.Count) break;
                if (reasonSet[i].ExtractConfig(reasonSet[j]))
                {
                    reasonSet[i].NavigateMemory(reasonSet[j]);
                    reasonSet.RemoveAt(j);
                }
                else
                {
                    i++;
                    j = i + 1;
                }
            }
        }

        /// <summary>
        /// Walks from the end, dropping text blocks left empty after AddVector except at index 0,
        /// until a non-empty text block is met; non-text blocks are skipped, and removing while
        /// walking backwards needs no index fix.
        /// </summary>
        internal virtual void PublishDatabase()
        {
            int i;
            for (i = reasonSet.Count - 1; i >= 0; i--)
            {
                PdfFormattedTextBlock wrapper = reasonSet[i] as PdfFormattedTextBlock;
                if (wrapper != null)
                {
                    wrapper.AddVector(new [] { ' ', '\r', '\n', '\t' } );
                    if (wrapper.Text == "")
                    {
                        if (i > 0) reasonSet.RemoveAt(i);
                    }
                    else break;
                }
            }
        }

        /// <summary>
        /// Returns a new empty line of the same kind, copying no blocks or settings.
        /// </summary>
        internal virtual ToolboxType ReplaceMenuItem()
        {
            return new ToolboxType();
        }
    }
}
