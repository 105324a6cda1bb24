/*
 * Lays out and writes a run of ActivatorService items as text lines. SymbolHelper holds the items
 * in a list and a direction. ClearView breaks them into lines by width; AddPackage builds one
 * unbroken line. Right-to-left direction reads the items through a reordering iterator.
 * ReferenceLoader is the line type: it measures its items and writes them to a stream, spreading
 * spare width over flagged items when a target width is given. IncreaseFile on SymbolHelper writes
 * text state from the first item, then the line, then the closing call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Owns a shared, mutable list of items that every measuring and writing method reads; the list
    /// is the caller's, so adds and trims here change it too.
    /// </summary>
    internal class SymbolHelper : GroupResolver
    {
        private List<ActivatorService> items;

        internal SymbolHelper(List<ActivatorService> items, PdfTextDirection direction)
            : base("", null)
        {
            // Both constructor arguments are stored; the direction goes in the inherited
            // uriInitialized field, which ClearView and AddPackage check.
            this.items = items;
            this.uriInitialized = direction;
        }

        internal List<ActivatorService> JoinToolbar
        {
            get { return items; }
        }

        internal override void PublishPartition(ActivatorService item)
        {
            items.Add(item);
        }

        internal override void CloseDomain(char[] characters)
        {
            // Removes leading items whose UnregisterActivator is 0 or
            // ToolboxStream.generatorDisposed and stops at the first other value; an empty list is
            // left empty.
            while (items.Count > 0)
            {
                if (items[0].UnregisterActivator != 0 && items[0].UnregisterActivator != ToolboxStream.generatorDisposed)
                {
                    break;
                }
                items.RemoveAt(0);
            }
        }

        internal override void SelectDatabase(char[] characters)
        {
            // Same trim as CloseDomain but from the end of the list, checking the last item each
            // pass.
            while (items.Count > 0)
            {
                if (items[items.Count - 1].UnregisterActivator != 0 && items[items.Count - 1].UnregisterActivator != ToolboxStream.generatorDisposed)
                {
                    break;
                }
                items.RemoveAt(items.Count - 1);
            }
        }


        internal override double QuoteEmulator(double[] widths, bool includeSpacing)
        {
            double width = 0;

            int index = 0;

            // Sums every item's PublishTreeNode width, passing includeSpacing through; an empty
            // list gives 0.
            while (index < items.Count)
            {
                width += items[index].PublishTreeNode(includeSpacing);
                index++;
            }

            return width;
        }

        internal override PdfTextLineCollection ClearView(PdfStringLayoutOptions options)
        {
            List<PdfTextLine> lines = new List<PdfTextLine>();

            ReferenceLoader line = null;

            ItemIterator iterator = null;

            // Left-to-right uses an ImageInvoker line and the items in stored order; any other
            // direction uses a TextFileSet line and a ReverseIterator.
            if (this.uriInitialized == PdfTextDirection.LeftToRight)
            {
                line = new ImageInvoker();
                iterator = new ForwardIterator(items);
            }
            else
            {
                line = new TextFileSet();
                iterator = new ReverseIterator(items);
            }

            lines.Add(line);

            double available = options.Width;

            bool lineStart = true;

            ActivatorService item = null;


            // lineStart stays true only until the first item is placed on a line. An item wider
            // than the whole width is still placed there, so each line takes at least one item and
            // the loop always advances.
            while ((item = iterator.Next()) != null)
            {
                double itemWidth = item.PublishTreeNode(true);

                // Flagged items go on the current line even if they overflow, which lets width go
                // negative. One whose UnregisterActivator equals ToolboxStream.generatorDisposed
                // also forces a new line with the full width back.
                if (item.UnregisterMethod)
                {
                    lineStart = false;

                    line.IncreaseFile(item);

                    available -= itemWidth;

                    if (item.UnregisterActivator == ToolboxStream.generatorDisposed)
                    {
                        line = line.PublishTreeNode();
                        lines.Add(line);
                        available = options.Width;
                        lineStart = true;
                    }

                    continue;
                }

                // Example: width 100, 70 used, next item 40: 40 > 30, so it starts a new line and
                // leaves 60 available.
                if (itemWidth > available && !lineStart)
                {
                    // Each new line is the one the current line returns from PublishTreeNode,
                    // which keeps the line subclass chosen above.
                    line = line.PublishTreeNode();
                    lines.Add(line);
                    available = options.Width;
                }

                line.IncreaseFile(item);

                available -= itemWidth;

                lineStart = false;


            }

            return new PdfTextLineCollection(lines);
        }


        /// <summary>
        /// Builds one line holding every item in iterator order, with no width limit.
        /// </summary>
        internal override PdfTextLine AddPackage()
        {
            ReferenceLoader line = null;

            ItemIterator iterator = null;

            if (uriInitialized == PdfTextDirection.LeftToRight)
            {
                line = new ImageInvoker();
                iterator = new ForwardIterator(items);
            }
            else
            {
                line = new TextFileSet();
                iterator = new ReverseIterator(items);
            }

            ActivatorService item = null;

            while ((item = iterator.Next()) != null)
            {
                line.IncreaseFile(item);
            }

            return line;
        }

        internal override bool PublishTreeNode(Stream stream, byte[] firstData, byte[] secondData, double width)
        {
            // Uses a base ReferenceLoader, not a direction-specific line, so items are written in
            // stored list order.
            ReferenceLoader line = new ReferenceLoader();

            for (int index = 0; index < this.items.Count; index++)
            {
                line.IncreaseFile(this.items[index]);
            }

            // The width goes to AddPackage, where a value above 0 spreads spare space over flagged
            // items; the method then returns false.
            line.AddPackage(stream, firstData, secondData, width);

            return false;
        }

        internal override void IncreaseFile(Stream stream, byte[] firstData, byte[] secondData, string fontKey, PdfTextRenderingMode renderingMode, double wordSpacing, double[] transform, double leading, double rise)
        {
            // Text state comes from items[0] only, so the list must not be empty or indexing
            // throws ArgumentOutOfRangeException.
            BitmapResolver.SearchNode(stream, (int)renderingMode, this.items[0].InsertToolbox.CharacterSpacing, this.items[0].InsertToolbox.HorizontalScaling, wordSpacing, leading, rise);

            BitmapResolver.SortAssistant(stream, fontKey, this.items[0].InsertToolbox.Size);

            // Width 0 writes the items with no added spacing; BitmapResolver.ReduceBookmark then
            // ends what the two calls above began.
            bool written = PublishTreeNode(stream, firstData, secondData, 0);

            BitmapResolver.ReduceBookmark(stream);
        }

        /// <summary>
        /// Walks the list from position 0 and returns null once it runs past the end, which ends
        /// the loops in ClearView and AddPackage.
        /// </summary>
        private class ItemIterator
        {
            protected List<ActivatorService> items;

            protected int position;

            internal ItemIterator(List<ActivatorService> items)
            {
                this.items = items;
                this.position = 0;
            }

            internal virtual ActivatorService Next()
            {
                ActivatorService item = null;

                if (position < items.Count)
                {
                    item = items[position++];
                }

                return item;
            }
        }

        private class ForwardIterator : ItemIterator
        {
            internal ForwardIterator(List<ActivatorService> items)
                : base(items)
            { }

        }

        /// <summary>
        /// Returns items in reverse order, except that each run of consecutive items whose
        /// JoinToolbar is 0 keeps its original order.
        /// </summary>
        private class ReverseIterator : ItemIterator
        {
            internal ReverseIterator(List<ActivatorService> items)
                : base(items)
            {
                // Works on a copy, so reversing never reorders the caller's list.
                this.items = new List<ActivatorService>();
                this.items.AddRange(items);
                this.items.Reverse();

                int index = 0;

                while (index < this.items.Count)
                {
                    // Example: A(1) B(0) C(0) D(1) becomes D C B A, then the run C B is reversed
                    // back, giving D B C A.
                    if (this.items[index].JoinToolbar == 0)
                    {
                        int end = index + 1;

                        while (end < this.items.Count && this.items[end].JoinToolbar == 0)
                        {
                            end++;
                        }

                        int count = end - index;

                        if (count > 1)
                        {
                            this.items.Reverse(index, count);
                        }

                        // Moves index to the run's last item; the index++ below then steps past
                        // the run.
                        index = index + count - 1;
                    }

                    index++;
                }
            }
        }
    }

    /// <summary>
    /// A line of items in the generatorDisposed list, which IncreaseFile appends to in order.
    /// </summary>
    internal class ReferenceLoader : PdfTextLine
    {
        protected List<ActivatorService> generatorDisposed;
        protected ActivatorService childVersion;
        protected int previousCaption;

        internal ReferenceLoader()
            : base(null)
        {
            generatorDisposed = new List<ActivatorService>();
            childVersion = null;
            previousCaption = -1;
        }

        internal override double SelectDatabase
        {
            get
            {
                double width = 0;

                int index = 0;

                // Full width of all items, each measured with PublishTreeNode(false), trailing
                // flagged items included.
                while (index < generatorDisposed.Count)
                {
                    width += generatorDisposed[index].PublishTreeNode(false);
                    index++;
                }

                return width;
            }
        }

        internal override bool PublishPartition
        {
            get
            {
                // True only if a flagged item lies between CloneView and UncheckPage, so flagged
                // items at the end do not count.
                int last = UncheckPage;

                for (int index = CloneView; index <= last; index++)
                {
                    if (generatorDisposed[index].UnregisterMethod == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal virtual int CloneView
        {
            get
            {
                return 0;
            }
        }

        internal virtual int UncheckPage
        {
            get
            {
                // Index of the last unflagged item: with flags [no, yes, yes] it returns 0, and if
                // every item is flagged or the list is empty it returns -1.
                int index = generatorDisposed.Count - 1;

                while (index >= 0 && generatorDisposed[index].UnregisterMethod == true)
                {
                    index--;
                }

                return index;
            }
        }

        internal override double QuoteEmulator
        {
            get
            {
                int index = UncheckPage;

                while (index >= 0 && generatorDisposed[index].UnregisterMethod == true)
                {
                    index--;
                }

                double width = 0;

                // Sums widths from index 0 up to the last unflagged item, so trailing flagged
                // items add nothing.
                for (int i = 0; i <= index; i++)
                {
                    width += generatorDisposed[i].PublishTreeNode(false);
                }

                return width;
            }
        }

        internal virtual ReferenceLoader PublishTreeNode()
        {
            // Base lines have no successor; ClearView gets new lines from what the line subclass
            // returns here.
            return null;
        }

        internal virtual void IncreaseFile(ActivatorService item)
        {
            generatorDisposed.Add(item);
        }

        internal override void AddPackage(Stream stream, byte[] firstData, byte[] secondData, double width)
        {
            double extraSpace = 0;

            int first = CloneView;

            int last = UncheckPage;

            // With a target width and at least one flagged item, the spare width is split evenly
            // over those items. Example: width 100, content 88, 3 flagged gives 4 each. Width then
            // becomes 0, so items get no width of their own.
            if (width > 0)
            {
                int spaceCount = 0;

                double contentWidth = 0;

                int j = first;

                while (j <= last)
                {
                    // Items whose UnregisterActivator equals ToolboxStream.generatorDisposed are
                    // skipped when measuring here and when writing below.
                    if (this.generatorDisposed[j].UnregisterActivator != ToolboxStream.generatorDisposed)
                    {
                        if (this.generatorDisposed[j].UnregisterMethod == true)
                        {
                            spaceCount++;
                        }

                        contentWidth += this.generatorDisposed[j].PublishTreeNode(true);
                    }

                    j++;
                }

                if (spaceCount > 0)
                {
                    extraSpace = (width - contentWidth) / spaceCount;

                    width = 0;
                }
            }

            double offset = 0;

            int i = first;

            while (i <= last)
            {
                if (this.generatorDisposed[i].UnregisterActivator != ToolboxStream.generatorDisposed)
                {
                    bool written = this.generatorDisposed[i].CloneView(stream, firstData, secondData, width);

                    offset += this.generatorDisposed[i].PublishTreeNode(true);

                    // Gaps are added only when extraSpace is above 0, so content wider than the
                    // target width gets no gaps; width has still been reset to 0 in that case.
                    if (this.generatorDisposed[i].UnregisterMethod == true && extraSpace > 0)
                    {
                        BitmapResolver.ResolveComponent(stream, extraSpace, 0);

                        offset += extraSpace;
                    }
                }
                i++;
            }

            // Passes the negative of the summed item advances plus added gaps, balancing the
            // offset built up over the line.
            BitmapResolver.ResolveComponent(stream, -offset, 0);
        }
    }
}
