/*
 * Lays out a table of rows and columns into the available height, splits it across pages when it
 * does not fit, and then draws and tags the part that was placed. DeleteMemory must run before
 * each layout pass: it copies the rows into a working list, seeds row heights from each row's
 * MinHeight and rebuilds a per-row occupancy map of spanned cells. InsertBookmark places the
 * header table first, computes column widths and row heights, and takes rows until the height runs
 * out, splitting a row or a row-spanning cell where it can; it records the placed range in
 * firstRow..lastRow, and the next call continues after lastRow. DeleteLine turns one pass into two
 * new tables, and GetContentHeight measures with an effectively unbounded height. ReplaceTreeNode
 * draws exactly the rows the last pass placed. Header rows live in a nested instance that shares
 * the columns array and points back through rootTable, so cell events also fire on the owning
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;


namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents the pdf flow document table content.
    /// </summary>
    public class PdfFlowTableContent : PdfFlowContent
    {
        /// <summary>
        /// Set only on the header table, where it points to the table that owns it; ReplaceTreeNode
        /// uses it to raise the owner's cell events for header cells too.
        /// </summary>
        private PdfFlowTableContent rootTable = null;

        /// <summary>
        /// Raised in ReplaceTreeNode for each drawn cell. The header table also forwards to its
        /// rootTable's handler, so subscribers see header cells as well.
        /// </summary>
        private EventHandler<PdfFlowTableCellDrawEventArgs> beforeCellDraw = null;

        private EventHandler<PdfFlowTableCellDrawEventArgs> afterCellDraw = null;

        /// <summary>
        /// The header table is built with this same array instance, so column definitions are
        /// shared between body and header.
        /// </summary>
        private PdfFlowTableColumn[] columns = null;

        /// <summary>
        /// Working copy of rows for the current layout pass. Split rows and extra rows made while
        /// splitting spanned cells are inserted here, while rows keeps the caller's rows untouched.
        /// </summary>
        private PdfFlowTableRowCollection layoutRows;

        /// <summary>
        /// Column widths in points from the last SetColumnsWidths call, one per column;
        /// ReplaceTreeNode steps through them to find each cell's x position.
        /// </summary>
        private double[] columnsWidths = null;

        /// <summary>
        /// Heights of layoutRows, index for index; InsertRowHeight keeps it in step whenever a row
        /// is inserted into layoutRows.
        /// </summary>
        private double[] rowsHeights = null;

        /// <summary>
        /// One byte per column for each layout row: 0 marks a column that holds its own cell, 2
        /// marks the top-left column of a spanned cell, and 1 marks a column covered by a span.
        /// Rows stay in step with layoutRows through DuplicateCellsMapRow.
        /// </summary>
        private List<byte[]> cellsMap = null;

        /// <summary>
        /// Maps the cell that starts a span to its position, clamped spans and computed size. Only
        /// spans that BuildCellsMap accepted appear here.
        /// </summary>
        private Dictionary<PdfFlowTableCell, GroupInfo> spannedCells = null;

        /// <summary>
        /// Holds the rows repeated at the top of each part. Only the root table has one; the header
        /// instance leaves it null.
        /// </summary>
        private PdfFlowTableContent headerTable;

        private PdfFlowTableRowCollection rows;

        private double minRowHeight = 0.0;

        private double maxRowHeight = 0.0;

        private PdfFlowTableCell defaultCell;

        private PdfPen border = null;

        private PdfGraphicAlign horizontalAlign = PdfGraphicAlign.Near;

        /// <summary>
        /// Number of parts laid out since the last DeleteMemory. When it is above zero, a part is a
        /// continuation and gets no top margins.
        /// </summary>
        private int partsCount = 0;

        /// <summary>
        /// Counts consecutive InsertBookmark calls that placed nothing. A success resets it to 0,
        /// and once it exceeds 1 a further failure throws instead of returning -1.
        /// </summary>
        private int failedAttempts = 0;

        /// <summary>
        /// firstRow and lastRow give the inclusive range of layoutRows placed by the last
        /// InsertBookmark. ReplaceTreeNode draws this range and DeleteLine splits at lastRow.
        /// </summary>
        private int firstRow = 0;

        private int lastRow = 0;

        /// <summary>
        /// Returns rootTable, which is non-null only for a header table.
        /// </summary>
        internal PdfFlowTableContent RebuildDatabase
        {
            get
            {
                return rootTable;
            }
        }
        /// <summary>
        /// Occurs before single cell of the table is drawn.
        /// </summary>
        public event EventHandler<PdfFlowTableCellDrawEventArgs> BeforeCellDraw
        {
            add
            {
                // Lock-free subscribe: the combined delegate is stored only if the field still
                // holds the value it was built from, and otherwise the loop retries with the newer
                // value. Without the retry, two concurrent subscriptions could lose one handler.
                EventHandler<PdfFlowTableCellDrawEventArgs> handler = beforeCellDraw;
                EventHandler<PdfFlowTableCellDrawEventArgs> obj;
                do
                {
                    obj = handler;
                    EventHandler<PdfFlowTableCellDrawEventArgs> value2 = (EventHandler<PdfFlowTableCellDrawEventArgs>)Delegate.Combine((Delegate)obj, (Delegate)value);
                    handler = Interlocked.CompareExchange(ref beforeCellDraw, value2, obj);
                }
                while ((object)handler != obj);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove, so a concurrent change is not
                // overwritten.
                EventHandler<PdfFlowTableCellDrawEventArgs> handler = beforeCellDraw;
                EventHandler<PdfFlowTableCellDrawEventArgs> obj;
                do
                {
                    obj = handler;
                    EventHandler<PdfFlowTableCellDrawEventArgs> value2 = (EventHandler<PdfFlowTableCellDrawEventArgs>)Delegate.Remove((Delegate)obj, (Delegate)value);
                    handler = Interlocked.CompareExchange(ref beforeCellDraw, value2, obj);
                }
                while ((object)handler != obj);
            }
        }

        /// <summary>
        /// Occurs after single cell of the table is drawn.
        /// </summary>
        public event EventHandler<PdfFlowTableCellDrawEventArgs> AfterCellDraw
        {
            add
            {
                // Same compare-and-retry subscription as BeforeCellDraw, applied to afterCellDraw.
                EventHandler<PdfFlowTableCellDrawEventArgs> handler = afterCellDraw;
                EventHandler<PdfFlowTableCellDrawEventArgs> obj;
                do
                {
                    obj = handler;
                    EventHandler<PdfFlowTableCellDrawEventArgs> value2 = (EventHandler<PdfFlowTableCellDrawEventArgs>)Delegate.Combine((Delegate)obj, (Delegate)value);
                    handler = Interlocked.CompareExchange(ref afterCellDraw, value2, obj);
                }
                while ((object)handler != obj);
            }
            remove
            {
                // Same compare-and-retry removal as BeforeCellDraw, applied to afterCellDraw.
                EventHandler<PdfFlowTableCellDrawEventArgs> handler = afterCellDraw;
                EventHandler<PdfFlowTableCellDrawEventArgs> obj;
                do
                {
                    obj = handler;
                    EventHandler<PdfFlowTableCellDrawEventArgs> value2 = (EventHandler<PdfFlowTableCellDrawEventArgs>)Delegate.Remove((Delegate)obj, (Delegate)value);
                    handler = Interlocked.CompareExchange(ref afterCellDraw, value2, obj);
                }
                while ((object)handler != obj);
            }
        }

        /// <summary>
        /// Gets or sets the array of <see cref="T:MivaFen.FlowDocument.PdfFlowTableColumn" /> objects.
        /// </summary>
        public PdfFlowTableColumn[] Columns
        {
            get
            {
                return columns;
            }
            internal set
            {
                columns = value;
            }
        }

        /// <summary>
        /// Returns the column widths computed by the last layout pass; the array is all zeros until
        /// SetColumnsWidths has run.
        /// </summary>
        internal double[] HidePackage
        {
            get
            {
                return columnsWidths;
            }
        }

        /// <summary>
        /// Returns the nested header table, or null on a header instance.
        /// </summary>
        internal PdfFlowTableContent DetachSymbol
        {
            get
            {
                return headerTable;
            }
        }

        /// <summary>
        /// The collection of rows, which are repeated at the top of each part of the table, that has been split between two or more pages.
        /// </summary>
        public PdfFlowTableRowCollection HeaderRows
        {
            get
            {
                // The rows belong to the nested header table. On a header instance headerTable is
                // null, so this property only works on a root table.
                return headerTable.Rows;
            }
        }

        /// <summary>
        /// Gets the collection of  <see cref="T:MivaFen.FlowDocument.PdfFlowTableRow" /> objects.
        /// </summary>
        public PdfFlowTableRowCollection Rows
        {
            get
            {
                return rows;
            }
        }

        /// <summary>
        /// Gets or sets minimum height of the row.
        /// </summary>
        public double MinRowHeight
        {
            get
            {
                return minRowHeight;
            }
            set
            {
                // Zero is allowed; only negative heights are rejected.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("MinRowHeight", "Minimum row height cannot be < 0.");
                }
                minRowHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets maximum height of the row.
        /// </summary>
        public double MaxRowHeight
        {
            get
            {
                return maxRowHeight;
            }
            set
            {
                // Negative values are rejected, as with MinRowHeight; zero is accepted.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("MaxRowHeight", "Maximum row height cannot be < 0.");
                }
                maxRowHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the default table cell, an instance of the table cell with the properties
        /// that will be copied when the new physical table cell is created.
        /// If you set the table cell to *null* the new empty table cells will be created.
        /// </summary>
        public PdfFlowTableCell DefaultCell
        {
            get
            {
                return defaultCell;
            }
            set
            {
                defaultCell = value;
            }
        }

        /// <summary>
        /// Gets or sets the default border of the table.
        /// </summary>
        public PdfPen Border
        {
            get
            {
                return border;
            }
            set
            {
                border = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the content element inside the current view.
        /// </summary>
        public PdfGraphicAlign HorizontalAlign
        {
            get
            {
                return horizontalAlign;
            }
            set
            {
                horizontalAlign = value;
            }
        }

        /// <summary>
        /// Constructs flow document table content.
        /// </summary>
        protected PdfFlowTableContent()
        {
            // Sets up state that every constructor needs. Columns, column widths and the header
            // table are left to the public constructors, so this one is not usable on its own for
            // layout.
            rows = new PdfFlowTableRowCollection(this);
            spannedCells = new Dictionary<PdfFlowTableCell, GroupInfo>();
            defaultCell = new PdfFlowTableStringCell();
            // New cells made by CreateCell inherit this 1-point inner margin unless DefaultCell is
            // replaced.
            defaultCell.InnerMargins = new PdfFlowContentMargins(1.0);
            partsCount = 0;
            failedAttempts = 0;
            horizontalAlign = PdfGraphicAlign.Near;
        }

        /// <summary>
        /// Constructs flow document table content with specified number columns.
        /// </summary>
        public PdfFlowTableContent(int columnCount)
            : this()
        {
            // Zero or negative counts are rejected before any arrays are sized.
            if (columnCount <= 0)
            {
                throw new ArgumentOutOfRangeException("columnCount");
            }
            // Every column gets an equal percentage of the table width; with 4 columns each is 25,
            // and SetColumnsWidths turns that into a quarter of the available width.
            columns = new PdfFlowTableColumn[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                columns[i] = new PdfFlowTableColumn();
                columns[i].Width = 100.0 / (double)columnCount;
                columns[i].WidthIsRelativeToTable = true;
            }
            columnsWidths = new double[columnCount];
            // Passing this as rootContainer makes the header share the columns and keeps it from
            // creating a header of its own.
            headerTable = new PdfFlowTableContent(columns, this);
        }

        /// <summary>
        /// Constructs flow document table content with specified array of the table columns.
        /// </summary>
        public PdfFlowTableContent(PdfFlowTableColumn[] columns)
            : this(columns, null)
        {
        }

        private PdfFlowTableContent(PdfFlowTableColumn[] columns, PdfFlowTableContent rootContainer)
            : this()
        {
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }
            // An empty array is rejected, as is any null element in the loop below, so layout can
            // index every column.
            if (columns.Length == 0)
            {
                throw new ArgumentOutOfRangeException("The size of the columns array cannot be 0.");
            }
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i] == null)
                {
                    throw new ArgumentNullException("columns[" + i + "]");
                }
            }
            // The caller's array is kept by reference, so later changes to those column objects
            // affect this table and its header.
            this.columns = columns;
            // Widths are filled in per layout pass by SetColumnsWidths.
            columnsWidths = new double[columns.Length];
            // Only a table without an owner gets a header table, which stops header creation from
            // recursing.
            if (rootContainer == null)
            {
                headerTable = new PdfFlowTableContent(columns, this);
            }
            rootTable = rootContainer;
        }

        /// <summary>
        /// Construct the new physical table cell of the specified cell content,
        /// using the properties of the default table cell.
        /// </summary>
        public PdfFlowTableCell CreateCell(object cellContent)
        {
            // A null DefaultCell cannot serve as a template, so cell creation is refused.
            if (defaultCell == null)
            {
                throw new PdfInvalidFlowLayoutException("The default cell object cannot be null.");
            }
            PdfFlowTableCell pdfFlowTableCell = null;
            // The new cell takes the concrete type of DefaultCell: string, image or form XObject
            // cells are each handled in their own branch.
            PdfFlowTableStringCell pdfFlowTableStringCell = defaultCell as PdfFlowTableStringCell;
            if (pdfFlowTableStringCell != null)
            {
                // The string template is copied property by property into a fresh cell, so
                // changing the returned cell does not change DefaultCell.
                PdfFlowTableStringCell pdfFlowTableStringCell2 = new PdfFlowTableStringCell();
                pdfFlowTableStringCell2.Background = pdfFlowTableStringCell.Background;
                pdfFlowTableStringCell2.Color = pdfFlowTableStringCell.Color;
                pdfFlowTableStringCell2.Content = pdfFlowTableStringCell.Content;
                pdfFlowTableStringCell2.Font = pdfFlowTableStringCell.Font;
                pdfFlowTableStringCell2.HorizontalAlign = pdfFlowTableStringCell.HorizontalAlign;
                pdfFlowTableStringCell2.OrderTeltanex = pdfFlowTableStringCell.OrderTeltanex;
                pdfFlowTableStringCell2.VerticalAlign = pdfFlowTableStringCell.VerticalAlign;
                pdfFlowTableStringCell2.TestActivity = pdfFlowTableStringCell.TestActivity;
                // A new margins object is made so the two cells do not share margin settings.
                pdfFlowTableStringCell2.InnerMargins = new PdfFlowContentMargins(pdfFlowTableStringCell.InnerMargins);
                pdfFlowTableStringCell2.Multiline = pdfFlowTableStringCell.Multiline;
                pdfFlowTableStringCell2.ForceLongWordsWrap = pdfFlowTableStringCell.ForceLongWordsWrap;
                pdfFlowTableStringCell2.TextDirection = pdfFlowTableStringCell.TextDirection;
                // Any non-null content is turned into text with ToString; null keeps the
                // template's text.
                if (cellContent != null)
                {
                    pdfFlowTableStringCell2.Content = cellContent.ToString();
                }
                pdfFlowTableCell = pdfFlowTableStringCell2;
            }
            else
            {
                PdfFlowTableImageCell pdfFlowTableImageCell = defaultCell as PdfFlowTableImageCell;
                if (pdfFlowTableImageCell != null)
                {
                    // Image and form cells use their copy constructors, and the content is
                    // replaced only when cellContent has the matching type; otherwise the
                    // template's content stays.
                    PdfFlowTableImageCell pdfFlowTableImageCell2 = new PdfFlowTableImageCell(pdfFlowTableImageCell);
                    PdfImage pdfImage = cellContent as PdfImage;
                    if (pdfImage != null)
                    {
                        pdfFlowTableImageCell2.Content = pdfImage;
                    }
                    pdfFlowTableCell = pdfFlowTableImageCell2;
                }
                else
                {
                    PdfFlowTableFormXObjectCell pdfFlowTableFormXObjectCell = defaultCell as PdfFlowTableFormXObjectCell;
                    if (pdfFlowTableFormXObjectCell != null)
                    {
                        PdfFlowTableFormXObjectCell pdfFlowTableFormXObjectCell2 = new PdfFlowTableFormXObjectCell(pdfFlowTableFormXObjectCell);
                        PdfFormXObject pdfFormXObject = cellContent as PdfFormXObject;
                        if (pdfFormXObject != null)
                        {
                            pdfFlowTableFormXObjectCell2.Content = pdfFormXObject;
                        }
                        pdfFlowTableCell = pdfFlowTableFormXObjectCell2;
                    }
                }
            }
            // Borders are given a new object, with each side and its flag copied, so the new
            // cell's borders can change without touching DefaultCell.
            if (defaultCell.Borders != null)
            {
                pdfFlowTableCell.Borders = new PdfFlowContentBorders();
                pdfFlowTableCell.Borders.Top = defaultCell.Borders.Top;
                pdfFlowTableCell.Borders.NavigateRegistry = defaultCell.Borders.NavigateRegistry;
                pdfFlowTableCell.Borders.Bottom = defaultCell.Borders.Bottom;
                pdfFlowTableCell.Borders.SplitTextFile = defaultCell.Borders.SplitTextFile;
                pdfFlowTableCell.Borders.Left = defaultCell.Borders.Left;
                pdfFlowTableCell.Borders.AttachDatabase = defaultCell.Borders.AttachDatabase;
                pdfFlowTableCell.Borders.Right = defaultCell.Borders.Right;
                pdfFlowTableCell.Borders.RemoveStream = defaultCell.Borders.RemoveStream;
            }
            return pdfFlowTableCell;
        }

        /// <summary>
        /// Gets the height of the content element. The flow document controls part of the content height calculation,
        /// using the specified available width.
        /// </summary>
        public override double GetContentHeight(double width)
        {
            // The result is cached by width, so repeated queries at the same width skip the layout
            // pass.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;
                double height = 0.0;
                PdfVisualRectangle[] outputRectangles = new PdfVisualRectangle[3]
                {
                    new PdfVisualRectangle(),
                    new PdfVisualRectangle(),
                    new PdfVisualRectangle()
                };
                // Layout state must be reset first; otherwise InsertBookmark would continue after
                // the lastRow of an earlier pass.
                DeleteMemory();
                // A very large height lets every row fit in one part, so the pass measures the
                // whole table.
                InsertBookmark(0.0, 0.0, width, 999999999.0, outputRectangles, ref height);
                // Index 2 is the outer rectangle, which includes margins and header, so it is the
                // full height.
                contentHeight = outputRectangles[2].Height;
            }
            return contentHeight;
        }

        /// <summary>
        /// Splits the table at the given height into the part that fits and the rest, returned as a
        /// two-element array.
        /// </summary>
        internal override PdfFlowContent[] DeleteLine(double width, double height)
        {
            PdfFlowContent[] array = new PdfFlowContent[2];
            double height2 = 0.0;
            PdfVisualRectangle[] outputRectangles = new PdfVisualRectangle[3]
            {
                new PdfVisualRectangle(),
                new PdfVisualRectangle(),
                new PdfVisualRectangle()
            };
            DeleteMemory();
            // Runs one layout pass from the first row. The result is -1 when no row fits, 0 when
            // only some rows fit and 1 when all rows fit.
            int num = InsertBookmark(0.0, 0.0, width, height, outputRectangles, ref height2);
            // Nothing fits, so the whole table moves on as the remainder.
            if (num == -1)
            {
                array[0] = null;
                array[1] = this;
            }
            else if (num == 0)
            {
                // The first part copies the shared settings and header rows, and keeps
                // DestinationName, which the second part does not get.
                PdfFlowTableContent pdfFlowTableContent = new PdfFlowTableContent(columns);
                pdfFlowTableContent.DefaultCell = defaultCell;
                pdfFlowTableContent.Background = Background;
                pdfFlowTableContent.Border = border;
                pdfFlowTableContent.MinRowHeight = MinRowHeight;
                pdfFlowTableContent.DestinationName = DestinationName;
                for (int i = 0; i < HeaderRows.Count; i++)
                {
                    pdfFlowTableContent.HeaderRows.Add(HeaderRows[i]);
                }
                if (OuterMargins != null)
                {
                    pdfFlowTableContent.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                    // The bottom margins are dropped so the first part joins the second without a
                    // gap; the second part drops its top margins for the same reason.
                    pdfFlowTableContent.OuterMargins.Bottom = 0.0;
                }
                if (InnerMargins != null)
                {
                    pdfFlowTableContent.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                    pdfFlowTableContent.InnerMargins.Bottom = 0.0;
                }
                // Rows come from layoutRows, not rows, so halves made by a row or span split in
                // this pass land in the right part; row 0 through lastRow go to the first table.
                for (int j = 0; j <= lastRow; j++)
                {
                    pdfFlowTableContent.Rows.Add(layoutRows[j].RebuildToolbar());
                }
                PdfFlowTableContent pdfFlowTableContent2 = new PdfFlowTableContent(columns);
                pdfFlowTableContent2.DefaultCell = defaultCell;
                pdfFlowTableContent2.Background = Background;
                pdfFlowTableContent2.Border = border;
                pdfFlowTableContent2.MinRowHeight = MinRowHeight;
                for (int k = 0; k < HeaderRows.Count; k++)
                {
                    pdfFlowTableContent2.HeaderRows.Add(HeaderRows[k]);
                }
                if (OuterMargins != null)
                {
                    pdfFlowTableContent2.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                    pdfFlowTableContent2.OuterMargins.Top = 0.0;
                }
                if (InnerMargins != null)
                {
                    pdfFlowTableContent2.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                    pdfFlowTableContent2.InnerMargins.Top = 0.0;
                }
                // Everything after lastRow, including a second half inserted by a split, goes to
                // the second table.
                for (int l = lastRow + 1; l < layoutRows.Count; l++)
                {
                    pdfFlowTableContent2.Rows.Add(layoutRows[l].RebuildToolbar());
                }
                array[0] = pdfFlowTableContent;
                // Both parts share this table's structure element, so tagging treats them as one
                // table.
                pdfFlowTableContent.StructureElement = structureElement;
                array[1] = pdfFlowTableContent2;
                pdfFlowTableContent2.StructureElement = structureElement;
            }
            else
            {
                // Every row fit, so the table stays whole and nothing is left over.
                array[0] = this;
                array[1] = null;
            }
            return array;
        }

        /// <summary>
        /// Resets layout state so the next InsertBookmark starts from the first row.
        /// </summary>
        internal override void DeleteMemory()
        {
            // The header gets the table's background and border before it is reset, so it draws
            // like the body.
            if (headerTable != null && headerTable.Rows.Count > 0)
            {
                headerTable.Background = Background;
                headerTable.Border = border;
                headerTable.DeleteMemory();
            }
            partsCount = 0;
            firstRow = 0;
            // With lastRow at -1, InsertBookmark computes firstRow = lastRow + 1 = 0.
            lastRow = -1;
            // Heights start from each row's MinHeight and are raised later by ComputeRowsHeights.
            rowsHeights = new double[rows.Count];
            for (int i = 0; i < rowsHeights.Length; i++)
            {
                rowsHeights[i] = rows[i].MinHeight;
            }
            // A fresh working list is filled so splits from an earlier pass do not carry over into
            // rows.
            layoutRows = new PdfFlowTableRowCollection(this);
            for (int j = 0; j < rows.Count; j++)
            {
                layoutRows.Add(rows[j]);
            }
            // The map is rebuilt from rows, which matches layoutRows at this point because no
            // split has happened yet.
            BuildCellsMap();
        }

        /// <summary>
        /// Places as many rows as fit into the given height, from the row after the last part. It
        /// fills outputRectangles with content, inner-box and outer-box bounds and returns -1
        /// (nothing placed), 0 (some rows left) or 1 (done).
        /// </summary>
        internal override int InsertBookmark(double x, double y, double width, double height, PdfVisualRectangle[] outputRectangles, ref double outputHeight)
        {
            double y2 = 0.0;
            double num = height;
            // The header is laid out in full at the top of every part. Its bottom margins are
            // dropped so the body follows it directly, and its top margins are dropped on
            // continuation parts.
            if (headerTable != null && headerTable.Rows.Count > 0)
            {
                headerTable.DeleteMemory();
                headerTable.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                headerTable.OuterMargins.Bottom = 0.0;
                headerTable.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                headerTable.InnerMargins.Bottom = 0.0;
                if (partsCount > 0)
                {
                    headerTable.OuterMargins.Top = 0.0;
                    headerTable.InnerMargins.Top = 0.0;
                }
                // The header must fit completely; if it does not, the part fails and
                // failedAttempts rises.
                int num2 = headerTable.InsertBookmark(x, y, width, height, outputRectangles, ref outputHeight);
                if (num2 != 1)
                {
                    failedAttempts++;
                    return -1;
                }
                // The body gets the height left below the header, and the header's height is kept
                // to shift the body down.
                num -= outputRectangles[2].Height;
                y2 = outputRectangles[2].Height;
            }
            // Continues with the row after the last one placed in the previous call.
            firstRow = lastRow + 1;
            // Margins are subtracted from both sides: with width 500, outer 10+10 and inner 5+5,
            // the columns get 470.
            double width2 = width - (OuterMargins.Left + OuterMargins.Right);
            double width3 = width2 - (InnerMargins.Left + InnerMargins.Right);
            double num3 = SetColumnsWidths(width3);
            // Heights are recomputed on every call because the previous call may have inserted
            // split rows.
            ComputeRowsHeights(num);
            // Top margins count only in the first part of a table without a header; otherwise the
            // header's rectangle has already included them, or this is a continuation.
            double num4 = OuterMargins.Top + InnerMargins.Top;
            if (partsCount > 0 || (headerTable != null && headerTable.Rows.Count > 0))
            {
                num4 = 0.0;
            }
            int num5 = 0;
            double num6 = 0.0;
            int num7 = 0;
            bool flag = false;
            bool flag2 = false;
            num5 = firstRow;
            // Adds rows while they fit. num4 is the height used so far and num is the height
            // available.
            while (num5 < layoutRows.Count)
            {
                num7 = num5;
                num6 = rowsHeights[num5];
                // A row counts as not fitting only if it overflows by more than 0.001, which
                // absorbs rounding.
                if (num4 + num6 - num > 0.001)
                {
                    // The first row of the part still does not fit after two failed attempts in a
                    // row, so the table cannot be placed at all.
                    if (num5 == firstRow && failedAttempts > 1)
                    {
                        throw new PdfInvalidFlowLayoutException("Too large table cannot be split between pages.");
                    }
                    // Space left for the row that does not fit.
                    double num8 = num - num4;
                    // A row is split only if the space left is larger than its MinHeight and the
                    // row allows it.
                    if (num8 > layoutRows[num5].MinHeight && layoutRows[num5].EnableRowSplit)
                    {
                        PdfFlowTableRow[] array = EnableSymbol(layoutRows[num5], num8);
                        if (array[0] != null)
                        {
                            // The first half takes all the remaining space. Its map row is copied
                            // and a zero height is inserted for the second half, so rowsHeights
                            // and cellsMap stay in step with layoutRows.
                            rowsHeights[num5] = num8;
                            DuplicateCellsMapRow(num5);
                            InsertRowHeight(num5 + 1, 0.0);
                            layoutRows[num5] = array[0];
                            layoutRows.Insert(num5 + 1, array[1]);
                            // The part is now full, and num5 moves to the second half so it starts
                            // the next part.
                            num4 = num;
                            flag = true;
                            num5++;
                        }
                    }
                    // Spanned cells that cross the break are split only when the space left
                    // exceeds the current row's MinHeight.
                    if (layoutRows[num5].MinHeight < num8)
                    {
                        flag2 = SplitSpannedCells(num7, flag, num8);
                    }
                    // When SplitSpannedCells inserted a row but no normal row split happened, the
                    // row at the break is now cut to the remaining space and is included in this
                    // part.
                    if (flag2 && !flag)
                    {
                        num5++;
                    }
                    break;
                }
                num4 += num6;
                num5++;
            }
            // The header height is added so the part's height covers header and body.
            num4 += y2;
            // No row was placed although rows exist, so the attempt fails. An empty table goes on
            // and is laid out as complete.
            if (num5 == firstRow && layoutRows.Count > 0)
            {
                failedAttempts++;
                return -1;
            }
            // Full outer width of the table, used for alignment.
            double num9 = num3 + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right;
            double num10 = 0.0;
            // Offset of the table's outer box within the available width. With Center, a table
            // wider than the space is held at the left edge instead of being pushed further left.
            switch (horizontalAlign)
            {
                case PdfGraphicAlign.Near:
                    num10 = 0.0;
                    break;
                case PdfGraphicAlign.Center:
                    num10 = (width - num9) / 2.0;
                    if (num10 < 0.0)
                    {
                        num10 = 0.0;
                    }
                    break;
                case PdfGraphicAlign.Far:
                    num10 = width - num9;
                    break;
            }
            // Rectangle 0 is the cell area inside both margin sets, 1 is the inner box that gets
            // the background, and 2 is the outer box with margins.
            outputRectangles[0].Left = x + num10 + OuterMargins.Left + InnerMargins.Left;
            outputRectangles[0].Top = y;
            outputRectangles[0].Width = num3;
            outputRectangles[0].Height = num4;
            // Only the first part starts below the top margins; continuation parts start directly
            // at y.
            if (partsCount == 0)
            {
                outputRectangles[0].Top += OuterMargins.Top + InnerMargins.Top;
                outputRectangles[0].Height -= OuterMargins.Top + InnerMargins.Top;
            }
            outputRectangles[1].Left = x + num10 + OuterMargins.Left;
            outputRectangles[1].Top = y;
            outputRectangles[1].Width = num3 + InnerMargins.Left + InnerMargins.Right;
            outputRectangles[1].Height = num4;
            if (partsCount == 0)
            {
                outputRectangles[1].Top += OuterMargins.Top;
                outputRectangles[1].Height -= OuterMargins.Top;
            }
            outputRectangles[2].Left = x + num10;
            outputRectangles[2].Top = y;
            outputRectangles[2].Width = num3 + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right;
            outputRectangles[2].Height = num4;
            outputHeight = num4;
            partsCount++;
            failedAttempts = 0;
            lastRow = num5 - 1;
            // Rows are left over, so the part ends without bottom margins, which belong to the
            // last part only.
            if (num5 < layoutRows.Count)
            {
                return 0;
            }
            // Bottom margins are added to the last part but clamped to the available height, so
            // margins never make the part overflow.
            outputRectangles[1].Height += InnerMargins.Bottom;
            if (outputRectangles[1].Height > height)
            {
                outputRectangles[1].Height = height;
            }
            outputRectangles[2].Height += InnerMargins.Bottom + OuterMargins.Bottom;
            if (outputRectangles[2].Height > height)
            {
                outputRectangles[2].Height = height;
            }
            outputHeight = outputRectangles[2].Height;
            return 1;
        }

        internal override void ReplaceTreeNode(PdfGraphics graphics, double pageX, double pageY, double pageWidth, double pageHeight, PdfVisualRectangle[] outputRectangles)
        {
            // The page is found from the graphics object; the named destination points at the top
            // of the cell area.
            PdfPage pdfPage = graphics.RebuildToolbar as PdfPage;
            AddNamedDestination(pdfPage, outputRectangles[0].Top);
            OnBeforeContentDraw(pdfPage, outputRectangles);
            // The background fills the inner box. In a tagged document it is marked as an artifact
            // so it is not read as content.
            if (Background != null)
            {
                if (structureElement != null)
                {
                    graphics.BeginArtifactMarkedContent();
                }
                graphics.DrawRectangle(Background, outputRectangles[1].Left, outputRectangles[1].Top, outputRectangles[1].Width, outputRectangles[1].Height);
                if (structureElement != null)
                {
                    graphics.EndMarkedContent();
                }
            }
            double num = 0.0;
            // The header draws into the same rectangles first, and its height without margins
            // becomes the offset of the first body row.
            if (headerTable != null && headerTable.Rows.Count > 0)
            {
                headerTable.ReplaceTreeNode(graphics, pageX, pageY, pageWidth, pageHeight, outputRectangles);
                num = headerTable.GetContentHeight(pageWidth, true);
                num = num - headerTable.OuterMargins.Top - headerTable.OuterMargins.Bottom - headerTable.InnerMargins.Top - headerTable.InnerMargins.Bottom;
            }
            PdfFlowTableCell pdfFlowTableCell = null;
            // Body rows start below the header inside the cell area.
            double num2 = outputRectangles[0].Top + num;
            double num3 = 0.0;
            // Only the rows placed by the last InsertBookmark are drawn.
            for (int i = firstRow; i <= lastRow; i++)
            {
                double num4 = outputRectangles[0].Left;
                num3 = rowsHeights[i];
                for (int j = 0; j < columnsWidths.Length; j++)
                {
                    // Positions covered by a span return null and are skipped, but x still
                    // advances by the column width so later columns stay aligned.
                    pdfFlowTableCell = GetCellAt(i, j);
                    if (pdfFlowTableCell != null)
                    {
                        double width = this.columnsWidths[j];
                        double height = num3;
                        // A spanned cell is drawn with its full span width and height, not a
                        // single column and row.
                        if (spannedCells.ContainsKey(pdfFlowTableCell))
                        {
                            GroupInfo groupInfo = spannedCells[pdfFlowTableCell];
                            width = groupInfo.Width;
                            height = groupInfo.Height;
                        }
                        if (this.beforeCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs pdfFlowTableCellDrawEventArgs = new PdfFlowTableCellDrawEventArgs(pdfPage, pdfFlowTableCell);
                            pdfFlowTableCellDrawEventArgs.CellBounds = new PdfVisualRectangle(num4, num2, width, height);
                            this.beforeCellDraw(this, pdfFlowTableCellDrawEventArgs);
                        }
                        // For a header table, the owning table's handlers are raised too, with
                        // this header table as the sender.
                        if (rootTable != null && rootTable.beforeCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs pdfFlowTableCellDrawEventArgs2 = new PdfFlowTableCellDrawEventArgs(pdfPage, pdfFlowTableCell);
                            pdfFlowTableCellDrawEventArgs2.CellBounds = new PdfVisualRectangle(num4, num2, width, height);
                            rootTable.beforeCellDraw(this, pdfFlowTableCellDrawEventArgs2);
                        }
                        // The last argument tells the cell whether its row has a maximum height.
                        pdfFlowTableCell.SearchAction(graphics, j, num4, num2, width, height, layoutRows[i].MaxHeight > 0.0);
                        if (this.afterCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs pdfFlowTableCellDrawEventArgs3 = new PdfFlowTableCellDrawEventArgs(pdfPage, pdfFlowTableCell);
                            pdfFlowTableCellDrawEventArgs3.CellBounds = new PdfVisualRectangle(num4, num2, width, height);
                            this.afterCellDraw(this, pdfFlowTableCellDrawEventArgs3);
                        }
                        if (rootTable != null && rootTable.afterCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs pdfFlowTableCellDrawEventArgs4 = new PdfFlowTableCellDrawEventArgs(pdfPage, pdfFlowTableCell);
                            pdfFlowTableCellDrawEventArgs4.CellBounds = new PdfVisualRectangle(num4, num2, width, height);
                            rootTable.afterCellDraw(this, pdfFlowTableCellDrawEventArgs4);
                        }
                    }

                    num4 += this.columnsWidths[j];
                }
                num2 += num3;
            }
            OnAfterContentDraw(pdfPage, outputRectangles);
            return;
        }

        /// <summary>
        /// Rebuilds cellsMap and spannedCells from rows: every cell with ColSpan or RowSpan above 1
        /// is placed in the first column not yet covered by an earlier span.
        /// </summary>
        private void BuildCellsMap()
        {
            spannedCells.Clear();
            cellsMap = new List<byte[]>();
            for (int i = 0; i < rows.Count; i++)
            {
                cellsMap.Add(new byte[columns.Length]);
            }
            // This overlap flag is set on the first overlap and never cleared, so from then on no
            // further span is registered.
            bool flag = false;
            for (int j = 0; j < rows.Count; j++)
            {
                PdfFlowTableRow pdfFlowTableRow = rows[j];
                for (int k = 0; k < pdfFlowTableRow.Cells.Count; k++)
                {
                    PdfFlowTableCell pdfFlowTableCell = pdfFlowTableRow.Cells[k];
                    // Single cells need no map entry; their columns stay 0.
                    if (pdfFlowTableCell.ColSpan <= 1 && pdfFlowTableCell.RowSpan <= 1)
                    {
                        continue;
                    }
                    // Finds the column of the k-th listed cell by counting columns not marked 1.
                    // With row map [2,1,0], k = 1 skips the covered column and lands on column 2.
                    int num = -1;
                    int cellIndex = -1;
                    for (int l = 0; l < columns.Length; l++)
                    {
                        if (cellsMap[j][l] != 1)
                        {
                            cellIndex++;
                            if (cellIndex == k)
                            {
                                num = l;
                                break;
                            }
                        }
                    }
                    if (num >= 0)
                    {
                        // Spans are clamped to the table: a RowSpan of 5 starting at the last of 3
                        // rows covers only that row.
                        int num2 = Math.Min(rows.Count, j + (int)pdfFlowTableCell.RowSpan);
                        int num4 = Math.Min(columns.Length, num + (int)pdfFlowTableCell.ColSpan);
                        // After clamping a span may shrink to one cell; then it is not recorded.
                        if (num2 - j > 1 || num4 - num > 1)
                        {
                            int num5 = j;
                            while (num5 < num2 && !flag)
                            {
                                int num6 = num;
                                while (num6 < num4 && !flag)
                                {
                                    flag = cellsMap[num5][num6] != 0;
                                    num6++;
                                }
                                num5++;
                            }
                            // Covered columns are marked 1 and the top-left is then set to 2, so
                            // the cell itself still counts as a listed cell in its row.
                            if (!flag)
                            {
                                for (int m = j; m < num2; m++)
                                {
                                    for (int n = num; n < num4; n++)
                                    {
                                        cellsMap[m][n] = 1;
                                    }
                                }
                                cellsMap[j][num] = 2;
                                // Row and Column are in layout coordinates; Width and Height are
                                // filled in by ComputeRowsHeights.
                                GroupInfo value = new GroupInfo
                                {
                                    Cell = pdfFlowTableCell,
                                    Row = j,
                                    Column = num,
                                    RowSpan = num2 - j,
                                    ColSpan = num4 - num
                                };
                                spannedCells[pdfFlowTableCell] = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns column definitions into point widths: fixed widths first, then percentages of the
        /// given width, then columns whose Width is 0 share what is left equally.
        /// </summary>
        private double SetColumnsWidths(double width)
        {
            double num = 0.0;
            double resultWidth = 0.0;
            for (int i = 0; i < columns.Length; i++)
            {
                if (!columns[i].WidthIsRelativeToTable)
                {
                    columnsWidths[i] = columns[i].Width;
                    num += columnsWidths[i];
                }
                // resultWidth counts the columns whose Width is 0, whether or not they are
                // relative.
                if (columns[i].Width == 0.0)
                {
                    resultWidth += 1.0;
                }
            }
            // Fixed widths alone wider than the space cannot be laid out.
            if (num > width)
            {
                throw new PdfInvalidFlowLayoutException("Too large table cannot be split between pages.");
            }
            double num2 = num;
            for (int j = 0; j < columns.Length; j++)
            {
                if (columns[j].WidthIsRelativeToTable)
                {
                    // Example with width 500 and columns fixed 100, 50%, 0%: fixed gives 100,
                    // relative gives 250 and 0, so num2 is 350.
                    columnsWidths[j] = width * columns[j].Width / 100.0;
                    num2 += columnsWidths[j];
                }
            }
            // A total over the width by more than 0.1 throws; smaller overflows are taken as
            // rounding.
            if (num2 - width > 0.1)
            {
                throw new PdfInvalidFlowLayoutException("Too large table cannot be split between pages.");
            }
            if (resultWidth > 0.0)
            {
                // In the example the one zero-width column gets (500 - 350) / 1 = 150.
                double num3 = (width - num2) / resultWidth;
                for (int k = 0; k < columns.Length; k++)
                {
                    if (columns[k].Width == 0.0)
                    {
                        columnsWidths[k] = num3;
                    }
                }
            }
            // The returned width is taken before the leftover is shared, so in the example it is
            // 350 even though the columns add up to 500.
            return num2;
        }

        /// <summary>
        /// Raises each row from firstRow onward to the height its cells need, caps it at the row's
        /// MaxHeight, and then makes every spanned cell's group tall enough by growing its last
        /// row.
        /// </summary>
        private void ComputeRowsHeights(double targetHeight)
        {
            // Every call starts again from MinHeight, so heights from a previous pass do not
            // accumulate.
            for (int i = firstRow; i < layoutRows.Count; i++)
            {
                rowsHeights[i] = layoutRows[i].MinHeight;
            }
            for (int j = firstRow; j < layoutRows.Count; j++)
            {
                double num = rowsHeights[j];
                double num2 = 0.0;
                GroupInfo groupInfo = null;
                for (int k = 0; k < columnsWidths.Length; k++)
                {
                    PdfFlowTableCell pdfFlowTableCell = GetCellAt(j, k);
                    if (pdfFlowTableCell != null)
                    {
                        double num3 = 0.0;
                        int num4 = 0;
                        // A cell's width is the sum of the columns it spans, clamped to the table;
                        // ColSpan 2 at columns 40 and 60 gives 100.
                        num4 = Math.Min(k + (int)pdfFlowTableCell.ColSpan, columnsWidths.Length);
                        for (int l = k; l < num4; l++)
                        {
                            num3 += columnsWidths[l];
                        }
                        // BatchBuildTreeNode's result at that width is taken as the height this
                        // cell needs.
                        num2 = pdfFlowTableCell.BatchBuildTreeNode(num3);
                        // For a span, the group height is the sum of the current heights of its
                        // rows, raised to the cell's need if that is larger.
                        if (spannedCells.ContainsKey(pdfFlowTableCell))
                        {
                            groupInfo = spannedCells[pdfFlowTableCell];
                            groupInfo.Width = num3;
                            groupInfo.Height = 0.0;
                            num4 = Math.Min(j + (int)pdfFlowTableCell.RowSpan, layoutRows.Count);
                            for (int m = j; m < num4; m++)
                            {
                                groupInfo.Height += rowsHeights[m];
                            }
                            if (groupInfo.Height < num2)
                            {
                                groupInfo.Height = num2;
                            }
                            // A cell spanning rows does not push up this row alone; its need is
                            // settled in the span pass at the end.
                            if (groupInfo.RowSpan > 1)
                            {
                                num2 = 0.0;
                            }
                        }
                    }
                    if (num2 > num)
                    {
                        num = num2;
                    }
                }
                if (num > rowsHeights[j])
                {
                    rowsHeights[j] = num;
                }
                // A positive MaxHeight caps the row, and RemoveStream on the row records that it
                // was cut.
                if (rowsHeights[j] > layoutRows[j].MaxHeight && layoutRows[j].MaxHeight > 0.0)
                {
                    rowsHeights[j] = layoutRows[j].MaxHeight;
                    layoutRows[j].RemoveStream = true;
                }
            }
            // Each span's group height and the total of its rows are made equal.
            double num5 = 0.0;
            foreach (KeyValuePair<PdfFlowTableCell, GroupInfo> item in spannedCells)
            {
                GroupInfo value = item.Value;
                num5 = 0.0;
                for (int n = value.Row; n < value.Row + value.RowSpan; n++)
                {
                    num5 += rowsHeights[n];
                }
                if (value.Height < num5)
                {
                    value.Height = num5;
                }
                else
                {
                    // If the group needs more than its rows provide, the last row takes the rest:
                    // rows of 20 and 20 with a group of 55 make the second row 35.
                    rowsHeights[value.Row + value.RowSpan - 1] += value.Height - num5;
                }
            }
        }

        /// <summary>
        /// Inserts a height into rowsHeights at index, shifting later entries: [10,20,30] with
        /// index 1 and height 0 gives [10,0,20,30].
        /// </summary>
        private void InsertRowHeight(int index, double height)
        {
            double[] array = new double[rowsHeights.Length + 1];
            Array.Copy(rowsHeights, 0, array, 0, index);
            Array.Copy(rowsHeights, index, array, index + 1, rowsHeights.Length - index);
            array[index] = height;
            rowsHeights = array;
        }

        /// <summary>
        /// Inserts a copy of a map row below it, so the second half of a split row keeps the same
        /// covered and anchor columns.
        /// </summary>
        private void DuplicateCellsMapRow(int tableRow)
        {
            byte[] array = new byte[columns.Length];
            Array.Copy(cellsMap[tableRow], array, array.Length);
            cellsMap.Insert(tableRow + 1, array);
        }

        /// <summary>
        /// Updates the map row below row so that each run of covered columns gets an anchor. The
        /// first 1 after a 0 or at the start becomes 2, unless the run already follows a 2;
        /// [0,1,1,0,1] becomes [0,2,1,0,2].
        /// </summary>
        private void MarkSpanStarts(int row)
        {
            byte[] array = cellsMap[row + 1];
            bool flag = true;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == 2)
                {
                    flag = false;
                }
                if (array[i] == 1 && flag)
                {
                    array[i] = 2;
                    flag = false;
                }
                if (array[i] == 0)
                {
                    flag = true;
                }
            }
        }

        /// <summary>
        /// Splits the spanned cells that cross startRow, the row that does not fit, into a part
        /// that ends at startRow and a part that starts below it. Returns true when a row was
        /// inserted, either here or by the row split before it.
        /// </summary>
        private bool SplitSpannedCells(int startRow, bool wasDynRowSpl, double newRowHeight)
        {
            bool flag = wasDynRowSpl;
            Dictionary<PdfFlowTableCell, GroupInfo> dictionary = new Dictionary<PdfFlowTableCell, GroupInfo>();
            List<GroupInfo> list = new List<GroupInfo>();
            // Spans that do not cross startRow are kept. When a row split already inserted a row,
            // spans below startRow move down one row.
            foreach (KeyValuePair<PdfFlowTableCell, GroupInfo> item in spannedCells)
            {
                KeyValuePair<PdfFlowTableCell, GroupInfo> current = item;
                GroupInfo value = current.Value;
                if (value.Row <= startRow)
                {
                    bool flag2 = startRow < value.Row + value.RowSpan;
                    if (flag2)
                    {
                        // A span that ends at startRow after starting above it is kept whole when
                        // no row split happened.
                        if (startRow == value.Row + value.RowSpan - 1 && startRow != value.Row && !wasDynRowSpl)
                        {
                            dictionary[current.Key] = current.Value;
                        }
                        else
                        {
                            list.Add(value);
                        }
                        continue;
                    }
                }
                // The +1 accounts for the row that the earlier row split inserted after startRow.
                if (value.Row > startRow && wasDynRowSpl)
                {
                    value.Row++;
                }
                dictionary[current.Key] = current.Value;
            }
            // Spans are handled in column order; the anchor lookup further down depends on this
            // order.
            list.Sort(new SpanColumnComparer());
            for (int i = 0; i < list.Count; i++)
            {
                GroupInfo groupInfo = list[i];
                if (groupInfo.Row > startRow || startRow >= groupInfo.Row + groupInfo.RowSpan)
                {
                    continue;
                }
                // Height of the first part: the span's rows through startRow, capped at
                // newRowHeight (the space left) when no row split happened.
                double num = 0.0;
                for (int num2 = groupInfo.Row; num2 <= startRow; num2++)
                {
                    num += rowsHeights[num2];
                }
                if (!wasDynRowSpl && num > newRowHeight)
                {
                    num = newRowHeight;
                }
                PdfFlowTableCell[] array = groupInfo.Cell.IncreaseDeployment(groupInfo.Width, num);
                // When the cell could not give a first part, the span stays unsplit without a row
                // split; with a row split, SearchConnection supplies the first part instead.
                if (array[0] == null || array[0].IncreaseIcon)
                {

                    if (!wasDynRowSpl)
                    {
                        dictionary[groupInfo.Cell] = groupInfo;
                        continue;
                    }
                    array[0] = groupInfo.Cell.SearchConnection();
                }
                GroupInfo groupInfo2 = new GroupInfo();
                groupInfo2.Cell = array[0];
                groupInfo2.Column = groupInfo.Column;
                groupInfo2.ColSpan = groupInfo.ColSpan;
                groupInfo2.Row = groupInfo.Row;
                // First part covers Row..startRow; a span at row 2 with RowSpan 3 and startRow 3
                // gives RowSpan 2.
                groupInfo2.RowSpan = startRow - groupInfo.Row + 1;
                groupInfo2.Width = groupInfo.Width;
                groupInfo2.Height = num;
                groupInfo2.Cell.ColSpan = (uint)groupInfo2.ColSpan;
                groupInfo2.Cell.RowSpan = (uint)groupInfo2.RowSpan;
                // Second part starts below startRow with the remaining rows: 3 - 2 = 1 in the
                // example. It gets one more row after a row split or when nothing remained, so
                // that it covers the inserted row.
                GroupInfo groupInfo3 = new GroupInfo();
                groupInfo3.Cell = array[1];
                groupInfo3.Column = groupInfo.Column;
                groupInfo3.ColSpan = groupInfo.ColSpan;
                groupInfo3.Row = startRow + 1;
                groupInfo3.RowSpan = groupInfo.RowSpan - groupInfo2.RowSpan;
                if (wasDynRowSpl || groupInfo3.RowSpan == 0)
                {
                    groupInfo3.RowSpan++;
                }
                groupInfo3.Width = groupInfo.Width;
                // The two parts' heights add up to the original group height.
                groupInfo3.Height = groupInfo.Height - num;
                groupInfo3.Cell.ColSpan = (uint)groupInfo3.ColSpan;
                groupInfo3.Cell.RowSpan = (uint)groupInfo3.RowSpan;
                dictionary[array[0]] = groupInfo2;
                dictionary[array[1]] = groupInfo3;
                // The first span split without a row split inserts one empty row after startRow.
                // The cut row takes the first part's height, and the map and height arrays are
                // extended to match.
                if (!wasDynRowSpl && !flag)
                {
                    flag = true;
                    rowsHeights[startRow] = num;
                    DuplicateCellsMapRow(startRow);
                    InsertRowHeight(startRow + 1, 0.0);
                    // The new row receives the same cell objects as startRow, except the span
                    // being split.
                    layoutRows.Insert(startRow + 1, new PdfFlowTableRow());
                    for (int j = 0; j < layoutRows[startRow].Cells.Count; j++)
                    {
                        if (layoutRows[startRow].Cells[j] != groupInfo.Cell)
                        {
                            layoutRows[startRow + 1].Cells.Add(layoutRows[startRow].Cells[j]);
                        }
                    }
                }
                // Gives the map row below the break an anchor where the continued span now starts.
                MarkSpanStarts(startRow);
                // Walks that map row, counting free and anchor columns to find each cell's index.
                // The i-th anchor gets groupInfo3's cell, padded with nulls if the row is short.
                byte[] array2 = cellsMap[startRow + 1];
                int num4 = -1;
                int num5 = 0;
                for (int k = 0; k < array2.Length; k++)
                {
                    if (array2[k] == 2)
                    {
                        num4++;
                        num5++;
                        if (i == num5 - 1)
                        {
                            while (num4 > layoutRows[startRow + 1].Cells.Count)
                            {
                                layoutRows[startRow + 1].Cells.Add(null);
                            }
                            layoutRows[startRow + 1].Cells.Insert(num4, groupInfo3.Cell);
                        }
                    }
                    if (array2[k] == 0)
                    {
                        num4++;
                    }
                }
                // The first part replaces the original cell, directly when the span started at
                // startRow.
                if (groupInfo.Row == startRow)
                {
                    int index = layoutRows[startRow].Cells.IndexOf(groupInfo.Cell);
                    layoutRows[startRow].Cells[index] = groupInfo2.Cell;
                    continue;
                }
                // When the span started higher, that row is replaced by its RebuildToolbar result
                // before the first part is written at the old cell's index.
                PdfFlowTableRow pdfFlowTableRow = layoutRows[groupInfo.Row].RebuildToolbar();
                int index2 = layoutRows[groupInfo.Row].Cells.IndexOf(groupInfo.Cell);
                layoutRows[groupInfo.Row] = pdfFlowTableRow;
                pdfFlowTableRow.Cells[index2] = groupInfo2.Cell;
            }
            // The row inserted here moves every later span down by one. The kept entries are the
            // same GroupInfo objects, so the new dictionary sees the change too.
            if (!wasDynRowSpl && flag)
            {
                foreach (KeyValuePair<PdfFlowTableCell, GroupInfo> item in spannedCells)
                {
                    if (item.Value.Row > startRow)
                    {
                        item.Value.Row++;
                    }
                }
            }
            // The rebuilt dictionary, holding kept spans and the new parts, becomes the active
            // span list.
            spannedCells = dictionary;
            return flag;
        }

        /// <summary>
        /// Returns the cell drawn at a layout position: the span cell at its top-left, null at
        /// positions a span covers, and otherwise the listed cell found through cellsMap.
        /// </summary>
        private PdfFlowTableCell GetCellAt(int row, int collumn)
        {
            PdfFlowTableCell result = null;
            // A position inside a recorded span is settled here, before the map is consulted.
            foreach (KeyValuePair<PdfFlowTableCell, GroupInfo> item in spannedCells)
            {
                GroupInfo value = item.Value;
                if (row < value.Row)
                {
                    continue;
                }
                bool flag = row < value.Row + value.RowSpan;
                if (flag && collumn >= value.Column && collumn < value.Column + value.ColSpan)
                {
                    if (row == value.Row)
                    {
                        if (collumn == value.Column)
                        {
                            return item.Key;
                        }
                        return null;
                    }
                    return null;
                }
            }
            // Positions outside the table have no cell.
            if (row >= layoutRows.Count || collumn >= columns.Length)
            {
                return null;
            }
            // The column becomes a Cells index by counting map entries not marked 1; with map
            // [2,1,0], column 2 is the second entry counted, so Cells[1] is returned.
            int num = -1;
            for (int i = 0; i <= collumn; i++)
            {
                if (cellsMap[row][i] != 1)
                {
                    num++;
                }
            }
            if (num >= 0 && num < layoutRows[row].Cells.Count)
            {
                result = layoutRows[row].Cells[num];
            }
            return result;
        }

        /// <summary>
        /// Looks up the cell's row in layoutRows and its index in that row. The result is that
        /// index when the map row has at least that many free or anchor columns, otherwise -1.
        /// </summary>
        internal int FindForm(PdfFlowTableCell cell)
        {
            int num = -1;
            int row = layoutRows.IndexOf(cell.Row);
            int row2 = cell.Row.Cells.IndexOf(cell);
            for (int i = 0; i < columns.Length; i++)
            {
                if (cellsMap[row][i] == 2 || cellsMap[row][i] == 0)
                {
                    num++;
                }
                if (num == row2)
                {
                    break;
                }
            }
            if (num != row2)
            {
                num = -1;
            }
            return num;
        }

        /// <summary>
        /// Splits one layout row at newRowHeight into two rows, one cell part per column. Spanned
        /// cells stay whole in the first row and are left to SplitSpannedCells.
        /// </summary>
        internal PdfFlowTableRow[] EnableSymbol(PdfFlowTableRow uniqueRow, double newRowHeight)
        {
            PdfFlowTableRow pdfFlowTableRow = new PdfFlowTableRow();
            PdfFlowTableRow pdfFlowTableRow2 = new PdfFlowTableRow();
            pdfFlowTableRow.Background = (pdfFlowTableRow2.Background = uniqueRow.Background);
            // The row's index comes from its table's layoutRows, so uniqueRow must be a row
            // currently laid out.
            int rootColumn = uniqueRow.Table.layoutRows.IndexOf(uniqueRow);
            bool flag = false;
            PdfFlowTableCell[] array = null;
            for (int i = 0; i < columns.Length; i++)
            {
                PdfFlowTableCell pdfFlowTableCell = GetCellAt(rootColumn, i);
                if (pdfFlowTableCell == null)
                {
                    continue;
                }
                GroupInfo groupInfo = null;
                double num = columnsWidths[i];
                // A spanned cell is measured by its span width, not a single column.
                if (spannedCells.ContainsKey(pdfFlowTableCell))
                {
                    groupInfo = spannedCells[pdfFlowTableCell];
                    num = groupInfo.Width;
                }
                int index = layoutRows[rootColumn].Cells.IndexOf(pdfFlowTableCell);
                // Plain cells are split with IncreaseDeployment. Spans and empty slots get two
                // null parts, and a span then keeps its own cell in the first row.
                array = ((uniqueRow.Cells[index] == null || groupInfo != null) ? new PdfFlowTableCell[2] : uniqueRow.Cells[index].IncreaseDeployment(num, newRowHeight));
                // The row counts as split only if at least one cell gives a first part whose
                // IncreaseIcon is false.
                if (array[0] != null)
                {
                    flag = flag || !array[0].IncreaseIcon;
                }
                if (groupInfo != null)
                {
                    array[0] = groupInfo.Cell;
                }
                pdfFlowTableRow.Cells.Add(array[0]);
                if (groupInfo == null)
                {
                    pdfFlowTableRow2.Cells.Add(array[1]);
                }
            }
            PdfFlowTableRow[] array2 = new PdfFlowTableRow[2];
            // The halves meet at the break, so the first half loses its bottom borders and the
            // second half its top borders, and the edge shows only at the table's real ends.
            if (flag)
            {
                array2[0] = pdfFlowTableRow;
                for (int j = 0; j < pdfFlowTableRow.Cells.Count; j++)
                {
                    if (pdfFlowTableRow.Cells[j] != null && pdfFlowTableRow.Cells[j].Borders != null && pdfFlowTableRow.Cells[j].Borders.Bottom != null)
                    {
                        pdfFlowTableRow.Cells[j].Borders.Bottom = null;
                        pdfFlowTableRow.Cells[j].Borders.SplitTextFile = false;
                    }
                }
                array2[1] = pdfFlowTableRow2;
                for (int k = 0; k < pdfFlowTableRow2.Cells.Count; k++)
                {
                    if (pdfFlowTableRow2.Cells[k] != null && pdfFlowTableRow2.Cells[k].Borders != null && pdfFlowTableRow2.Cells[k].Borders.Top != null)
                    {
                        pdfFlowTableRow2.Cells[k].Borders.Top = null;
                        pdfFlowTableRow2.Cells[k].Borders.NavigateRegistry = false;
                    }
                }
            }
            else
            {
                // Nothing could be split, so the first half is null and the whole row moves on;
                // its cells are pointed back to it.
                array2[0] = null;
                array2[1] = uniqueRow;
                for (int l = 0; l < uniqueRow.Cells.Count; l++)
                {
                    if (uniqueRow.Cells[l] != null)
                    {
                        uniqueRow.Cells[l].Row = uniqueRow;
                    }
                }
            }
            return array2;
        }

        /// <summary>
        /// Like GetCellAt, but on the caller's rows: any position covered by a span returns the
        /// span cell, and otherwise column is used directly as the Cells index.
        /// </summary>
        private PdfFlowTableCell GetLogicalCellAt(int row, int column)
        {
            PdfFlowTableCell result = null;
            foreach (KeyValuePair<PdfFlowTableCell, GroupInfo> item in spannedCells)
            {
                GroupInfo value = item.Value;
                if (row < value.Row)
                {
                    continue;
                }
                bool flag = row < value.Row + value.RowSpan;
                if (flag && column >= value.Column && column < value.Column + value.ColSpan)
                {
                    return item.Key;
                }
            }
            if (row >= rows.Count || column >= columns.Length)
            {
                return null;
            }
            if (column >= 0 && column < rows[row].Cells.Count)
            {
                result = rows[row].Cells[column];
            }
            return result;
        }

        /// <summary>
        /// Builds the tagged structure: a Table element under parent, then header cells as TH and
        /// body cells as TD, each told which header cell is above it.
        /// </summary>
        internal override void FormatForm(PdfStructureElement parent)
        {
            if (structureElement == null)
            {
                structureElement = new PdfStructureElement("Table");
            }
            parent.AppendChild(structureElement);
            // Header rows run before body rows, top to bottom, so any cell looked up above has
            // already been through UpdateMethod.
            for (int i = 0; i < headerTable.Rows.Count; i++)
            {
                headerTable.Rows[i].SplitTextFile(structureElement);
                for (int j = 0; j < headerTable.Rows[i].Cells.Count; j++)
                {
                    if (headerTable.Rows[i].Cells[j] == null)
                    {
                        continue;
                    }
                    PdfStructureElement headerElement = new PdfStructureElement("TH");
                    // The ID is made from the element's hash code so that cells below can refer to
                    // it.
                    headerElement.ID = "TH" + headerElement.GetHashCode();
                    string aboveCell = null;
                    // A header cell in row i is linked to the cell at the same index in header row
                    // i - 1.
                    if (i > 0)
                    {
                        PdfFlowTableCell pdfFlowTableCell = headerTable.GetLogicalCellAt(i - 1, j);
                        if (pdfFlowTableCell != null)
                        {
                            aboveCell = pdfFlowTableCell.StructureElement.ID;
                        }
                    }
                    headerTable.Rows[i].Cells[j].UpdateMethod(headerTable.Rows[i].StructureElement, headerElement, aboveCell);
                }
            }
            for (int k = 0; k < rows.Count; k++)
            {
                rows[k].SplitTextFile(structureElement);
                for (int l = 0; l < rows[k].Cells.Count; l++)
                {
                    if (rows[k].Cells[l] != null)
                    {
                        string aboveCell2 = null;
                        // Every body cell is linked to the cell at the same index in the last
                        // header row; with no header rows there is no link.
                        if (headerTable.Rows.Count > 0)
                        {
                            PdfFlowTableCell pdfFlowTableCell2 = headerTable.GetLogicalCellAt(headerTable.Rows.Count - 1, l);
                            if (pdfFlowTableCell2 != null)
                            {
                                aboveCell2 = pdfFlowTableCell2.StructureElement.ID;
                            }
                        }
                        rows[k].Cells[l].UpdateMethod(rows[k].StructureElement, new PdfStructureElement("TD"), aboveCell2);
                    }
                }
            }
        }

        /// <summary>
        /// Position and size of a spanned cell in layout coordinates; RowSpan and ColSpan are
        /// already clamped to the table.
        /// </summary>
        private class GroupInfo
        {
            internal PdfFlowTableCell Cell;

            internal int Row;

            internal int Column;

            internal int RowSpan;

            internal int ColSpan;

            internal double Width;

            internal double Height;
        }

        /// <summary>
        /// Orders spans by starting column, left to right, so SplitSpannedCells can match them to
        /// the anchors of a map row.
        /// </summary>
        private class SpanColumnComparer : IComparer<GroupInfo>
        {
            public int Compare(GroupInfo x, GroupInfo y)
            {
                if (x.Column < y.Column)
                {
                    return -1;
                }
                if (x.Column > y.Column)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
