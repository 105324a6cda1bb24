/*
 * Stores a width × height grid of on/off cells, packed 32 per int, with each row padded to whole
 * ints. Cells are indexed by (x, y) for test, set, flip and clear. Whole rectangles can be filled
 * in one call. One row can be copied out into a TreeNodeFactory, and the grid can be rendered as
 * text one row per line.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.Android
{
    internal sealed class CommandLoader
    {
        /// <summary>
        /// Width in cells.
        /// </summary>
        internal int currentWindow;

        /// <summary>
        /// Height in rows.
        /// </summary>
        internal int managerLength;

        /// <summary>
        /// Ints per row, that is width divided by 32 and rounded up.
        /// </summary>
        internal int currentMessage;

        /// <summary>
        /// Packed cells in row-major order. Cell (x, y) is bit x &amp; 31 of element y *
        /// currentMessage + (x &gt;&gt; 5).
        /// </summary>
        internal int[] caption;
        internal CommandLoader(int dimension) : this(dimension, dimension) { }
        internal CommandLoader(int width, int height)
        {
            if (width < 1 || height < 1)
            {
                throw new ArgumentException(ReferenceFactory.SelectSymbol(79589));
            }
            this.currentWindow = width;
            this.managerLength = height;
            // Rounds up so partial words still get storage. For example, width 33 gives 1 + 1 = 2
            // ints per row, and width 32 gives exactly 1.
            int num = width >> 5;
            if ((width & 31) != 0)
            {
                num++;
            }
            currentMessage = num;
            caption = new int[num * height];
        }
        /// <summary>
        /// These single-cell accessors do no bounds checks. An x beyond the width but inside the
        /// row padding reads or writes unused bits, and anything further out can reach the next row
        /// or go past the array.
        /// </summary>
        internal bool IncreaseControl(int x, int y)
        {
            int num = (y * currentMessage) + (x >> 5);
            return ((uint)(caption[num] >> (x & 31)) & 1u) != 0;
        }
        internal void ViewQueue(int x, int y)
        {
            int num = (y * currentMessage) + (x >> 5);
            caption[num] |= 1 << (x & 31);
        }
        internal void ConnectStub(int x, int y)
        {
            int num = (y * currentMessage) + (x >> 5);
            caption[num] ^= 1 << (x & 31);
        }
        internal void ToggleView()
        {
            int num = caption.Length;
            for (int i = 0; i < num; i++)
            {
                caption[i] = 0;
            }
        }
        /// <summary>
        /// Sets every cell in the half-open rectangle [left, left+width) × [top, top+height). It
        /// rejects a negative origin, an empty size, or a rectangle that goes past the grid.
        /// </summary>
        internal void CloneLine(int left, int top, int width, int height)
        {
            if (top < 0 || left < 0)
            {
                throw new ArgumentException(ReferenceFactory.SelectSymbol(79372));
            }
            if (height < 1 || width < 1)
            {
                throw new ArgumentException(ReferenceFactory.SelectSymbol(79445));
            }
            int num = left + width;
            int num2 = top + height;
            if (num2 > this.managerLength || num > this.currentWindow)
            {
                throw new ArgumentException(ReferenceFactory.SelectSymbol(79518));
            }
            for (int j = top; j < num2; j++)
            {
                int num3 = j * this.currentMessage;
                for (int k = left; k < num; k++)
                {
                    this.caption[num3 + (k >> 5)] |= 1 << (k & 31);
                }
            }
        }
        /// <summary>
        /// Reuses the caller's row when it is at least as wide as the grid, and otherwise allocates
        /// a new one. Each packed int is handed over with its starting bit position (i &lt;&lt; 5).
        /// </summary>
        internal TreeNodeFactory ReduceSymbol(int y, TreeNodeFactory row)
        {
            if (row == null || row.ResolvePage() < this.currentWindow)
            {
                row = new TreeNodeFactory(this.currentWindow);
            }
            int num = y * currentMessage;
            for (int i = 0; i < currentMessage; i++)
            {
                row.ConnectStub(i << 5, caption[num + i]);
            }
            return row;
        }
        internal int HideDockingPane()
        {
            return currentWindow;
        }
        internal int SplitDomain()
        {
            return managerLength;
        }
        internal int ToggleStore()
        {
            int result = currentWindow;
            return result;
        }
        /// <summary>
        /// Renders one symbol per cell, chosen by whether the cell is set, and a newline after each
        /// row. The capacity is sized for height × (width + 1) characters.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder(managerLength * (currentWindow + 1));
            for (int i = 0; i < managerLength; i++)
            {
                for (int j = 0; j < currentWindow; j++)
                {
                    stringBuilder.Append(IncreaseControl(j, i) ? ReferenceFactory.SelectSymbol(79584) : ReferenceFactory.SelectSymbol(79579));
                }
                stringBuilder.Append('\n');
            }
            return stringBuilder.ToString();
        }
    }
}
