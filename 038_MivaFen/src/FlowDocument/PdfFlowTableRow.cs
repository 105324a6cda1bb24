/*
 * Models table rows and the collection that holds them. A row stores its cells, background, height
 * limits and split flag, and falls back to its owning table's row height settings when its own are
 * unset. The row collection keeps each row's Table back-reference in step as rows are inserted,
 * replaced or removed. AddRowWithCells turns plain objects into cells of a fitting type, using the
 * table's default cell when its type matches. CreateCopy and AddStructureElement support layout
 * copying and tagging.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a row in flow table.
    /// </summary>
    public class PdfFlowTableRow
    {
        #region Fields
        /// <summary>
        /// Tagging element for the row. AddStructureElement creates a TR element when none is set.
        /// </summary>
        protected MivaFen.LogicalStructure.PdfStructureElement structureElement;
        /// <summary>
        /// Owning table, kept up to date by the row collection. MinHeight and MaxHeight fall back
        /// to it.
        /// </summary>
        private PdfFlowTableContent _table;
        private PdfFlowTableCellCollection _cells;
        private PdfBrush _background;
        /// <summary>
        /// A value of 0 means unset, and the getters then use the table's values.
        /// </summary>
        private double _minHeight;
        private double _maxHeight;
        private bool _canSplit;
        /// <summary>
        /// Set on rows produced as continuations of a row that did not fit.
        /// </summary>
        private bool _isContinuedFlag;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of PdfFlowTableRow class.
        /// </summary>
        public PdfFlowTableRow()
        {
            _cells = new PdfFlowTableCellCollection(this);
            _canSplit = true;
            _isContinuedFlag = false;
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableRow class.
        /// </summary>
        /// <param name="cellContents">Contents of row cells.</param>
        public PdfFlowTableRow(params object[] cellContents)
            : this()
        {
            // Null entries are skipped, so later values take the next free position. Every other
            // value becomes a string cell through ToString.
            if (cellContents != null)
            {
                for (var i = 0; i < cellContents.Length; i++)
                {
                    if (cellContents[i] != null)
                    {
                        _cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets and sets structure element corresponding to this row.
        /// </summary>
        public MivaFen.LogicalStructure.PdfStructureElement StructureElement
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

        internal bool ContainsImage
        {
            get
            {
                // True if any non-null cell reports an image. The collection may hold null cells.
                bool containsImage = false;

                for (int i = 0; i < _cells.Count; i++)
                {
                    if (_cells[i] != null)
                    {
                        containsImage = containsImage || _cells[i].ContainsImage;
                    }
                }

                return containsImage;
            }
        }

        /// <summary>
        /// Gets and sets table that contains this row.
        /// </summary>
        public PdfFlowTableContent Table
        {
            get
            {
                return _table;
            }
            internal set
            {
                _table = value;
            }
        }

        /// <summary>
        /// Gets row cells.
        /// </summary>
        public PdfFlowTableCellCollection Cells
        {
            get
            {
                return _cells;
            }
        }

        /// <summary>
        /// Gets and sets background of row cells.
        /// </summary>
        public PdfBrush Background
        {
            get
            {
                return _background;
            }
            set
            {
                _background = value;
            }
        }

        /// <summary>
        /// Gets and sets row min height.
        /// </summary>
        public double MinHeight
        {
            get
            {
                // The row's own value wins when positive. Otherwise the table's MinRowHeight is
                // used, or 0 when there is no table.
                if (_minHeight > 0)
                {
                    return _minHeight;
                }

                if (_table != null)
                {
                    return _table.MinRowHeight;
                }

                return _minHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Compared only against the row's own maximum, not the table fallback. A maximum
                // of 0 means there is no limit to check.
                if (value > _maxHeight && _maxHeight > 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _minHeight = value;
            }
        }

        /// <summary>
        /// Gets and sets row max height.
        /// </summary>
        public double MaxHeight
        {
            get
            {
                // The row's own value if positive, else the table's MaxRowHeight, else 0.
                if (_maxHeight > 0)
                {
                    return _maxHeight;
                }

                if (_table != null)
                {
                    return _table.MaxRowHeight;
                }

                return _maxHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Compared against the row's own minimum field. Because that field starts at 0,
                // the check matters only once MinHeight has been set.
                if (value < _minHeight)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _maxHeight = value;
            }
        }

        /// <summary>
        /// Gets and sets the value of row that allows splitting row across pages/columns.
        /// </summary>
        public bool EnableRowSplit
        {
            get
            {
                return _canSplit;
            }
            set
            {
                _canSplit = value;
            }
        }

        internal bool IsContinued
        {
            get
            {
                return _isContinuedFlag;
            }
            set
            {
                _isContinuedFlag = value;
            }
        }
        #endregion

        #region Internal methods
        internal virtual PdfFlowTableRow CreateCopy()
        {
            // Copies the raw minimum field, so a copy with no own value still falls back to its
            // table once added. The maximum height is not copied.
            var row = new PdfFlowTableRow();
            row.EnableRowSplit = _canSplit;
            row.MinHeight = _minHeight;
            row.Background = _background;
			row.StructureElement = structureElement;

            for (int i = 0; i < _cells.Count; i++)
            {
                if (_cells[i] != null)
                {
                    // Each cell is copied through its own CreateCopy. Null slots are kept so
                    // column positions stay the same.
                    row.Cells.Add(_cells[i].CreateCopy());
                }
                else
                {
                    row.Cells.Add(null);
                }
            }

            return row;
        }

        internal void AddStructureElement(MivaFen.LogicalStructure.PdfStructureElement parentStructureElement)
        {
            // Creates a TR element only when none is set, then attaches the row's element under
            // the given parent.
            if (structureElement == null)
            {
                structureElement = new MivaFen.LogicalStructure.PdfStructureElement("TR");
            }

            parentStructureElement.AppendChild(structureElement);
        }
        #endregion
    }

    /// <summary>
    /// Represents collection of PdfFlowTableRow objects.
    /// </summary>
    public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
    {
        #region Fields
        private PdfFlowTableContent _table;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of PdfFlowTableRowCollection class.
        /// </summary>
        /// <param name="table">Table that contains collection.</param>
        internal PdfFlowTableRowCollection(PdfFlowTableContent table)
        {
            _table = table;
        }
        #endregion

        #region Overrides
        protected override void InsertItem(int index, PdfFlowTableRow newItem)
        {
            // Keeps the back-reference so the row's height getters can fall back to the table.
            newItem.Table = _table;
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, PdfFlowTableRow newItem)
        {
            newItem.Table = _table;
            base.SetItem(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            // Clears the back-reference before removal, so the detached row uses only its own
            // height values.
            this[index].Table = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Adds new row to collection.
        /// </summary>
        /// <returns>Newly added row.</returns>
        public PdfFlowTableRow Add()
        {
            var row = new PdfFlowTableRow();
            // The table is assigned here and again by InsertItem when base.Add runs.
            row.Table = _table;
            base.Add(row);
            return row;
        }

        /// <summary>
        /// Adds new row to collection.
        /// </summary>
        /// <param name="cellContents">Contents of new row cells.</param>
        /// <returns>Newly added row.</returns>
        public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
        {
            var row = Add();

            if (cellContents != null)
            {
                // The default cell's type decides whether matching values go through the table's
                // CreateCell or become plain new cells.
                var tableContainsDefaultStringCells = _table.DefaultCell is PdfFlowTableStringCell;
                var tableContainsDefaultImageCells = _table.DefaultCell is PdfFlowTableImageCell;
                var tableContainsDefaultXObjectCells = _table.DefaultCell is PdfFlowTableFormXObjectCell;

                for (var i = 0; i < cellContents.Length; i++)
                {
                    if (cellContents[i] == null)
                    {
                        // A null value still gets an empty string cell, so the following values
                        // keep their columns.
                        row.Cells.Add(new PdfFlowTableStringCell());
                        continue;
                    }

                    // Checks run in a fixed order: image, form XObject, ready-made cell, other
                    // flow content, then anything else.
                    if (cellContents[i] is PdfImage)
                    {
                        if (tableContainsDefaultImageCells)
                        {
                            row.Cells.Add(_table.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableImageCell((PdfImage)cellContents[i]));
                        }
                        continue;
                    }

                    if (cellContents[i] is PdfFormXObject)
                    {
                        if (tableContainsDefaultXObjectCells)
                        {
                            row.Cells.Add(_table.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableFormXObjectCell((PdfFormXObject)cellContents[i]));
                        }
                        continue;
                    }

                    // Ready-made cells are added as they are, not copied.
                    if (cellContents[i] is PdfFlowTableCell)
                    {
                        row.Cells.Add(cellContents[i] as PdfFlowTableCell);
                        continue;
                    }

                    if (cellContents[i] is PdfFlowContent)
                    {
                        // Other flow content is wrapped in a new composite cell.
                        var compositeCell = new PdfFlowTableCompositeCell();
                        compositeCell.Content.Add(cellContents[i] as PdfFlowContent);
                        row.Cells.Add(compositeCell);
                        continue;
                    }

                    // Any remaining value becomes a string cell, built by the table when its
                    // default cell is a string cell and from ToString otherwise.
                    if (tableContainsDefaultStringCells)
                    {
                        row.Cells.Add(_table.CreateCell(cellContents[i]));
                    }
                    else
                    {
                        row.Cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }

            return row;
        }
        #endregion
    }
}
