/*
 * Models one table row and the collection that holds a table's rows. A row keeps its cells in a
 * collection bound to the row, along with a background, a split flag and explicit height limits
 * that fall back to the owning table's MinRowHeight and MaxRowHeight while left at 0.
 * PdfFlowTableRowCollection sets a row's Table when the row is inserted or set and clears it in
 * RemoveItem. AddRowWithCells turns arbitrary values into cells, choosing the cell type from each
 * value and from the table's DefaultCell.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Wpf;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represent a single row in the table.
    /// </summary>
    public class PdfFlowTableRow
    {
        /// <summary>
        /// Get structure element.
        /// </summary>
        protected PdfStructureElement structureElement;
        /// <summary>
        /// Owning table; it supplies the default min and max heights while this row's own values
        /// are 0.
        /// </summary>
        private PdfFlowTableContent tableValue;
        private PdfFlowTableCellCollection cells;
        private PdfBrush background;
        /// <summary>
        /// Explicit limits; 0 means unset, which makes the getters defer to the table.
        /// </summary>
        private double minHeight;
        private double maxHeight;
        /// <summary>
        /// Row-splitting flag exposed as EnableRowSplit; true by default.
        /// </summary>
        private bool isSplittable;
        private bool topConstraintValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFlowTableRow"/> class.
        /// </summary>
        public PdfFlowTableRow()
        {
            cells = new PdfFlowTableCellCollection(this);
            isSplittable = true;
            topConstraintValue = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFlowTableRow"/> class.
        /// </summary>
        /// <param name="cellContents">The cell contents.</param>
        public PdfFlowTableRow(params object[] cellContents) : this()
        {
            // Null entries are skipped rather than kept as empty cells, so later values shift
            // left; every other value becomes a string cell from ToString, e.g. (1, null, "x")
            // gives two cells, "1" and "x".
            if (cellContents != null)
            {
                for (int i = 0; i < cellContents.Length; i++)
                {
                    if (cellContents[i] != null)
                    {
                        cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the structure element.
        /// </summary>
        /// <value>The structure element.</value>
        public PdfStructureElement StructureElement
        {
            get
            {
                return structureElement;
            }
            set
            {
                structureElement = value;
            }
        }
        #region Properties

        /// <summary>
        /// True if any non-null cell reports SelectFunction; image and form XObject cells always
        /// report false. Once the result is true it cannot change back.
        /// </summary>
        internal bool RowSpanApplied
        {
            get
            {
                bool rp = false;
                int i = 0;

                while (i < cells.Count)
                {
                    if (cells[i] != null)
                    {
                        rp = rp || cells[i].SelectFunction;
                    }
                    i++;
                }
                return rp;
            }
        }

        /// <summary>
        /// Gets the parent table.
        /// </summary>
        public PdfFlowTableContent Table
        {
            get
            {
                return tableValue;
            }
            internal set
            {
                tableValue = value;
            }
        }

        /// <summary>
        /// Gets collection of cells of the row.
        /// </summary>
        public PdfFlowTableCellCollection Cells
        {
            get
            {
                return cells;
            }
        }

        /// <summary>
        /// Gets or sets the background of the row.
        /// </summary>
        public PdfBrush Background
        {
            get
            {
                return background;
            }
            set
            {
                background = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimal height of the row.
        /// </summary>
        public double MinHeight
        {
            // Returns the row's own value if positive, otherwise the table's MinRowHeight if the
            // row is attached, otherwise 0.
            get
            {
                if (minHeight > 0)
                {
                    return minHeight;
                }
                if (tableValue != null)
                {
                    return tableValue.MinRowHeight;
                }
                return minHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(140183));
                }

                // Validation compares with this row's own maxHeight field, not the table fallback;
                // e.g. with maxHeight 20, a value of 25 throws and 15 is accepted.
                if (value > maxHeight && maxHeight > 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(140252));
                }

                minHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum height of the row.
        /// </summary>
        public double MaxHeight
        {
            get
            {
                if (maxHeight > 0)
                {
                    return maxHeight;
                }
                if (tableValue != null)
                {
                    return tableValue.MaxRowHeight;
                }
                return maxHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(140337));
                }

                // Checked against the row's own minHeight field: with minHeight 10, setting 5
                // throws, and so does 0, so the maximum cannot be cleared while a minimum is set.
                if (value < minHeight)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(140406));
                }

                maxHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether row is splittable.
        /// </summary>
        /// <value><c>true</c> if row is splittable; otherwise, <c>false</c>.</value>
        public bool EnableRowSplit
        {
            get
            {
                return isSplittable;
            }
            set
            {
                isSplittable = value;
            }
        }

        internal bool TopConstraintValue
        {
            get
            {
                return topConstraintValue;
            }
            set
            {
                topConstraintValue = value;
            }
        }

        #endregion

        /// <summary>
        /// Copies the row's split flag, its own minHeight field, background and shared structure
        /// element, and copies each cell through SelectStore, keeping null slots so column
        /// positions match. The new row's maxHeight is 0, so the MinHeight setter cannot reject the
        /// value. The copy has no Table, so its height getters return only its own values until it
        /// is added to a collection.
        /// </summary>
        internal virtual PdfFlowTableRow CheckBuilder()
        {
            PdfFlowTableRow newRow = new PdfFlowTableRow();
            newRow.EnableRowSplit = isSplittable;
            newRow.MinHeight = minHeight;
            newRow.Background = background;
            newRow.StructureElement = structureElement;
            int i = 0;
            while (i < cells.Count)
            {
                if (cells[i] != null)
                {
                    newRow.Cells.Add(cells[i].SelectStore());
                }
                else
                {
                    newRow.Cells.Add((PdfFlowTableCell)null);
                }
                i++;
            }
            return newRow;
        }

        /// <summary>
        /// Makes sure the row has a structure element, creating one with a fixed type name on first
        /// use, and appends it under pageTag, which must not be null.
        /// </summary>
        internal void ReplaceFile(PdfStructureElement pageTag)
        {
            if (structureElement == null)
            {
                structureElement = new PdfStructureElement(MemoryInfo.BatchBuildMethod(140485));
            }

            pageTag.AppendChild(structureElement);
        }
    }

    /// <summary>
    /// Represents collection of table rows.
    /// </summary>
    public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
    {
        private PdfFlowTableContent tableValue;

        internal PdfFlowTableRowCollection(PdfFlowTableContent table)
        {
            tableValue = table;
        }

        /// <summary>
        /// Inserts the table row at the specified index.
        /// </summary>
        /// <param name="index">Insert index.</param>
        /// <param name="newItem">Item to insert.</param>
        protected override void InsertItem(int index, PdfFlowTableRow newItem)
        {
            // Attaches the row to this collection's table before storing it; Collection<T>.Add
            // also runs through here.
            newItem.Table = tableValue;
            base.InsertItem(index, newItem);
        }

        /// <summary>
        /// Replaces the table row the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">Replace item.</param>
        protected override void SetItem(int index, PdfFlowTableRow newItem)
        {
            newItem.Table = tableValue;
            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes the table row at the specified index.
        /// </summary>
        /// <param name="index">Index to remove.</param>
        protected override void RemoveItem(int index)
        {
            // Detaches the row before removal, so its height getters stop using the table's
            // defaults.
            this[index].Table = null;
            base.RemoveItem(index);
        }

        /// <summary>
        /// Removes all table rows from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
        }

        /// <summary>
        /// Adds empty row to the collection.
        /// </summary>
        /// <returns>New empty row.</returns>
        public PdfFlowTableRow Add()
        {
            // Creates an attached empty row; base.Add goes through InsertItem, which sets Table
            // again.
            PdfFlowTableRow row = new PdfFlowTableRow();
            row.Table = tableValue;
            base.Add(row);
            return row;
        }

        /// <summary>
        /// Adds the row with cells to the collection.
        /// </summary>
        /// <param name="cellContents">The cell contents.</param>
        /// <returns>New row with cells.</returns>
        public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
        {
            // Builds one cell per value, keeping positions, so a null becomes an empty string
            // cell. The first matching test wins: images and form XObjects first, then ready-made
            // cells, then flow content wrapped in a composite cell, then everything else as text.
            // Images, XObjects and text go through the table's CreateCell only when DefaultCell is
            // of that same type; otherwise a plain cell of the matching type is built.
            PdfFlowTableRow row = this.Add();
            if (cellContents != null)
            {
                // DefaultCell's type is checked once for the whole row, so tableValue must be set
                // whenever contents are given.
                bool isCellStringType = tableValue.DefaultCell is PdfFlowTableStringCell;
                bool isCellImageType = tableValue.DefaultCell is PdfFlowTableImageCell;
                bool isCellFormXObjectType = tableValue.DefaultCell is PdfFlowTableFormXObjectCell;

                for (int i = 0; i < cellContents.Length; i++)
                {
                    if (cellContents[i] == null)
                    {
                        row.Cells.Add(new PdfFlowTableStringCell());
                    }
                    else if (cellContents[i] is PdfImage)
                    {
                        if (isCellImageType)
                        {
                            row.Cells.Add(tableValue.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableImageCell((PdfImage)cellContents[i]));
                        }
                    }
                    else if (cellContents[i] is PdfFormXObject)
                    {
                        if (isCellFormXObjectType)
                        {
                            row.Cells.Add(tableValue.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableFormXObjectCell((PdfFormXObject)cellContents[i]));
                        }
                    }
                    else if (cellContents[i] is PdfFlowTableCell)
                    {
                        // A ready-made cell is added as the same instance, without copying.
                        row.Cells.Add(cellContents[i] as PdfFlowTableCell);
                    }
                    else if (cellContents[i] is PdfFlowContent)
                    {
                        PdfFlowTableCompositeCell cell = new PdfFlowTableCompositeCell();
                        cell.Content.Add(cellContents[i] as PdfFlowContent);
                        row.Cells.Add(cell);
                    }
                    else if (isCellStringType)
                    {
                        row.Cells.Add(tableValue.CreateCell(cellContents[i]));
                    }
                    else
                    {
                        // E.g. with a DefaultCell that is not a string cell, the value 42 becomes
                        // a string cell "42".
                        row.Cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }

            return row;
        }
    }
}
