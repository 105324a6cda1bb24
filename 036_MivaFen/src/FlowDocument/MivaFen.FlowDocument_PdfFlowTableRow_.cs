/*
 * Holds one table row: its cells, background, split permission, height limits and structure
 * element. The cell collection is created bound to this row, and PdfFlowTableRowCollection sets or
 * clears Table as rows are added, replaced or removed. MinHeight and MaxHeight fall back to the
 * table's row limits when the row's own value is 0. FindTemplate builds a copy whose cells come
 * from each cell's EnableTemplate. ReduceGroup puts the row's TR element under a parent element.
 */
using System;
using MivaFen.LogicalStructure;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents row of <see cref="PdfFlowTableContent"/>.
    /// </summary>
    public class PdfFlowTableRow
    {
        /// <summary>
        /// Logical structure element.
        /// </summary>
        protected PdfStructureElement structureElement;
        /// <summary>
        /// Owning table; it is read as the fallback source for the height limits.
        /// </summary>
        private PdfFlowTableContent table;
        private PdfFlowTableCellCollection cells;        
        private PdfBrush background;
        /// <summary>
        /// Own minimum height; 0 means use the table's MinRowHeight.
        /// </summary>
        private double minHeight;
        /// <summary>
        /// Own maximum height; 0 means use the table's MaxRowHeight.
        /// </summary>
        private double maxHeight;
        private bool enableRowSplit;
        private bool findComponent;

        /// <summary>
        /// Initializes new instance of the <see cref="PdfFlowTableRow"/> class.
        /// </summary>
        public PdfFlowTableRow()
        {
            this.cells = new PdfFlowTableCellCollection(this);
            // Rows may split across pages unless this is turned off.
            this.enableRowSplit = true;
            this.findComponent = false;
        }

        /// <summary>
        /// Initializes new instance of the <see cref="PdfFlowTableRow"/> class.
        /// </summary>
        /// <param name="cellContents">Row cell contents.</param>
        public PdfFlowTableRow(params object[] cellContents)
            : this()
        {
            if (cellContents != null)
            {
                for (int c = 0; c < cellContents.Length; c++)
                {
                    // Null entries are skipped, so later contents move one column left; each other
                    // entry becomes a string cell built from ToString.
                    if (cellContents[c] != null)
                    {
                        this.cells.Add(new PdfFlowTableStringCell(cellContents[c].ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets logical structure element of the row.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                return this.structureElement;
            }
            set
            {
                this.structureElement = value;
            }
        }

        internal bool SelectDisk
        {
            get
            {
                // True when any non-null cell reports ReplaceStream; image and form XObject cells
                // always report false.
                bool result = false;
                for (int c = 0; c < this.cells.Count; c++)
                {
                    if (this.cells[c] != null)
                    {
                        result = result || this.cells[c].ReplaceStream;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets a reference to a <see cref="PdfFlowTableContent"/> that row belongs to.
        /// </summary>
        public PdfFlowTableContent Table
        {
            get { return this.table; }
            internal set { this.table = value; }
        }

        /// <summary>
        /// Gets <see cref="PdfFlowTableCell"/>s of the row.
        /// </summary>
        public PdfFlowTableCellCollection Cells
        {
            get { return this.cells; }
        }

        /// <summary>
        /// Gets or sets background brush of the row.
        /// </summary>
        public PdfBrush Background
        {
            get { return this.background; }
            set { this.background = value; }
        }

        /// <summary>
        /// Gets or sets minimum height of the row.
        /// </summary>
        public double MinHeight
        {
            get
            {
                // The row's own value comes first, then the table's, then 0 when the row has no
                // table.
                if (this.minHeight > 0)
                {
                    return this.minHeight;
                }

                if (this.table != null)
                {
                    return this.table.MinRowHeight;
                }

                return this.minHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Checked only against the row's own maximum; a table-level maximum is not
                // considered.
                if (value > this.maxHeight && this.maxHeight > 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Minimum height is greater than maximum height");
                }

                this.minHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets maximum height of the row.
        /// </summary>
        public double MaxHeight
        {
            get
            {
                if (this.maxHeight > 0)
                {
                    return this.maxHeight;
                }

                if (this.table != null)
                {
                    return this.table.MaxRowHeight;
                }

                return this.maxHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Compared with the own minimum, so once a minimum is set a maximum of 0 is
                // refused: with a minimum of 10, setting 0 throws.
                if (value < this.minHeight)
                {
                    throw new ArgumentOutOfRangeException("value", "Maximum height is greater than minimum height");
                }

                this.maxHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether row can be split between two pages.
        /// </summary>
        public bool EnableRowSplit
        {
            get { return this.enableRowSplit; }
            set { this.enableRowSplit = value; }
        }

        internal bool FindComponent
        {
            get
            {
                return this.findComponent;
            }
            set
            {
                this.findComponent = value;
            }
        }

        internal virtual PdfFlowTableRow FindTemplate()
        {
            // MinHeight takes the raw own value, so 0 still falls back to the table. MaxHeight and
            // FindComponent keep their defaults, and the copy has no Table until it is added to a
            // collection.
            PdfFlowTableRow result = new PdfFlowTableRow();

            result.EnableRowSplit = this.enableRowSplit;
            result.MinHeight = this.minHeight;
            result.Background = this.background;
            result.StructureElement = this.structureElement;

            for (int c = 0; c < this.cells.Count; c++)
            {
                if (this.cells[c] != null)
                {
                    result.Cells.Add(this.cells[c].EnableTemplate());
                }
                else
                {
                    // Null cells stay as null entries, so cell positions match the source row.
                    result.Cells.Add((PdfFlowTableCell)null);
                }
            }

            return result;
        }

        internal void ReduceGroup(PdfStructureElement parent)
        {
            // The TR element is created once and reused; every call appends it to the given
            // parent.
            if (this.structureElement == null)
            {
                this.structureElement = new PdfStructureElement(Tags.TR);
            }

            parent.AppendChild(this.structureElement);
        }
    }
}
