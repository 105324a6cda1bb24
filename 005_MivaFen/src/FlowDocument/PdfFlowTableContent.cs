/*
 * Lays out and draws a table that can be broken across pages. SplitCommand resets the layout state
 * and builds a per-row map of spanned cells. SortCondition measures columns and rows and decides
 * how many rows fit into a given rectangle, and OpenNetwork then draws exactly that range of rows.
 * Repeated SortCondition calls continue from the row after the last one placed, and they split an
 * oversized row or a row-spanning cell when the leftover height allows. JoinQueue uses the same
 * pass to cut the table into a part that fits and a part that remains. Header rows live in a
 * separate table that shares the column array, is laid out and drawn at the top of every part, and
 * forwards its cell-draw events to the owner's handlers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Exceptions;
using MivaFen.LogicalStructure;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents table with ability to be drawn on separate pages.
    /// </summary>
    public class PdfFlowTableContent : PdfFlowContent
    {
        #region Data

        /// <summary>
        /// Separate table holding the header rows; it is laid out before the body in every
        /// SortCondition call and drawn first in OpenNetwork. It stays null in a table that was
        /// itself built as a header.
        /// </summary>
        PdfFlowTableContent _headerTable;
        /// <summary>
        /// These handlers are raised for this table's own cells; when this table is a header, its
        /// cells also raise the owner's handlers.
        /// </summary>
        EventHandler<PdfFlowTableCellDrawEventArgs> _beforeCellDraw;
        EventHandler<PdfFlowTableCellDrawEventArgs> _afterCellDraw;
        /// <summary>
        /// Column definitions; the header table is given this same array instance.
        /// </summary>
        PdfFlowTableColumn[] _columns;
        /// <summary>
        /// Working copy of _rows, rebuilt by SplitCommand. Row splitting replaces and inserts
        /// entries here while _rows keeps the rows as added, so _layoutRows, _rowHeights and
        /// _cellTree must stay aligned index by index.
        /// </summary>
        PdfFlowTableRowCollection _layoutRows;

        /// <summary>
        /// Computed width of each column in points from the last CalculateColumnWidths call,
        /// indexed like _columns.
        /// </summary>
        double[] _columnsWidth;
        /// <summary>
        /// Height of each layout row; InsertRowHeight grows it whenever a row is inserted into
        /// _layoutRows.
        /// </summary>
        double[] _rowHeights;
        /// <summary>
        /// One byte array per layout row with one entry per column: 0 is a free position, 1 a
        /// position covered by a spanned cell, 2 the top-left position of a spanned cell.
        /// </summary>
        List<byte[]> _cellTree;
        /// <summary>
        /// Every registered span, keyed by its top-left cell, with its position, extent and
        /// measured size; GetLayoutCell consults it before the per-row cell lists.
        /// </summary>
        Dictionary<PdfFlowTableCell, PdfFlowSplittedCellInfo> _spannedCells;
        /// <summary>
        /// Set only on a header table, to the table that owns it.
        /// </summary>
        PdfFlowTableContent _ownerTable;
        PdfFlowTableRowCollection _rows;
        double _minRowHeight;
        double _maxRowHeight;
        PdfFlowTableCell _defaultCell;
        PdfPen _border;
        PdfGraphicAlign _horizontalAlign;

        /// <summary>
        /// Parts laid out since the last SplitCommand; once this is above zero, later parts leave
        /// out the top margins.
        /// </summary>
        int _drawnPartsCount;
        /// <summary>
        /// Consecutive SortCondition calls that placed nothing. A success resets it, and it is
        /// checked when the first row of a part does not fit.
        /// </summary>
        int _failedAttempts;
        /// <summary>
        /// Inclusive range of layout rows placed by the latest SortCondition; OpenNetwork draws
        /// exactly these rows. A _lastRowIndex of -1 makes the next pass start at row 0.
        /// </summary>
        int _firstRowIndex;
        int _lastRowIndex;
  
        #endregion

        #region PdfFlowTableContent()

        /// <summary>
        /// Sets up the state that every constructor shares: an empty row collection, an empty span
        /// table, and a string default cell with inner margins of 1 on each side.
        /// </summary>
        protected PdfFlowTableContent()
        {
            _rows = new PdfFlowTableRowCollection(this);
            _spannedCells = new Dictionary<PdfFlowTableCell, PdfFlowSplittedCellInfo>();
            _defaultCell = new PdfFlowTableStringCell();
            _defaultCell.InnerMargins = new PdfFlowContentMargins(1);

            _drawnPartsCount = 0;
            _failedAttempts = 0;
            _horizontalAlign = PdfGraphicAlign.Near;
        }

        #endregion

        #region PdfFlowTableContent(int columnCount)
        /// <summary>
        /// Creates a new instance of the <see cref="PdfFlowTableContent"/> class.
        /// </summary>
        /// <param name="columnCount">A number of columns in a table.</param>
        /// <exception cref="ArgumentOutOfRangeException">columnCount is less than or equal to zero.</exception>
        public PdfFlowTableContent(int columnCount)
            : this()
        {
            // Zero or negative counts are rejected before any column is created.
            if (columnCount <= 0)
                throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(139794));

            _columns = new PdfFlowTableColumn[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                _columns[i] = new PdfFlowTableColumn();
                // Every column starts with an equal percentage of the table width, so the relative
                // widths add up to 100; for example, 4 columns get 25 each.
                _columns[i].Width = 100.00 / columnCount;
                _columns[i].WidthIsRelativeToTable = true;
            }

            _columnsWidth = new double[columnCount];
            // The header table receives the same column array and this table as its owner, so it
            // creates no header of its own.
            _headerTable = new PdfFlowTableContent(_columns, this);
        }
        #endregion

        #region PdfFlowTableContent(PdfFlowTableColumn[] columns)
        /// <summary>
        /// Creates a new instance of the <see cref="PdfFlowTableContent"/> class.
        /// </summary>
        /// <param name="columns">A collection of column defenitions.</param>
        /// <exception cref="ArgumentNullException">columns is null.</exception>
        /// <exception cref="ArgumentNullException">One the items of the <paramref name="columns" /> is null.</exception>
        public PdfFlowTableContent(PdfFlowTableColumn[] columns)
            : this(columns, null)
        {
        }
        #endregion

        #region PdfFlowTableContent(PdfFlowTableColumn[] columns, PdfFlowTableContent ownerTable)
        /// <exception cref="ArgumentNullException">columns is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">columns.Length is 0.</exception>
        /// <exception cref="ArgumentNullException">One the items of the <paramref name="columns" /> is null.</exception>
        private PdfFlowTableContent(PdfFlowTableColumn[] columns, PdfFlowTableContent ownerTable)
            : this()
        {
            // The columns are checked before any state is taken: null array, empty array, then
            // each item.
            if (columns == null)
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(139817));
            if (columns.Length == 0)
                throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(139832));

            // The index of the first null item is built into the exception message.
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i] == null)
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(139861) + i + SelectionResolver.NavigateProcess(73779));
            }

            _columns = columns;
            _columnsWidth = new double[columns.Length];
            // A table that has an owner is itself a header and gets no header table; only a
            // top-level table creates one.
            if (ownerTable == null)
                _headerTable = new PdfFlowTableContent(columns, this);
            _ownerTable = ownerTable;
        }
        #endregion

        /// <summary>
        /// Null except on a header table, where it returns the owning table.
        /// </summary>
        internal PdfFlowTableContent CloneDatabase
        {
            get { return _ownerTable; }
        }

        #region BeforeCellDraw

        /// <summary>
        /// Raised before cell drawing.
        /// </summary>
        public event EventHandler<PdfFlowTableCellDrawEventArgs> BeforeCellDraw
        {
            // Adds the handler with a compare-and-swap loop. The combined delegate is stored only
            // if the field still holds the value that was read; otherwise the loop retries with
            // the newer value, so concurrent subscriptions are not lost.
            add
            {
                EventHandler<PdfFlowTableCellDrawEventArgs> prev = _beforeCellDraw;
                EventHandler<PdfFlowTableCellDrawEventArgs> curr;
                do
                {
                    curr = prev;
                    EventHandler<PdfFlowTableCellDrawEventArgs> next = (EventHandler<PdfFlowTableCellDrawEventArgs>)System.Delegate.Combine(curr, value);
                    prev = System.Threading.Interlocked.CompareExchange(ref _beforeCellDraw, next, curr);
                }
                while (prev != curr);
            }
            // Same retry loop as add, built with Delegate.Remove.
            remove
            {
                EventHandler<PdfFlowTableCellDrawEventArgs> prev = _beforeCellDraw;
                EventHandler<PdfFlowTableCellDrawEventArgs> curr;
                do
                {
                    curr = prev;
                    EventHandler<PdfFlowTableCellDrawEventArgs> next = (EventHandler<PdfFlowTableCellDrawEventArgs>)System.Delegate.Remove(curr, value);
                    prev = System.Threading.Interlocked.CompareExchange(ref _beforeCellDraw, next, curr);
                }
                while (prev != curr);
            }
        }

        #endregion

        #region AfterCellDraw

        /// <summary>
        /// Raised after cell drawing.
        /// </summary>
        public event EventHandler<PdfFlowTableCellDrawEventArgs> AfterCellDraw
        {
            // Same compare-and-swap pattern as the BeforeCellDraw accessors.
            add
            {
                EventHandler<PdfFlowTableCellDrawEventArgs> prev = _afterCellDraw;
                EventHandler<PdfFlowTableCellDrawEventArgs> curr;
                do
                {
                    curr = prev;
                    EventHandler<PdfFlowTableCellDrawEventArgs> next = (EventHandler<PdfFlowTableCellDrawEventArgs>)System.Delegate.Combine(curr, value);
                    prev = System.Threading.Interlocked.CompareExchange(ref _afterCellDraw, next, curr);
                }
                while (prev != curr);
            }
            remove
            {
                EventHandler<PdfFlowTableCellDrawEventArgs> prev = _afterCellDraw;
                EventHandler<PdfFlowTableCellDrawEventArgs> curr;
                do
                {
                    curr = prev;
                    EventHandler<PdfFlowTableCellDrawEventArgs> next = (EventHandler<PdfFlowTableCellDrawEventArgs>)System.Delegate.Remove(curr, value);
                    prev = System.Threading.Interlocked.CompareExchange(ref _afterCellDraw, next, curr);
                }
                while (prev != curr);
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets a column definitions.
        /// </summary>
        public PdfFlowTableColumn[] Columns
        {
            get { return _columns; }
            internal set { _columns = value; }
        }

        /// <summary>
        /// Column widths computed by the last layout pass, not the definitions held in Columns.
        /// </summary>
        internal double[] UpdateVector
        {
            get { return _columnsWidth; }
        }

        /// <summary>
        /// Returns the header table itself, whose Rows back HeaderRows.
        /// </summary>
        internal PdfFlowTableContent ReplaceStore
        {
            get { return _headerTable; }
        }

        /// <summary>
        /// Gets a collection of header rows.
        /// </summary>
        /// <remarks>Header row is a table row that will repeat on each page the table is drawn.</remarks>
        public PdfFlowTableRowCollection HeaderRows
        {
            get { return _headerTable.Rows; }
        }

        /// <summary>
        /// Gets a collection of table rows.
        /// </summary>
        public PdfFlowTableRowCollection Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Gets or sets the minimum table row height. If row height is less than MinRowHeight, the following row setting is used: <br/>
        /// 1. If one of the row cells has the <c>MinHeight</c> property greater than 0, use it. <br/>
        /// 2. Default height == 1 pixel.
        /// </summary>
        public double MinRowHeight
        {
            get { return _minRowHeight; }
            set
            {
                // Negative values are rejected; zero is allowed.
                if (value < 0)
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(139267));

                _minRowHeight = value;
            }
        }

        public double MaxRowHeight
        {
            get { return _maxRowHeight; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(139292));

                _maxRowHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets a default table cell.
        /// </summary>
        public PdfFlowTableCell DefaultCell
        {
            get { return _defaultCell; }
            set { _defaultCell = value; }
        }

        /// <summary>
        /// Gets or sets table borders.
        /// </summary>
        public PdfPen Border
        {
            get { return _border; }
            set { _border = value; }
        }

        /// <summary>
        /// Get or sets a horizontal alignment of a table.
        /// </summary>
        public PdfGraphicAlign HorizontalAlign
        {
            get { return _horizontalAlign; }
            set { _horizontalAlign = value; }
        }

        /// <summary>
        /// Creates a cell of the same kind as DefaultCell with its settings copied and puts
        /// cellContent in it. A string cell takes cellContent.ToString() when cellContent is not
        /// null, otherwise the default's text. Image and form cells take cellContent only when it
        /// is a PdfImage or a PdfFormXObject; otherwise they keep what their copy constructor gave
        /// them.
        /// </summary>
        public PdfFlowTableCell CreateCell(object cellContent)
        {
            // A null default cell leaves no template to copy, so creation fails with a layout
            // exception.
            if (_defaultCell == null)
                throw new PdfInvalidFlowLayoutException(SelectionResolver.NavigateProcess(139317));

            PdfFlowTableCell cell = null;
            PdfFlowTableStringCell cellString = _defaultCell as PdfFlowTableStringCell;
            if (cellString != null)
            {
                PdfFlowTableStringCell c = new PdfFlowTableStringCell();

                c.Background = cellString.Background;
                c.Color = cellString.Color;
                c.Content = cellString.Content;
                c.Font = cellString.Font;
                c.HorizontalAlign = cellString.HorizontalAlign;
                c.JoinProject = cellString.JoinProject;
                c.VerticalAlign = cellString.VerticalAlign;
                c.SelectVector = cellString.SelectVector;
                // The margins are built anew from the default's margins, so changing one cell's
                // margins does not change the default cell's margins.
                c.InnerMargins = new PdfFlowContentMargins(cellString.InnerMargins);
                c.Multiline = cellString.Multiline;
                c.ForceLongWordsWrap = cellString.ForceLongWordsWrap;
                c.TextDirection = cellString.TextDirection;

                if (cellContent != null)
                {
                    c.Content = cellContent.ToString();
                }

                cell = c;
            }

            else 
            {
                PdfFlowTableImageCell cellImage = _defaultCell as PdfFlowTableImageCell;
                if (cellImage != null)
                {
                    PdfFlowTableImageCell c = new PdfFlowTableImageCell(cellImage);
                    PdfImage image = cellContent as PdfImage;

                    if (image != null)
                    {
                        c.Content = image;
                    }

                    cell = c;
                }

                else 
                {
                    PdfFlowTableFormXObjectCell formXObjectCell = _defaultCell as PdfFlowTableFormXObjectCell;
                    if(formXObjectCell != null)
                    {
                        PdfFlowTableFormXObjectCell c = new PdfFlowTableFormXObjectCell(formXObjectCell);
                        PdfFormXObject formXObject = cellContent as PdfFormXObject;

                        if(formXObject != null)
                        {
                            c.Content = formXObject;
                        }

                        cell = c;
                    }
                }
            }

            // A fresh borders object is filled member by member from the default's borders, so the
            // new cell and the default cell do not share one borders instance.
            if (_defaultCell.Borders != null)
            {
                cell.Borders = new PdfFlowContentBorders();
                cell.Borders.Top = _defaultCell.Borders.Top;
                cell.Borders.BatchBuildTreeNode = _defaultCell.Borders.BatchBuildTreeNode;
                cell.Borders.Bottom = _defaultCell.Borders.Bottom;
                cell.Borders.DisableDrive = _defaultCell.Borders.DisableDrive;
                cell.Borders.Left = _defaultCell.Borders.Left;
                cell.Borders.DisconnectPartition = _defaultCell.Borders.DisconnectPartition;
                cell.Borders.Right = _defaultCell.Borders.Right;
                cell.Borders.UpdateOptions = _defaultCell.Borders.UpdateOptions;
            }

            return cell;
        }

        /// <summary>
        /// Gets the content height when drawn at specified width.
        /// </summary>
        /// <param name="width">Content width.</param>
        /// <returns>Content height.</returns>
        /// 
        public override double GetContentHeight(double width)
        {
            // The result is cached per width in the base fields; only a different width reruns the
            // layout.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;
                double top = 0;

                PdfVisualRectangle[] rects = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
                // Runs a full fresh layout pass with an effectively unlimited height, so normally
                // every row fits and rects[2] holds the whole height, including margins and header
                // rows. This resets and advances the layout state, so a later drawing pass needs
                // its own SplitCommand first, as JoinQueue does.
                SplitCommand();
                this.SortCondition(0, 0, width, 999999999, rects, ref top);

                contentHeight = rects[2].Height;
            }
            return contentHeight;
        }

        /// <summary>
        /// Cuts the table at the available area into a part that fits and the remainder. A
        /// SortCondition result of -1 puts the whole table in parts[1], and 1 puts it whole in
        /// parts[0]. A result of 0 builds two new tables from the rows up to _lastRowIndex and the
        /// rows after it.
        /// </summary>
        internal override PdfFlowContent[] JoinQueue(double availableWidth, double availableHeight)
        {
            PdfFlowContent[] parts = new PdfFlowContent[2];

            PdfVisualRectangle[] rects = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
            double top = 0;

            // Starts from a fresh layout so that the rows that fit are counted from row 0.
            SplitCommand();
            int drawnRows = SortCondition(0, 0, availableWidth, availableHeight, rects, ref top);

            if (drawnRows == -1)
            {
                parts[0] = null;
                parts[1] = this;
            }

            else if (drawnRows == 0)//content remains, split this table
            {
                // The first part copies the style, header rows and named destination. Its bottom
                // margins are zeroed so that the cut edge has no bottom gap.
                PdfFlowTableContent part1 = new PdfFlowTableContent(_columns);
                part1.DefaultCell = _defaultCell;
                part1.Background = this.Background;
                part1.Border = _border;
                part1.MinRowHeight = this.MinRowHeight;
                part1.DestinationName = this.DestinationName;
                for (int i = 0; i < this.HeaderRows.Count; i++)
                {
                    part1.HeaderRows.Add(this.HeaderRows[i]);
                }

                if (this.OuterMargins != null)
                {
                    part1.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
                    part1.OuterMargins.Bottom = 0;
                }

                if (this.InnerMargins != null)
                {
                    part1.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
                    part1.InnerMargins.Bottom = 0;
                }

                for (int i = 0; i <= _lastRowIndex; i++)
                {
                    // Rows come from _layoutRows, which already holds any row parts created by the
                    // split, rather than from Rows.
                    part1.Rows.Add(_layoutRows[i].SplitBookmark());
                }

                // The second part gets the same style and header rows but zero top margins, so it
                // continues flush at the top of the next area. DestinationName is set only on the
                // first part.
                PdfFlowTableContent part2 = new PdfFlowTableContent(_columns);
                part2.DefaultCell = _defaultCell;
                part2.Background = this.Background;
                part2.Border = _border;
                part2.MinRowHeight = this.MinRowHeight;

                for (int i = 0; i < this.HeaderRows.Count; i++)
                {
                    part2.HeaderRows.Add(this.HeaderRows[i]);
                }

                if (this.OuterMargins != null)
                {
                    part2.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
                    part2.OuterMargins.Top = 0;
                }

                if (this.InnerMargins != null)
                {
                    part2.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
                    part2.InnerMargins.Top = 0;
                }

                for (int i = _lastRowIndex + 1; i < this._layoutRows.Count; i++)
                {
                    part2.Rows.Add(_layoutRows[i].SplitBookmark());
                }

                parts[0] = part1;
                // Both parts share this table's structure element, so the structure tree sees them
                // as one table.
                part1.StructureElement = this.structureElement; 
                parts[1] = part2;
                part2.StructureElement = this.structureElement; 
            }

            else
            {
                parts[0] = this;
                parts[1] = null;
            }

            return parts;
        }

        /// <summary>
        /// Resets layout to the start. It prepares the header table with this table's background
        /// and border, clears the part counter and row range, seeds row heights from each row's
        /// MinHeight, copies Rows into a new _layoutRows and rebuilds the span map. It must run
        /// before the first SortCondition of a layout, because SortCondition expects these arrays
        /// to match _layoutRows.
        /// </summary>
        internal override void SplitCommand()
        {
            if (_headerTable != null)
            {
                if (_headerTable.Rows.Count > 0)
                {
                    _headerTable.Background = this.Background;
                    _headerTable.Border = _border;
                    _headerTable.SplitCommand();
                }
            }

            _drawnPartsCount = 0;
            _firstRowIndex = 0;
            // With _lastRowIndex at -1, the next SortCondition starts at row 0.
            _lastRowIndex = -1;

            _rowHeights = new double[_rows.Count];
            for (int i = 0; i < _rowHeights.Length; i++)
            {
                _rowHeights[i] = _rows[i].MinHeight;
            }

            _layoutRows = new PdfFlowTableRowCollection(this);
            for (int i = 0; i < this._rows.Count; i++)
            {
                _layoutRows.Add(_rows[i]);
            }

            BuildCellTree();
        }

        /// <summary>
        /// Places as many layout rows as fit, starting after the last row placed by the previous
        /// call. availableWidth and availableHeight act as the left and top of the target area, and
        /// finalRectWidth and finalRectHeight as its size. It fills rectangles with the cell area,
        /// the background area and the outer box, and stores the used height in syncObject. It
        /// returns 1 when all rows are placed, 0 when rows remain, and -1 when nothing could be
        /// placed.
        /// </summary>
        internal override int SortCondition(double availableWidth, double availableHeight, double finalRectWidth, double finalRectHeight, PdfVisualRectangle[] rectangles, ref double syncObject)

        {
            double headerRowsHeight = 0;
            double actualAvailableHeight = finalRectHeight;

            if (_headerTable != null)
            {
                if (_headerTable.Rows.Count > 0)
                {
                    // The header is laid out from scratch on every call with this table's margins
                    // but no bottom margin; from the second part on, it also has no top margin.
                    _headerTable.SplitCommand();
                    _headerTable.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
                    _headerTable.OuterMargins.Bottom = 0;
                    _headerTable.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
                    _headerTable.InnerMargins.Bottom = 0;

                    if (_drawnPartsCount > 0)
                    {
                        _headerTable.OuterMargins.Top = 0;
                        _headerTable.InnerMargins.Top = 0;
                    }

                    // The header must fit whole; if it does not, nothing of the body is placed and
                    // the attempt counts as failed.
                    if(_headerTable.SortCondition(availableWidth, availableHeight, finalRectWidth, finalRectHeight, rectangles, ref syncObject) != 1)
                    {
                        _failedAttempts++;
                        return -1;
                    }

                    // The header height is taken off the room left for rows and added back to the
                    // total after the row loop.
                    actualAvailableHeight -= rectangles[2].Height;
                    headerRowsHeight = rectangles[2].Height;
                }
            }

            // Continues after the previous part; on the first call after SplitCommand this is 0.
            _firstRowIndex = _lastRowIndex + 1;

            // Columns get the target width less the outer and inner left and right margins; for
            // example, a width of 500 with outer 10 and inner 5 on each side leaves 470.
            double actualAvailableWidth = finalRectWidth - (this.OuterMargins.Left + this.OuterMargins.Right) - (this.InnerMargins.Left + this.InnerMargins.Right);

            double tableWidth = CalculateColumnWidths(actualAvailableWidth);
            // Row heights are recomputed only from _firstRowIndex onward; rows that were already
            // placed keep their values.
            CalculateRowHeights(actualAvailableHeight);

            double totalTableHeight = this.OuterMargins.Top + this.InnerMargins.Top;
            // Top margins count here only for the first part of a table without header rows. With
            // a header they are already inside headerRowsHeight, which is added after the loop.
            if (_drawnPartsCount > 0 || _headerTable != null && _headerTable.Rows.Count > 0)
            {
                totalTableHeight = 0;
            }

            int currWidthIndex = 0;
            double currentRowHeight = 0;

            int lastIndex = 0;
            bool forcePlacement = false;
            bool forceStop = false;

            for (currWidthIndex = this._firstRowIndex; currWidthIndex < this._layoutRows.Count; currWidthIndex++)
            {
                lastIndex = currWidthIndex;

                currentRowHeight = _rowHeights[currWidthIndex];
                // A row overflows when it passes the limit by more than 0.001, which tolerates
                // rounding in the accumulated heights.
                if (totalTableHeight + currentRowHeight - actualAvailableHeight > 0.001)
                {
                    // A first row that still does not fit after two earlier failed attempts stops
                    // the layout with an exception instead of returning -1 again.
                    if (currWidthIndex == _firstRowIndex && _failedAttempts > 1)
                    {
                        throw new PdfInvalidFlowLayoutException(SelectionResolver.NavigateProcess(139426));
                    }
                    double remainedHeight = actualAvailableHeight - totalTableHeight;
                    // A row is split only when the leftover height is greater than the row's
                    // MinHeight and the row allows splitting. For example, 50 left for a row that
                    // needs 120 and has MinHeight 20 tries a split at 50.
                    if (remainedHeight > _layoutRows[currWidthIndex].MinHeight && _layoutRows[currWidthIndex].EnableRowSplit)
                    {
                        PdfFlowTableRow[] rowParts = ResolveAssistant(_layoutRows[currWidthIndex], remainedHeight);
                        if (rowParts[0] != null)
                        {
                            // The upper part takes exactly the leftover height. The lower part is
                            // inserted below with height 0, which the next pass recalculates, and
                            // with a copy of the row's span map, keeping the three row-indexed
                            // structures aligned.
                            _rowHeights[currWidthIndex] = remainedHeight;

                            this.DuplicateCellTreeRow(currWidthIndex);
                            this.InsertRowHeight(currWidthIndex + 1, 0);

                            _layoutRows[currWidthIndex] = rowParts[0];
                            _layoutRows.Insert(currWidthIndex + 1, rowParts[1]);

                            // Marks the area as used up so that no further row is added after the
                            // upper part.
                            totalTableHeight = actualAvailableHeight;

                            forceStop = true;
                            //track the last row that was split to force that row to other rectangles
                            currWidthIndex++;
                        }
                    }

                    // Spanned cells that cross the break row are cut as well; a true result lets
                    // the row be placed even when no row split happened.
                    if (_layoutRows[currWidthIndex].MinHeight < remainedHeight)
                    {
                        forcePlacement = this.SplitSpannedCells(lastIndex, forceStop, remainedHeight);
                    }

                    // Stops here unless the span cut placed the row without a row split; in that
                    // case, stepping one further includes the row at lastIndex in this part.
                    if (forcePlacement == false || forceStop == true)
                    {
                        break;
                    }

                    //forcePlacement == true && forceStop == false
                    currWidthIndex++;
                    break;
                }
                else
                {
                    totalTableHeight += currentRowHeight;
                }
            }

            totalTableHeight += headerRowsHeight;

            // Nothing placed while rows remain means this area is too small; an empty table still
            // gets rectangles for its margins.
            if (currWidthIndex == this._firstRowIndex)//no rows are drawn
            {
                if (_layoutRows.Count > 0)
                {
                    _failedAttempts++;
                    return -1; //can't draw even skipping
                }
            }

            // Full table width, including all margins, used only to compute the alignment offset.
            double actualTableWidth = tableWidth + this.InnerMargins.Left + this.InnerMargins.Right + this.OuterMargins.Left + this.OuterMargins.Right;

            double startX = 0;
            // With a 500-wide area and a 420-wide table: Near starts at 0, Center at 40 (never
            // less than the left outer plus inner margin), and Far at 80.
            switch (_horizontalAlign)
            {
                case PdfGraphicAlign.Near:
                    startX = 0;
                    break;
                case PdfGraphicAlign.Center:
                    startX = (finalRectWidth - actualTableWidth) / 2;
                    if (startX < (this.InnerMargins.Left + this.OuterMargins.Left)) startX = this.InnerMargins.Left + this.OuterMargins.Left;
                    break;
                case PdfGraphicAlign.Far:
                    startX = (finalRectWidth - actualTableWidth);
                    break;
            }

            // rectangles[0] is the cell area inside both margins; its left edge adds the alignment
            // offset and both left margins.
            rectangles[0].Left = availableWidth + startX + this.OuterMargins.Left + this.InnerMargins.Left;
            rectangles[0].Top = availableHeight;
            rectangles[0].Width = tableWidth;
            rectangles[0].Height = totalTableHeight;

            // Only the first part begins with top margins, so only then is the cell area moved
            // down and shortened by them.
            if (_drawnPartsCount == 0)
            {
                rectangles[0].Top += this.OuterMargins.Top + this.InnerMargins.Top;
                rectangles[0].Height -= this.OuterMargins.Top + this.InnerMargins.Top;
            }

            // rectangles[1] is the area inside the outer margins; OpenNetwork fills it with the
            // background.
            rectangles[1].Left = availableWidth + startX + this.OuterMargins.Left;
            rectangles[1].Top = availableHeight;
            rectangles[1].Width = tableWidth + this.InnerMargins.Left + this.InnerMargins.Right;
            rectangles[1].Height = totalTableHeight;

            if (_drawnPartsCount == 0)
            {
                rectangles[1].Top += this.OuterMargins.Top;
                rectangles[1].Height -= this.OuterMargins.Top;
            }

            // rectangles[2] is the whole box including the outer margins; its height is the space
            // this part uses.
            rectangles[2].Left = availableWidth + startX;
            rectangles[2].Top = availableHeight;
            rectangles[2].Width = tableWidth + this.InnerMargins.Left + this.InnerMargins.Right + this.OuterMargins.Left + this.OuterMargins.Right;
            rectangles[2].Height = totalTableHeight;

           syncObject = totalTableHeight;

            // Records success: later parts skip top margins, failures reset, and OpenNetwork will
            // draw _firstRowIndex through currWidthIndex - 1.
            _drawnPartsCount++;
            _failedAttempts = 0;
            _lastRowIndex = currWidthIndex - 1;

            // Rows remain, so the bottom margins belong to a later part.
            if (currWidthIndex < this._layoutRows.Count)// content remains
            {
                return 0;
            }

            //we draw the whole content here. At this point we have to take account for the bottom margin

            rectangles[1].Height += this.InnerMargins.Bottom;
            // Bottom margins are added only to the last part and clipped so that the rectangles
            // never exceed the target height.
            if (rectangles[1].Height > finalRectHeight)
            {
                rectangles[1].Height = finalRectHeight;
            }

            rectangles[2].Height += this.InnerMargins.Bottom + this.OuterMargins.Bottom;
            if (rectangles[2].Height > finalRectHeight)
            {
                rectangles[2].Height = finalRectHeight;
            }

            syncObject = rectangles[2].Height;
            return 1;
        }

        /// <summary>
        /// Draws the rows chosen by the latest SortCondition into the rectangles that call
        /// produced, so it must follow that call. The background comes first, then the header
        /// table, then each placed row cell by cell from left to right.
        /// </summary>
        internal override void OpenNetwork(PdfGraphics canvas, double availableWidth, double availableHeight, double finalRectWidth, double finalRectHeight, PdfVisualRectangle[] rects)
        { 
			// The canvas's SplitBookmark is taken as the page; that page goes to the named
			// destination, to the content hooks and to every cell event.
			PdfPage page = canvas.SplitBookmark as PdfPage;
            AddNamedDestination(page, rects[0].Top);
            OnBeforeContentDraw(page, rects);

            //render table background
            if (this.Background != null)
            {
                // When a structure element exists, the background is wrapped as artifact content
                // so that it stays out of the tagged content.
                if(this.structureElement != null)
                {
                    canvas.BeginArtifactMarkedContent();
                }
                canvas.DrawRectangle(this.Background, rects[1].Left, rects[1].Top, rects[1].Width, rects[1].Height);

                if(this.structureElement != null)
                {
                    canvas.EndMarkedContent();
                }
            }

            double offset = 0;
            if (_headerTable != null)
            {
                if (_headerTable.Rows.Count > 0)
                {
                    // The header draws itself into the same rectangles. offset is the header
                    // height without its margins, so the body rows start right below the header
                    // rows.
                    _headerTable.OpenNetwork(canvas, availableWidth, availableHeight, finalRectWidth, finalRectHeight, rects);
                    offset = _headerTable.GetContentHeight(finalRectWidth, true);
                    offset -= _headerTable.OuterMargins.Top + _headerTable.OuterMargins.Bottom + _headerTable.InnerMargins.Top + _headerTable.InnerMargins.Bottom;
                }
            }

            //render table rows
            PdfFlowTableCell nextCell = null;
            int currRow;
            int currCell;
            double cellWidth;

            double top = rects[0].Top + offset;
            double cellHeight = 0;

            // cellWidth is the running x position, reset to the cell area's left edge for each
            // row.
            for (currRow = this._firstRowIndex; currRow <= this._lastRowIndex; currRow++)
            {
                cellWidth = rects[0].Left;

                cellHeight = _rowHeights[currRow];

                for (currCell = 0; currCell < this._columns.Length; currCell++)
                {
                    // GetLayoutCell returns null at positions covered by a span. These are
                    // skipped, but x still advances by their column width.
                    nextCell = GetLayoutCell(currRow, currCell);
                    if (nextCell != null)
                    {
                        //update cell rect if needed
                        double cellActualWidth = _columnsWidth[currCell];
                        double cellActualHeight = cellHeight;

                        PdfFlowSplittedCellInfo info = null;
                        // A spanned cell is drawn once at its top-left position, with the width
                        // and height measured across all the columns and rows it covers.
                        if (_spannedCells.ContainsKey(nextCell))
                        {
                            info = _spannedCells[nextCell];
                            cellActualWidth = info.Width;
                            cellActualHeight = info.Height;
                        }

                        if (_beforeCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs eventArgs = new PdfFlowTableCellDrawEventArgs(page, nextCell);
                            eventArgs.CellBounds = new PdfVisualRectangle(cellWidth, top, cellActualWidth, cellActualHeight);
                            _beforeCellDraw(this, eventArgs);
                        }

                        // A header table has an owner; the owner's handlers see the header cells
                        // too, with the header table as sender.
                        if (this._ownerTable != null && this._ownerTable._beforeCellDraw != null)
                        {

                            PdfFlowTableCellDrawEventArgs eventArgs = new PdfFlowTableCellDrawEventArgs(page, nextCell);
                            eventArgs.CellBounds = new PdfVisualRectangle(cellWidth, top, cellActualWidth, cellActualHeight);
                            this._ownerTable._beforeCellDraw(this, eventArgs);
                        }


                        // The last argument tells the cell whether its row has a positive
                        // MaxHeight limit.
                        nextCell.EditActivity(canvas, currCell, cellWidth, top, cellActualWidth, cellActualHeight, _layoutRows[currRow].MaxHeight > 0);

                        if (_afterCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs eventArgs = new PdfFlowTableCellDrawEventArgs(page, nextCell);
                            eventArgs.CellBounds = new PdfVisualRectangle(cellWidth, top, cellActualWidth, cellActualHeight);
                            _afterCellDraw(this, eventArgs);
                        }

                        if (this._ownerTable != null && this._ownerTable._afterCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs eventArgs = new PdfFlowTableCellDrawEventArgs(page, nextCell);
                            eventArgs.CellBounds = new PdfVisualRectangle(cellWidth, top, cellActualWidth, cellActualHeight);
                            this._ownerTable._afterCellDraw(this, eventArgs);
                        }
                    }

                    cellWidth += _columnsWidth[currCell];
                }

                top += cellHeight;
            }

            OnAfterContentDraw(page, rects);
        }

        /// <summary>
        /// Rebuilds the span map from Rows. A row's cell list skips positions already covered by a
        /// span from above, so a cell's column is found by counting uncovered positions. For
        /// example, with 3 columns, if row 0 cell 0 has RowSpan 2, row 1 starts as [1,0,0] and its
        /// cell 0 lands in column 1. A span is registered only if none of its positions is taken
        /// already.
        /// </summary>
        void BuildCellTree()
        {
            _spannedCells.Clear();
            _cellTree = new List<byte[]>();
            for (int k = 0; k < _rows.Count; k++)
            {
                _cellTree.Add(new byte[_columns.Length]);
            }

            int j, i, currRow, currCell, nextRow, nextCell, colIndex, rowIndex;
            PdfFlowTableRow table;
            PdfFlowTableCell cell;
            bool cellsIntersect = false;

            for (currRow = 0; currRow < _rows.Count; currRow++)
            {
                table = _rows[currRow];
                for (currCell = 0; currCell < table.Cells.Count; currCell++)
                {
                    cell = table.Cells[currCell];
                    if (cell.ColSpan > 1 || cell.RowSpan > 1)
                    {
                        colIndex = -1;
                        rowIndex = -1;
                        for (j = 0; j < _columns.Length; j++)
                        {
                            // Counts free and span-start positions until the count reaches the
                            // cell's list index; colIndex stays -1 if the row has more cells than
                            // positions.
                            if (_cellTree[currRow][j] != 1)
                            {
                                rowIndex++;
                                if (rowIndex == currCell)
                                {
                                    colIndex = j;
                                    break;
                                }
                            }
                        }

                        if (colIndex >= 0)
                        {
                            // Spans are clipped at the table edges, and a span clipped down to a
                            // single position is treated as a normal cell.
                            nextRow = Math.Min(_rows.Count, currRow + (int)cell.RowSpan);
                            nextCell = Math.Min(_columns.Length, colIndex + (int)cell.ColSpan);
                            if ((nextRow - currRow) > 1 || (nextCell - colIndex) > 1)
                            {

                                //check if any downspans/rightspans are present
                                cellsIntersect = false;
                                for (i = currRow; i < nextRow && !cellsIntersect; i++)
                                {
                                    for (j = colIndex; j < nextCell && !cellsIntersect; j++)
                                    {
                                        cellsIntersect = _cellTree[i][j] != 0;
                                    }
                                }

                                if (!cellsIntersect)//register cell in tree
                                {
                                    for (i = currRow; i < nextRow; i++)
                                    {//mark all covered cells in tree
                                        for (j = colIndex; j < nextCell; j++)
                                        {
                                            _cellTree[i][j] = 1;
                                        }
                                    }

                                    // Covered positions are marked 1 first, and then the top-left
                                    // entry is overwritten with 2.
                                    _cellTree[currRow][colIndex] = 2;//define parent cell

                                    PdfFlowSplittedCellInfo info = new PdfFlowSplittedCellInfo();
                                    info.Cell = cell;
                                    info.RowIndex = currRow;
                                    info.ColumnIndex = colIndex;
                                    info.RowSpan = nextRow - currRow;
                                    info.ColSpan = nextCell - colIndex;

                                    _spannedCells[cell] = info;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Position and extent of one span in layout rows. Width and Height are filled by
        /// CalculateRowHeights; SplitSpannedCells replaces an entry with two entries for the parts
        /// it cuts.
        /// </summary>
        private class PdfFlowSplittedCellInfo
        {
            public PdfFlowTableCell Cell;
            public int RowIndex;
            public int ColumnIndex;
            public int RowSpan;
            public int ColSpan;
            public double Width;
            public double Height;
        }

        /// <summary>
        /// Absolute columns take their Width in points, relative ones that percentage of
        /// availableWidth, and columns of Width 0 share what is left equally. Example: 400
        /// available, with an absolute 100, a relative 50 and a relative 0, gives 100, 200 and 0
        /// for a total of 300, and the zero column then gets 100. The returned value is the total
        /// before that share is added.
        /// </summary>
        double CalculateColumnWidths(double availableWidth)
        {
            // calculate width of all columns
            double allWidth = 0;
            double zeroWidthCount = 0;
            for (int i = 0; i < _columns.Length; i++)
            {
                if (_columns[i].WidthIsRelativeToTable == false)
                {
                    _columnsWidth[i] = _columns[i].Width;
                    allWidth += _columnsWidth[i];
                }
                if (_columns[i].Width == 0)
                {
                    zeroWidthCount++;
                }
            }

            // Absolute widths alone must fit; after relative widths are added, the same check is
            // made with a 0.1 tolerance for percentage rounding.
            if (allWidth > availableWidth)
                throw new PdfInvalidFlowLayoutException(SelectionResolver.NavigateProcess(139602));

            double totalWidth = allWidth;
            for (int i = 0; i < _columns.Length; i++)
            {
                if (_columns[i].WidthIsRelativeToTable)
                {
                    _columnsWidth[i] = (availableWidth) * _columns[i].Width / 100.0;
                    totalWidth += _columnsWidth[i];
                }
            }

            if ((totalWidth - availableWidth) > 0.1)
            {
                throw new PdfInvalidFlowLayoutException(SelectionResolver.NavigateProcess(139602));
            }

            if (zeroWidthCount > 0)
            {
                double avWidth = (availableWidth - totalWidth) / zeroWidthCount;
                for (int i = 0; i < _columns.Length; i++)
                {
                    if (_columns[i].Width == 0)
                    {
                        _columnsWidth[i] = avWidth;
                    }
                }
            }

            return totalWidth;
        }

        /// <summary>
        /// Grows each row from its MinHeight to the tallest cell it holds, and then makes
        /// row-spanned cells fit across their rows. Only rows from _firstRowIndex onward are
        /// recalculated.
        /// </summary>
        void CalculateRowHeights(double availableHeight)
        {
            // calculate all cell heights
            int j, i, next, nextRow;
            double currentHeight;
            double currentWidth;
            double cellWidth;
            PdfFlowSplittedCellInfo info = null;
            PdfFlowTableCell cell;

            for (i = this._firstRowIndex; i < this._layoutRows.Count; i++)
            {
                _rowHeights[i] = _layoutRows[i].MinHeight;
            }

            for (i = this._firstRowIndex; i < this._layoutRows.Count; i++)
            {
                currentHeight = _rowHeights[i];

                currentWidth = 0;
                for (j = 0; j < this._columns.Length; j++)
                {
                    cell = GetLayoutCell(i, j);
                    if (cell != null)
                    {
                        cellWidth = 0;

                        // A cell's width is the sum of the column widths it spans, clipped at the
                        // last column.
                        nextRow = Math.Min(j + (int)cell.ColSpan, this._columns.Length);
                        for (next = j; next < nextRow; next++)
                        {
                            cellWidth += _columnsWidth[next];
                        }

                        // The value EnableForm returns for that width is taken as the height the
                        // cell needs.
                        currentWidth = cell.EnableForm(cellWidth);

                        // For a span, the width is recorded and the height starts as the sum of
                        // the covered rows' current heights; rows further down still hold their
                        // MinHeight at this point.
                        if (this._spannedCells.ContainsKey(cell))
                        {
                            info = this._spannedCells[cell];
                            info.Width = cellWidth;
                            info.Height = 0;

                            nextRow = Math.Min(i + (int)cell.RowSpan, this._layoutRows.Count);
                            for (next = i; next < nextRow; next++)
                            {
                                info.Height += _rowHeights[next];
                            }

                            if (info.Height < currentWidth)
                            {
                                info.Height = currentWidth;
                            }

                            // A cell that spans rows does not stretch this row alone; its extra
                            // height is placed after the loop.
                            if (info.RowSpan > 1)// rowspanned
                            {
                                currentWidth = 0;
                            }
                        }
                    }

                    if (currentWidth > currentHeight)
                    {
                        currentHeight = currentWidth;
                    }
                }

                if (currentHeight > _rowHeights[i])
                {
                    _rowHeights[i] = currentHeight;
                }

                // A positive MaxHeight caps the row and sets BatchBuildTreeNode on it; a MaxHeight
                // of 0 means no cap.
                if (_rowHeights[i] > _layoutRows[i].MaxHeight)
                {
                    if (_layoutRows[i].MaxHeight > 0)
                    {
                        _rowHeights[i] = _layoutRows[i].MaxHeight;
                        _layoutRows[i].BatchBuildTreeNode = true;
                    }
                }
            }

            // calculate rowspanned heights
            double tmp = 0;
            // Each span gets either the sum of its rows or, if it needs more, the missing height
            // added to its last row. For example, two rows of 20 and a cell that needs 55 turn the
            // second row into 35.
            foreach (var pair in _spannedCells)
            {
                info = pair.Value;
                tmp = 0;
                for (i = info.RowIndex; i < info.RowIndex + info.RowSpan; i++)
                {
                    tmp += _rowHeights[i];
                }

                if (info.Height < tmp)
                {
                    info.Height = tmp;
                }
                else //add space to last row
                {
                    _rowHeights[info.RowIndex + info.RowSpan - 1] += (info.Height - tmp);
                }
            }
        }


        /// <summary>
        /// Inserts value into _rowHeights at index and shifts the later entries; for example,
        /// [10,20,30] with index 1 and value 0 becomes [10,0,20,30].
        /// </summary>
        void InsertRowHeight(int index, double value)
        {
            double[] arr = new double[this._rowHeights.Length + 1];

            Array.Copy(this._rowHeights, 0, arr, 0, index);
            Array.Copy(this._rowHeights, index, arr, index + 1, this._rowHeights.Length - index);
            arr[index] = value;

            this._rowHeights = arr;
        }

        /// <summary>
        /// Inserts a copy of a row's span map right below it, so the lower part of a split row
        /// keeps the same covered positions.
        /// </summary>
        void DuplicateCellTreeRow(int rowIndex)
        {
            byte[] newCellTree = new byte[this._columns.Length];
            Array.Copy(_cellTree[rowIndex], newCellTree, newCellTree.Length);

            _cellTree.Insert(rowIndex + 1, newCellTree);
        }

        
        /// <summary>
        /// Works on the copied map below rowIndex. In each run of non-zero positions that has no 2
        /// yet, the first 1 becomes 2, so a span's continuation gets a top-left position in that
        /// row. Example: [2,1,0,1,1] becomes [2,1,0,2,1].
        /// </summary>
        void MarkSpanParents(int rowIndex)
        {
            byte[] cellTree = _cellTree[rowIndex + 1];

            bool lookForChild = true; // look for parent span cell
            for (int i = 0; i < cellTree.Length; i++)
            {
                if (cellTree[i] == 2)
                {
                    lookForChild = false;
                }

                if (cellTree[i] == 1 && lookForChild)
                {
                    cellTree[i] = 2;
                    lookForChild = false;
                }

                if (cellTree[i] == 0)
                {
                    lookForChild = true;
                }
            }
        }


        /// <summary>
        /// Handles the spans that cross the break row rowIndex. Spans elsewhere are kept, and so
        /// are spans ending exactly at that row when forceStop is false; the others are cut into an
        /// upper part ending at rowIndex and a lower part below it. forceStop means SortCondition
        /// already split the row and inserted its lower part. Returns true when forceStop was set
        /// or this call inserted a row for the lower parts.
        /// </summary>
        bool SplitSpannedCells(int rowIndex, bool forceStop, double availableHeight)
        {
            bool setRow = forceStop;
            int i;

            // Built as the replacement for _spannedCells and swapped in at the end.
            Dictionary<PdfFlowTableCell, PdfFlowSplittedCellInfo> _cellsToSplit = new Dictionary<PdfFlowTableCell, PdfFlowSplittedCellInfo>();
            List<PdfFlowSplittedCellInfo> _listSplittedColumns = new List<PdfFlowSplittedCellInfo>();

            PdfFlowSplittedCellInfo info;
            foreach (KeyValuePair<PdfFlowTableCell, PdfFlowSplittedCellInfo> pair in _spannedCells)
            {
                info = pair.Value;
                if (info.RowIndex <= rowIndex && rowIndex < info.RowIndex + info.RowSpan)
                {
                    // A span whose last row is the break row ends at the break, so it needs no cut
                    // unless the row itself was split.
                    if (rowIndex == info.RowIndex + info.RowSpan - 1 && rowIndex != info.RowIndex && !forceStop)
                    {
                        _cellsToSplit[pair.Key] = pair.Value; // no divide
                    }
                    else
                    {
                        _listSplittedColumns.Add(info);
                    }
                    continue;
                }

                // the split row was inserted below rowIndex
                if (info.RowIndex > rowIndex && forceStop)
                {
                    // With forceStop, the lower half of the break row sits at rowIndex + 1, so
                    // spans that start below move down by one.
                    info.RowIndex++;
                }
                _cellsToSplit[pair.Key] = pair.Value;
            }

            // Processed left to right, so the j-th cut span matches the j-th top-left marker in
            // the row below.
            _listSplittedColumns.Sort(new PdfFlowTableContent.ColumnIndexComparer());//sorts list by column index

            int j = 0;
            for (j = 0; j < _listSplittedColumns.Count; j++)
            {
                info = _listSplittedColumns[j];
                if (info.RowIndex <= rowIndex && rowIndex < info.RowIndex + info.RowSpan)
                {
                    // The upper part's height is the sum of the covered rows down to the break
                    // row; when the row was not already split, it is capped to the space left.
                    double actualCellHeight = 0;
                    for (i = info.RowIndex; i <= rowIndex; i++)
                    {
                        actualCellHeight += _rowHeights[i];
                    }

                    if (!forceStop && actualCellHeight > availableHeight)
                    {
                        actualCellHeight = availableHeight;
                    }

                    //divide tableCell in two parts
                    PdfFlowTableCell[] tableCellParts = info.Cell.ProcessNetwork(info.Width, actualCellHeight);

                    // If the cell cannot be cut there, it stays whole unless the row was already
                    // split, in which case AttachIcon supplies the upper part.
                    if (tableCellParts[0] == null || tableCellParts[0].BatchBuildImage)
                    {
                        if (!forceStop)
                        {
                            _cellsToSplit[info.Cell] = info;
                            continue;
                        }
                        tableCellParts[0] = info.Cell.AttachIcon();
                    }

                    PdfFlowSplittedCellInfo info1 = new PdfFlowSplittedCellInfo();
                    info1.Cell = tableCellParts[0];
                    info1.ColumnIndex = info.ColumnIndex;
                    info1.ColSpan = info.ColSpan;
                    info1.RowIndex = info.RowIndex;
                    // The upper part covers rows from the span's start through rowIndex. For
                    // example, a span at row 2 with RowSpan 4 cut at row 3 gets RowSpan 2, which
                    // leaves 2 for the lower part, or 3 when forceStop added a row.
                    info1.RowSpan = rowIndex - info.RowIndex + 1;
                    info1.Width = info.Width;
                    info1.Height = actualCellHeight;

                    // The new cells carry their spans themselves, as well as in the map.
                    info1.Cell.ColSpan = (uint)info1.ColSpan;
                    info1.Cell.RowSpan = (uint)info1.RowSpan;

                    PdfFlowSplittedCellInfo info2 = new PdfFlowSplittedCellInfo();
                    info2.Cell = tableCellParts[1];
                    info2.ColumnIndex = info.ColumnIndex;
                    info2.ColSpan = info.ColSpan;
                    info2.RowIndex = rowIndex + 1;
                    info2.RowSpan = info.RowSpan - info1.RowSpan;
                    // The lower part sits in the inserted row, which adds one to its span when
                    // forceStop is set or when nothing else remains.
                    if (forceStop || info2.RowSpan == 0)
                    {
                        info2.RowSpan++;
                    }
                    info2.Width = info.Width;
                    info2.Height = info.Height - actualCellHeight;

                    info2.Cell.ColSpan = (uint)info2.ColSpan;
                    info2.Cell.RowSpan = (uint)info2.RowSpan;

                    _cellsToSplit[tableCellParts[0]] = info1;
                    _cellsToSplit[tableCellParts[1]] = info2;

                    // The first cut span without forceStop inserts a new row below rowIndex. The
                    // break row keeps the cut height, and the new row starts at height 0 with a
                    // copy of the span map and every other cell of the break row.
                    if (!forceStop && !setRow)//place splitted cell on upper row
                    {
                        setRow = true;

                        //update cell height
                        _rowHeights[rowIndex] = actualCellHeight;

                        DuplicateCellTreeRow(rowIndex);
                        InsertRowHeight(rowIndex + 1, 0);

                        _layoutRows.Insert(rowIndex + 1, new PdfFlowTableRow());

                        for (i = 0; i < _layoutRows[rowIndex].Cells.Count; i++)
                        {
                            if (_layoutRows[rowIndex].Cells[i] != info.Cell)
                            {
                                _layoutRows[rowIndex + 1].Cells.Add(_layoutRows[rowIndex].Cells[i]);
                            }
                        }
                    }

                    // The copied map gains top-left markers where spans continue, and the lower
                    // part goes in at the cell-list position of the matching marker, with nulls
                    // padding a shorter list.
                    MarkSpanParents(rowIndex);

                    byte[] cellTree = _cellTree[rowIndex + 1];
                    int pos = -1;
                    int currPos = 0;

                    // pos advances at every 0 or 2 position and so tracks the cell-list index;
                    // currPos counts only the 2 markers.
                    for (i = 0; i < cellTree.Length; i++)
                    {
                        if (cellTree[i] == 2)
                        {
                            pos++;
                            currPos++;

                            if (j == currPos - 1)
                            {
                                while (pos > _layoutRows[rowIndex + 1].Cells.Count)
                                {
                                    _layoutRows[rowIndex + 1].Cells.Add(null);
                                }

                                _layoutRows[rowIndex + 1].Cells.Insert(pos, info2.Cell);
                            }
                        }

                        if (cellTree[i] == 0)
                        {
                            pos++;
                        }
                    }

                    // The upper part replaces the original cell, either in the break row itself or
                    // in the span's top row, which is first replaced by its SplitBookmark result.
                    if (info.RowIndex == rowIndex)//table cell is on the upper split row
                    {
                        int index = this._layoutRows[rowIndex].Cells.IndexOf(info.Cell);
                        _layoutRows[rowIndex].Cells[index] = info1.Cell;
                    }
                    else
                    {
                        PdfFlowTableRow tempRow = this._layoutRows[info.RowIndex].SplitBookmark();
                        int index = this._layoutRows[info.RowIndex].Cells.IndexOf(info.Cell);
                        this._layoutRows[info.RowIndex] = tempRow;
                        tempRow.Cells[index] = info1.Cell;
                    }
                }
            }

            // shift rowpsanned cells if it is in a bottom part of splitted row
            if (!forceStop && setRow)
            {
                // Rows below the inserted row move down one, so spans that start there shift too;
                // the info objects are shared with the new map, so the change carries over.
                foreach (KeyValuePair<PdfFlowTableCell, PdfFlowSplittedCellInfo> pair in _spannedCells)
                {
                    if (pair.Value.RowIndex > rowIndex)
                    {
                        pair.Value.RowIndex++;
                    }
                }
            }

            _spannedCells = _cellsToSplit;
            return setRow;
        }


        /// <summary>
        /// Finds the cell drawn at a layout row and column. Spans are checked first: a span returns
        /// its top-left cell at its own position and null anywhere else inside it. Otherwise the
        /// column becomes a list index by counting the positions not marked 1; for example, map
        /// [1,0,0] at column 2 gives Cells[1]. Out-of-range or missing entries give null.
        /// </summary>
        PdfFlowTableCell GetLayoutCell(int rowNo, int cellNo)
        {
            PdfFlowTableCell nextInCurrentRow = null;

            // find in row/column spanned cells
            foreach (KeyValuePair<PdfFlowTableCell, PdfFlowSplittedCellInfo> pair in _spannedCells)
            {
                if (rowNo >= pair.Value.RowIndex && rowNo < pair.Value.RowIndex + pair.Value.RowSpan)
                {
                    if (cellNo >= pair.Value.ColumnIndex && cellNo < pair.Value.ColumnIndex + pair.Value.ColSpan)
                    {
                        if (rowNo == pair.Value.RowIndex && cellNo == pair.Value.ColumnIndex) //top/left cell
                        {
                            return pair.Key;
                        }

                        return null; //same row/column span cell but not top/left
                    }
                }
            }

            if (rowNo >= this._layoutRows.Count || cellNo >= this._columns.Length)
            {
                return null;
            }

            // if not found return cell with row/column offset
            int i;
            int currPos = -1;
            for (i = 0; i <= cellNo; i++)
            {
                if (_cellTree[rowNo][i] != 1)
                {
                    currPos++;
                }
            }

            if (currPos >= 0)
            {
                if (currPos < this._layoutRows[rowNo].Cells.Count)
                {
                    nextInCurrentRow = this._layoutRows[rowNo].Cells[currPos];
                }
            }

            return nextInCurrentRow;
        }

        /// <summary>
        /// Walks the cell's row map, counting positions marked 0 or 2, and stops when the count
        /// equals the cell's index in its row. It returns that index when the map has enough such
        /// positions, and -1 otherwise.
        /// </summary>
        internal int ReplaceContext(PdfFlowTableCell cell)
        {
            int row = -1;
            int currRow = this._layoutRows.IndexOf(cell.Row);
            int currCell = cell.Row.Cells.IndexOf(cell);

            // calculate row
            for (int i = 0; i < _columns.Length; i++)
            {
                if (_cellTree[currRow][i] == 2 || _cellTree[currRow][i] == 0)
                {
                    row++;
                }

                if (row == currCell)
                {
                    break;
                }
            }

            if (row != currCell)
            {
                row = -1;
            }

            return row;
        }

        /// <summary>
        /// Cuts a layout row at availableHeight into an upper and a lower row. Ordinary cells are
        /// cut through ProcessNetwork. Spanned cells go whole into the upper row and are left out
        /// of the lower one, because SplitSpannedCells deals with them. If no ordinary cell gives a
        /// usable upper part, the result is null followed by the original row.
        /// </summary>
        internal PdfFlowTableRow[] ResolveAssistant(PdfFlowTableRow row, double availableHeight)
        {
            PdfFlowTableRow rowPart1 = new PdfFlowTableRow();
            PdfFlowTableRow rowPart2 = new PdfFlowTableRow();

            rowPart1.Background = rowPart2.Background = row.Background;

            // The row's index is looked up in its own table's _layoutRows.
            int currentRowIndex = row.Table._layoutRows.IndexOf(row);

            bool splitCellExist = false;
            PdfFlowTableCell[] cellParts = null;


            for (int i = 0; i < _columns.Length; i++)
            {
                PdfFlowTableCell cell = GetLayoutCell(currentRowIndex, i);
                if (cell != null)
                {
                    PdfFlowSplittedCellInfo info = null;
                    double cellWidth = _columnsWidth[i];
                    if (_spannedCells.ContainsKey(cell))
                    {
                        info = _spannedCells[cell];
                        cellWidth = info.Width;
                    }

                    int indexInRow = _layoutRows[currentRowIndex].Cells.IndexOf(cell);
                    // A null entry or a spanned cell gets an empty pair instead of a cut.
                    if (row.Cells[indexInRow] != null && info == null)
                    {
                        cellParts = row.Cells[indexInRow].ProcessNetwork(cellWidth, availableHeight);
                    }
                    else // will be set in next if, if info != null
                    {
                        cellParts = new PdfFlowTableCell[2];
                    }

                    if (cellParts[0] != null)
                    {
                        // A cut counts only when its upper part is not marked BatchBuildImage.
                        splitCellExist = splitCellExist || cellParts[0].BatchBuildImage == false;
                    }

                    if (info != null)
                    {
                        cellParts[0] = info.Cell;
                    }

                    rowPart1.Cells.Add(cellParts[0]);

                    if (info == null)
                    {
                        rowPart2.Cells.Add(cellParts[1]);
                    }
                }
            }

            PdfFlowTableRow[] returnArr = new PdfFlowTableRow[2];

            if (splitCellExist)
            {
                // The cut edges lose their borders, bottom borders on the upper row and top
                // borders on the lower row, with the matching flags cleared, so no line is drawn
                // across the break.
                returnArr[0] = rowPart1;
                // first part will not have bottom borders
                for (int i = 0; i < rowPart1.Cells.Count; i++)
                {
                    if (rowPart1.Cells[i] != null)
                    {
                        if (rowPart1.Cells[i].Borders != null)
                        {
                            if (rowPart1.Cells[i].Borders.Bottom != null)
                            {
                                rowPart1.Cells[i].Borders.Bottom = null;
                                rowPart1.Cells[i].Borders.DisableDrive = false;
                            }
                        }
                    }
                }

                returnArr[1] = rowPart2;
                // second part will not have upper borders
                for (int i = 0; i < rowPart2.Cells.Count; i++)
                {
                    if (rowPart2.Cells[i] != null)
                    {
                        if (rowPart2.Cells[i].Borders != null)
                        {
                            if (rowPart2.Cells[i].Borders.Top != null)
                            {
                                rowPart2.Cells[i].Borders.Top = null;
                                rowPart2.Cells[i].Borders.BatchBuildTreeNode = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // Nothing was cut, so each cell is pointed back at the original row.
                returnArr[0] = null;
                returnArr[1] = row;

                for (int i = 0; i < row.Cells.Count; i++)
                {
                    if (row.Cells[i] != null)
                    {
                        row.Cells[i].Row = row;
                    }
                }
            }

            return returnArr;
        }

        /// <summary>
        /// Looks up a cell in Rows rather than in the layout rows. Any position inside a span
        /// returns the span's cell; otherwise cellNo is used directly as the list index, without
        /// the map. Used while building the structure tree.
        /// </summary>
        PdfFlowTableCell GetCell(int rowNo, int cellNo)
        {
            PdfFlowTableCell nextInCurrentRow = null;

            // find in row/column spanned cells
            foreach (KeyValuePair<PdfFlowTableCell, PdfFlowSplittedCellInfo> pair in _spannedCells)
            {
                if (rowNo >= pair.Value.RowIndex && rowNo < pair.Value.RowIndex + pair.Value.RowSpan)
                {
                    if (cellNo >= pair.Value.ColumnIndex && cellNo < pair.Value.ColumnIndex + pair.Value.ColSpan)
                    {
                        return pair.Key;
                    }
                }
            }

            if (rowNo >= this._rows.Count || cellNo >= this._columns.Length)
            {
                return null;
            }

            if (cellNo >= 0)
            {
                if (cellNo < this._rows[rowNo].Cells.Count)
                {
                    nextInCurrentRow = this._rows[rowNo].Cells[cellNo];
                }
            }

            return nextInCurrentRow;
        }

        /// <summary>
        /// Adds this table's structure element under parent, then visits header rows and body rows
        /// in order, creating a child element for each non-null cell and passing it the ID of a
        /// related header cell. For header rows that is the cell at the same index in the row
        /// above; for body rows it is the cell at the same index in the last header row.
        /// </summary>
        internal override void ExtractDirectory(PdfStructureElement parent)
        {
            if (structureElement == null)
            {
                structureElement = new PdfStructureElement(SelectionResolver.NavigateProcess(139778));
            }

            parent.AppendChild(structureElement);

            int i, j;
            PdfStructureElement rowElement;
            string parentId;
            PdfFlowTableCell parentCell;
            //add informations about header rows to the structure tree
            for (i = 0; i < this._headerTable.Rows.Count; i++)
            {
                this._headerTable.Rows[i].UpdateOptions(structureElement);
                for (j = 0; j < this._headerTable.Rows[i].Cells.Count; j++)
                {
                    if (this._headerTable.Rows[i].Cells[j] != null)
                    {
                        rowElement = new PdfStructureElement(SelectionResolver.NavigateProcess(139789));
                        // The ID appends the element's hash code to a fixed prefix.
                        rowElement.ID = SelectionResolver.NavigateProcess(139789) + rowElement.GetHashCode();

                        parentId = null;
                        if (i > 0)
                        {
                            // Reads the element ID from a cell of the previous header row, which
                            // was handled in the previous iteration.
                            parentCell = this._headerTable.GetCell(i - 1, j);
                            if (parentCell != null)
                            {
                                parentId = parentCell.StructureElement.ID;
                            }
                        }

                        this._headerTable.Rows[i].Cells[j].DeleteEmulator(this._headerTable.Rows[i].StructureElement, rowElement, parentId);
                    }
                }
            }

            //add informations about table rows to the structure tree
            for (i = 0; i < this._rows.Count; i++)
            {
                this._rows[i].UpdateOptions(structureElement);
                for (j = 0; j < this._rows[i].Cells.Count; j++)
                {
                    if (this._rows[i].Cells[j] != null)
                    {
                        string parentId1 = null;
                        if (this._headerTable.Rows.Count > 0)
                        {
                            PdfFlowTableCell headerCell = this._headerTable.GetCell(this._headerTable.Rows.Count - 1, j);
                            if (headerCell != null)
                            {
                                parentId1 = headerCell.StructureElement.ID;
                            }
                        }
                        
                        this._rows[i].Cells[j].DeleteEmulator(this._rows[i].StructureElement, new PdfStructureElement(SelectionResolver.NavigateProcess(81917)), parentId1);
                    }
                }
            }
        }


        // Sorts by column index
        private class ColumnIndexComparer : IComparer<PdfFlowSplittedCellInfo>
        {
            /// <summary>
            /// Orders by ascending ColumnIndex. Equal indexes compare as 0, and List.Sort is not
            /// stable, so their relative order is not kept.
            /// </summary>
            public int Compare(PdfFlowSplittedCellInfo x, PdfFlowSplittedCellInfo y)
            {
                if (x.ColumnIndex < y.ColumnIndex)
                {
                    return -1;
                }
                else if (x.ColumnIndex > y.ColumnIndex)
                {
                    return 1;
                }

                return 0;
            }
        }
    }
}
