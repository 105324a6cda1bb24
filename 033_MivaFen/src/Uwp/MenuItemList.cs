/*
 * Describes an inclusive range inside an array of MethodEventArgs: the constructor takes the array
 * plus a start index (horizontalSplit) and an end index (verticalSplit), and the entry accessors
 * and length all read through those two indices. Other constructor values come back under
 * different property names, such as list as HorizontalLength and destination as IconType. Flags
 * starts at zero, and both Control references start at Control.lastData. FirstItem can link to
 * another MenuItemList, and UpdatedItems can hold a second array; both start null.
 */
using System;

namespace MivaFen.Uwp
{
    internal class MenuItemList
    {
        private MenuItemList firstItem;
        private MethodEventArgs[] items;
        private int horizontalSplit;
        private int verticalSplit;
        private int verticalLength;
        private int list;
        private int destination2;
        private int destination;
        private Control control;
        private Control firstHeaderControl;
        private MethodEventArgs[] updatedItems;

        internal MenuItemList(int list, MethodEventArgs[] items, int horizontalSplit, int verticalSplit, int destination, int verticalLength)
        {
            this.list = list;
            this.items = items;
            this.horizontalSplit = horizontalSplit;
            this.verticalSplit = verticalSplit;
            this.destination = destination;
            this.verticalLength = verticalLength;

            this.destination2 = 0;
            this.control = Control.lastData;
            this.firstHeaderControl = Control.lastData;
            this.updatedItems = null;

            this.firstItem = null;

        }

        #region ..Properties..

        internal MenuItemList FirstItem
        {
            get { return this.firstItem; }
            set { this.firstItem = value; }
        }

        /// <summary>
        /// Replacing the array leaves both split indices unchanged, so FirstEntry and LastEntry
        /// then index the new array with the old bounds.
        /// </summary>
        internal MethodEventArgs[] Items
        {
            get { return this.items; }
            set { this.items = value; }
        }

        internal int HorizontalSplit
        {
            get { return this.horizontalSplit; }
        }

        internal MethodEventArgs FirstEntry
        {
            get
            {
                // Null is returned only for a missing array; an index outside a non-null array
                // throws IndexOutOfRangeException instead.
                if (this.items == null)
                {
                    return null;
                }
                return this.items[this.horizontalSplit];
            }
        }

        internal int VerticalSplit
        {
            get { return this.verticalSplit; }
        }

        internal MethodEventArgs LastEntry
        {
            get
            {
                if (this.items == null)
                {
                    return null;
                }
                // Reads the inclusive end of the range, so it fails the same way as FirstEntry
                // when the index is beyond the array.
                return this.items[this.verticalSplit];
            }
        }

        internal int VerticalLength
        {
            // Computed from the split indices, not from the stored verticalLength field; the range
            // is inclusive, so horizontalSplit 2 and verticalSplit 5 give 5 - 2 + 1 = 4 entries.
            get { return this.verticalSplit - this.horizontalSplit + 1; }
        }

        internal int HorizontalLength
        {
            // Backed by the list value passed to the constructor, and it can be overwritten later.
            get { return this.list; }
            set { this.list = value; }
        }

        internal int Flags
        {
            get { return this.destination2; }
            set { this.destination2 = value; }
        }

        internal int IconType
        {
            get { return this.destination; }
            set { this.destination = value; }
        }

        internal Control IconLocationControl
        {
            get { return this.control; }
            set { this.control = value; }
        }

        internal Control IconContentControl
        {
            get { return this.firstHeaderControl; }
            set { this.firstHeaderControl = value; }
        }

        internal MethodEventArgs[] UpdatedItems
        {
            get { return this.updatedItems; }
            set { this.updatedItems = value; }
        }

        #endregion
    }
}
