/*
 * Holds a list of chunks and turns it into lines for layout, into one unbroken line, or into
 * drawing output. Left-to-right text pairs a DomainTable line with the forward MenuItemContext
 * cursor. Any other direction pairs a PackageSerializer line with the WindowTree cursor, which
 * reverses the order but keeps left-to-right runs in reading order. Drawing copies the chunks into
 * a plain DomainType line and renders them in list order, after writing text attributes and the
 * font taken from the first chunk.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Mono;
using System.Linq;

namespace MivaFen.Mono
{
    /// <summary>
    /// Contains a list of top level text and pdf chunks
    /// </summary>
    internal class ImageQueue : NetworkScope
    {
        #region Fields

        /// <summary>
        /// The chunk list
        /// </summary>
        private List<PackageSet> _items;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Construct a complex text from a list of text items
        /// </summary>
        /// <param name="items">text items list</param>
        /// <param name="direction">text direction</param>
        internal ImageQueue(List<PackageSet> items, PdfTextDirection direction)
            : base("", null)
        {
            // The list is stored by reference, so the chunks added or trimmed below also change
            // the caller's list.
            this._items = items;
            // Replaces the left-to-right default set by the base constructor; this object's own
            // string is empty and its font is null.
            this._textDirection = direction;
        }

        #endregion Constructors

        #region Properties

        internal List<PackageSet> DisableDevice
        {
            get { return this._items; }
        }

        #endregion Properties

        #region Methods

        #region Overrides

        internal override void DisconnectFile(PackageSet tItem)
        {
            this._items.Add(tItem);
        }

        /// <summary>
        /// Drops leading chunks that are blanks or forced breaks. It stops at the first chunk that
        /// is neither, and ends quietly on an empty list.
        /// </summary>
        internal override void AddOutline(char[] blanks)
        {
            while (this._items.Count > 0)
            {
                if (this._items[0].ResolveActivity != DatabaseLayout.FAST_BLANK
                    && this._items[0].ResolveActivity != DatabaseLayout.firstNode)
                    break;
                this._items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Does the same as the method above, but from the end of the list.
        /// </summary>
        internal override void ListPage(char[] blanks)
        {
            while (this._items.Count > 0)
            {
                if (this._items[this._items.Count - 1].ResolveActivity != DatabaseLayout.FAST_BLANK
                    && this._items[this._items.Count - 1].ResolveActivity != DatabaseLayout.firstNode)
                    break;
                this._items.RemoveAt(this._items.Count - 1);
            }
        }

        /// <summary>
        /// Calculates text items total width in points
        /// </summary>
        /// <returns>Total width in points</returns>
        internal override double DisposeMethod(double[] widths, bool atHome)
        {
            // The sum uses only the chunks and atHome, so an empty list gives 0.
            double w = 0;

            for (int i = 0; i < this._items.Count; i++)
                w += this._items[i].UncheckNode(atHome);

            return w;
        }

        /// <summary>
        /// Greedy wrap: a text chunk starts a new line when it is wider than the space left, unless
        /// it is the first on its line. Blank chunks never wrap. A forced break ends the line.
        /// Example at width 100 with text chunks 60, 30 and 20: space left goes 40, then 10. The 20
        /// chunk wraps, and the new line has 80 left.
        /// </summary>
        internal override PdfTextLineCollection SelectTreeNode(
            PdfStringLayoutOptions options)
        {
            List<PdfTextLine> lines = new List<PdfTextLine>();
            DomainType line = null;
            MenuItemCollection iterator = null;

            if (this._textDirection == PdfTextDirection.LeftToRight)
            {
                line = new DomainTable();
                iterator = new ImageQueue.MenuItemContext(this._items);
            }
            else
            {
                line = new PackageSerializer();
                iterator = new ImageQueue.WindowTree(this._items);
            }

            // Adding the first line before the loop means the result always holds at least one
            // line, even when there are no chunks. A trailing forced break likewise leaves an
            // empty last line.
            lines.Add(line);

            double remainingWidth = options.Width;
            bool firstItem = true;
            PackageSet item = null;
            while ((item = iterator.Register()) != null)
            {
                double itemWidth = item.UncheckNode(true);
                if (item.UncheckGroup) //is pdf chunk
                {
                    firstItem = false;
                    line.CloneTextFile(item);
                    remainingWidth -= itemWidth;

                    if (item.ResolveActivity == DatabaseLayout.firstNode) //forced
                    {
                        // Each line type creates a new line of its own kind, so wrapped lines keep
                        // the direction handling.
                        line = line.DeleteNode();
                        lines.Add(line);
                        remainingWidth = options.Width;
                        // After a forced break, the next text chunk is placed on the new line
                        // whatever its width.
                        firstItem = true;
                    }
                }
                else //is text
                {
                    if (itemWidth > remainingWidth && !firstItem) //wrap
                    {
                        line = line.DeleteNode();
                        lines.Add(line);
                        remainingWidth = options.Width;
                    }

                    line.CloneTextFile(item);
                    remainingWidth -= itemWidth;
                    firstItem = false;
                }
            }
            return new PdfTextLineCollection(lines);
        }

        /// <summary>
        /// Uses the same direction choice as layout, but puts every chunk on one line with no width
        /// limit.
        /// </summary>
        internal override PdfTextLine UncheckNode()
        {
            DomainType line = null;
            MenuItemCollection iterator = null;

            if (this._textDirection == PdfTextDirection.LeftToRight)
            {
                line = new DomainTable();
                iterator = new ImageQueue.MenuItemContext(this._items);
            }
            else
            {
                line = new PackageSerializer();
                iterator = new ImageQueue.WindowTree(this._items);
            }

            PackageSet item = null;
            while ((item = iterator.Register()) != null)
            {
                line.CloneTextFile(item);
            }

            return line;
        }

        internal override bool DeleteNode(System.IO.Stream writer, byte[] textColorCS, byte[] textColorCR,
            double lineWidth)
        {
            // The base line type appends chunks in list order with no direction reordering. A
            // positive lineWidth spreads the extra space over its blanks.
            DomainType line = new DomainType();
            for (int i = 0; i < this._items.Count; i++)
                line.CloneTextFile(this._items[i]);
            line.UncheckNode(writer, textColorCS, textColorCR, lineWidth);
            return false;
        }

        /// <summary>
        /// Reads the first chunk's font settings, so the list must not be empty. Passing width 0
        /// draws the chunks without justification spacing.
        /// </summary>
        internal override void CloneTextFile(System.IO.Stream writer, byte[] textColorCS, byte[] textColorCR,
            string fontName,
            PdfTextRenderingMode textMode, double charSpacing, double[] textColor,
            double size, double hScale)
        {
            //Set text attributes
            VectorLoader.PublishMenuItem(writer, (int)textMode, this._items[0].NavigateLine.CharacterSpacing,
                    this._items[0].NavigateLine.HorizontalScaling, charSpacing, size, hScale);

            //Set text font
            VectorLoader.GenerateContext(writer, fontName, this._items[0].NavigateLine.Size);

            //Write the text items
            this.DeleteNode(writer, textColorCS, textColorCR, 0);
            //Close the text item
            VectorLoader.DeleteMethod(writer);

        }
        #endregion Overrides

        #endregion Methods

        /// <summary>
        /// One-pass forward cursor: Register returns the next chunk, or null when none is left. It
        /// has no reset, and a null entry would end the walk early.
        /// </summary>
        private class MenuItemCollection
        {
            protected List<PackageSet> _items;
            protected int _index;

            internal MenuItemCollection(List<PackageSet> items)
            {
                this._items = items;
                this._index = 0;
            }

            internal virtual PackageSet Register()
            {
                PackageSet ret = null;
                if (_index < _items.Count)
                {
                    ret = _items[_index];
                    _index++;
                }
                return ret;
            }
        }

        /// <summary>
        /// Walks the chunks in stored order.
        /// </summary>
        private class MenuItemContext : ImageQueue.MenuItemCollection
        {
            internal MenuItemContext(List<PackageSet> items)
                : base(items)
            { }
        }

        /// <summary>
        /// Example: R1 R2 L1 L2 R3 is reversed to R3 L2 L1 R2 R1. The L2 L1 run is then flipped
        /// back, giving R3 L1 L2 R2 R1.
        /// </summary>
        private class WindowTree : ImageQueue.MenuItemCollection
        {
            internal WindowTree(List<PackageSet> items)
                : base(items)
            {
                // Works on a copy so the reversals leave the queue's own list untouched.
                this._items = new List<PackageSet>();
                this._items.AddRange(items);
                this._items.Reverse();

                //put runs of ltr items back into their logical order
                for (int i = 0; i < this._items.Count; i++)
                {
                    if (this._items[i].FindPlugin == PdfTextDirection.LeftToRight)
                    {
                        //gather up ltr items
                        int closePos = i + 1;
                        while (closePos < this._items.Count && this._items[closePos].FindPlugin == PdfTextDirection.LeftToRight)
                            closePos++;
                        int ltrLength = closePos - i;
                        if (ltrLength > 1)
                            this._items.Reverse(i, ltrLength);
                        // Moves to the run's last index so the loop's increment resumes right
                        // after the run.
                        i = i + ltrLength - 1;
                    }
                }
            }
        }
    };
}
