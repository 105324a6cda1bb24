/*
 * Lays out and draws a table of string, image or form XObject cells in a PDF flow document, and
 * cuts it across pages when it does not fit. Each main table owns a header table built from the
 * same column array, and that header is laid out again at the top of every portion of the table.
 * Layout runs in a fixed order. ShowAspect resets the working row list, the row heights and the
 * span grid. Allocate sizes columns and rows and decides how many rows fit, and DisconnectSymbol
 * then draws exactly those rows. LoadToolbox uses the Allocate result to keep the table whole,
 * defer it, or cut it into two new tables; cells spanning rows or columns are tracked in a byte
 * grid and span records that the splitting code keeps in step with the row list and heights.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using PdfStructureElement = MivaFen.LogicalStructure.PdfStructureElement;
using MivaFen.Xamarin.Mac;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Provides support for creating content table in PDF.
    /// </summary>
    public class PdfFlowTableContent : PdfFlowContent
    {
        // set when this table acts as the header of another table
        private PdfFlowTableContent m_rootTable;
        /// <summary>
        /// Column definitions. The same array object is handed to the header table, so both lay out
        /// against identical column settings.
        /// </summary>
        private PdfFlowTableColumn[] m_internalColumns;
        /// <summary>
        /// Working row list for one layout pass. ShowAspect fills it with the rows of m_rows, and
        /// Allocate and AddPartialRow insert extra rows into it when a row or a row-spanning cell
        /// is cut at a break, so its indices can drift away from those of m_rows.
        /// </summary>
        private PdfFlowTableRowCollection m_partialRows;
        /// <summary>
        /// Resolved width in points of each grid column, written by SortPage; sizing and drawing
        /// read widths from here rather than from the column definitions.
        /// </summary>
        private double[] m_columnWidths;
        /// <summary>
        /// Height of each row in m_partialRows, index for index. Any row inserted into
        /// m_partialRows also gets an entry here through AddSpaceForRow, so the two stay aligned.
        /// </summary>
        private double[] m_rowHeights;
        /// <summary>
        /// Span grid with one byte array per row and one byte per column: 0 for a free position, 1
        /// for a position covered by a spanning cell, and 2 for the top-left position where a span
        /// starts. InsertSpanArray keeps it aligned with m_partialRows when rows are inserted.
        /// </summary>
        private List<byte[]> m_spanArray;
        /// <summary>
        /// Span records keyed by the spanning cell. The records are mutable reference objects, so
        /// changing a record's start row or sizes changes what every lookup through this dictionary
        /// sees.
        /// </summary>
        private Dictionary<PdfFlowTableCell, RowSpanInfo> m_rowSpanStartCells;
        /// <summary>
        /// Table holding the header rows. It is created only for a table built without a root
        /// table, so a header table has no header of its own.
        /// </summary>
        private PdfFlowTableContent m_headerTable;
        private PdfFlowTableRowCollection m_rows;
        private double m_minRowHeight;
        private double m_maxRowHeight;
        private PdfFlowTableCell m_defaultCell;
        private PdfPen m_border;
        private PdfGraphicAlign m_cellHorizontalAlign;
        /// <summary>
        /// Number of Allocate calls that succeeded since the last ShowAspect. A value above zero
        /// means the table is being continued, which drops the top margins and the top offset.
        /// </summary>
        private int m_drawnRowIndex;
        /// <summary>
        /// Number of consecutive Allocate calls that placed nothing; it is reset to zero on
        /// success. Once it is above 1, an Allocate whose first pending row still overflows throws
        /// instead of returning -1 again.
        /// </summary>
        private int m_tableDrawLoopcounter;
        /// <summary>
        /// First and last index in m_partialRows placed by the most recent Allocate.
        /// DisconnectSymbol draws exactly this range and LoadToolbox cuts after m_rowLastIndex;
        /// ShowAspect sets m_rowLastIndex to -1 so the next Allocate starts at row 0.
        /// </summary>
        private int m_rowStartIndex;
        private int m_rowLastIndex;

        /// <summary>
        /// Shared setup for all constructors: an empty row collection, empty span records, and a
        /// string cell with inner margins of 1 as the template that CreateCell copies from.
        /// </summary>
        protected PdfFlowTableContent()
        {
            m_rows = new PdfFlowTableRowCollection(this);
            m_rowSpanStartCells = new Dictionary<PdfFlowTableCell, RowSpanInfo>();
            m_defaultCell = new PdfFlowTableStringCell();
            m_defaultCell.InnerMargins = new PdfFlowContentMargins(1);
            m_drawnRowIndex = 0;
            m_tableDrawLoopcounter = 0;
            m_cellHorizontalAlign = PdfGraphicAlign.Near;
        }

        /// <summary>
        /// Creates <see cref="PdfFlowTableContent"/> object.
        /// </summary>
        /// <param name="columnCount">Number of columns to add.</param>
        public PdfFlowTableContent(int columnCount)
            : this()
        {
            // Zero or negative counts are rejected before any array is allocated.
            if (columnCount <= 0) throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(139794));

            //add new columns to mInternalColumns
            m_internalColumns = new PdfFlowTableColumn[columnCount];

            // add columns
            for (int i = 0; i < columnCount; i++)
            {
                m_internalColumns[i] = new PdfFlowTableColumn();
                // Equal relative shares: with 3 columns each Width is 33.33, and because
                // WidthIsRelativeToTable is set, SortPage reads it as a percentage of the usable
                // table width.
                m_internalColumns[i].Width = 100d / (double)columnCount;
                m_internalColumns[i].WidthIsRelativeToTable = true;
            }

            // The header table comes next because it takes this same column array and this table
            // as its root.
            m_columnWidths = new double[columnCount];

            // create role of header table
            m_headerTable = new PdfFlowTableContent(m_internalColumns, this);
        }

        /// <summary>
        /// Creates <see cref="PdfFlowTableContent"/> object.
        /// </summary>
        /// <param name="columns">Array of <see cref="PdfFlowTableColumn"/> objects, which represents columns of a table.</param>
        public PdfFlowTableContent(PdfFlowTableColumn[] columns)
            : this(columns, null)
        {
        }

        /// <summary>
        /// Builds a table from caller-supplied columns. A null array, an empty array or a null
        /// entry throws, and the message for a null entry includes its index. With a null rootTable
        /// a header table is created with this table as its root. With a rootTable given, the new
        /// table is itself a header table and gets no header, which keeps construction from
        /// recursing.
        /// </summary>
        private PdfFlowTableContent(PdfFlowTableColumn[] columns, PdfFlowTableContent rootTable)
            : this()
        {
            if (columns == null)
            {
                throw new ArgumentNullException(FileCollection.DetachQueue(139817));
            }

            if (columns.Length == 0)
            {
                throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(139832));
            }

            //validate Columns properties
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i] == null)
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(139861) + i.ToString() + FileCollection.DetachQueue(73779));
                }
            }

            m_internalColumns = columns;
            m_columnWidths = new double[columns.Length];

            //if not partial create role for the header rows.
            if (rootTable == null)
            {
                m_headerTable = new PdfFlowTableContent(columns, this);
            }


            m_rootTable = rootTable;
        }

        /// <summary>
        /// Non-null only on a header table. DisconnectSymbol uses it to raise the owning table's
        /// cell draw events for header cells.
        /// </summary>
        internal PdfFlowTableContent RootTable
        {
            get
            {
                return m_rootTable;
            }
        }

        /// <summary>
        /// Occurs before table cell is drawn.
        /// </summary>
        public event EventHandler<PdfFlowTableCellDrawEventArgs> BeforeCellDraw;

        /// <summary>
        /// Occurs after table cell is drawn.
        /// </summary>
        public event EventHandler<PdfFlowTableCellDrawEventArgs> AfterCellDraw;

        /// <summary>
        /// Provides access to the column information for this table.
        /// </summary>
        public PdfFlowTableColumn[] Columns
        {
            get
            {
                return m_internalColumns;
            }

            internal set
            {
                m_internalColumns = value;
            }
        }

        internal double[] ColumnWidths
        {
            get
            {
                return m_columnWidths;
            }
        }

        internal PdfFlowTableContent HeaderTable
        {
            get
            {
                return m_headerTable;
            }
        }

        /// <summary>
        /// Provides access to the table header rows collection, which repeated on every page the table is displayed on.
        /// </summary>
        public PdfFlowTableRowCollection HeaderRows
        {
            get
            {
                // Header rows live in the separate header table, so rows added here are laid out
                // and drawn by that table above the body rows.
                return m_headerTable.Rows;
            }
        }

        /// <summary>
        /// Provides access to the table rows collection.
        /// </summary>
        public PdfFlowTableRowCollection Rows
        {
            get
            {
                return m_rows;
            }
        }

        /// <summary>
        /// Gets or sets minimum row height.
        /// </summary>
        public double MinRowHeight
        {
            get
            {
                return m_minRowHeight;
            }
            set
            {
                // Zero is allowed; only negative heights are rejected.
                if (value < 0) throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(139267));
                m_minRowHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets maximum row height.
        /// </summary>
        public double MaxRowHeight
        {
            get
            {
                return m_maxRowHeight;
            }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(139292));
                m_maxRowHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets default <see cref="PdfFlowTableCell"/> type.
        /// All created cells using <see cref="CreateCell"/> method has copy behavior from this default cell.
        /// </summary>
        public PdfFlowTableCell DefaultCell
        {
            set
            {
                m_defaultCell = value;
            }

            get
            {
                return m_defaultCell;
            }
        }

        /// <summary>
        /// Gets or sets table border.
        /// </summary>
        public PdfPen Border
        {
            get
            {
                return m_border;
            }

            set
            {
                m_border = value;
            }
        }

        /// <summary>
        /// Gets or sets horizontal alignment of the table inside given area on the PDF page.
        /// </summary>
        public PdfGraphicAlign HorizontalAlign
        {
            set
            {
                m_cellHorizontalAlign = value;
            }

            get
            {
                return m_cellHorizontalAlign;
            }
        }

        /// <summary>
        /// Creates a shallow copy of cell header.
        /// </summary>
        /// <param name="cellContent">The content for a new cell. If NULL, the content from cell header will be used, otherwise given object must be
        /// of the same type as type of the header. For example if the header is of <see cref="PdfFlowTableImageCell"/> type, cellContent
        /// must be <see cref="PdfImage"/> object.</param>
        /// <returns>Cell of type as defined by cell header.</returns>
        public PdfFlowTableCell CreateCell(object cellContent)
        {
            // Without a template cell there is nothing to copy, so the call fails with a layout
            // exception.
            if (m_defaultCell == null)
            {
                throw new PdfInvalidFlowLayoutException(FileCollection.DetachQueue(139317));
            }

            PdfFlowTableCell newCell = null;

            PdfFlowTableStringCell sourceStringCell = m_defaultCell as PdfFlowTableStringCell;

            if (sourceStringCell != null)
            {
                PdfFlowTableStringCell newStringCell = new PdfFlowTableStringCell();
                newStringCell.Background = sourceStringCell.Background;
                newStringCell.Color = sourceStringCell.Color;
                newStringCell.Content = sourceStringCell.Content;
                newStringCell.Font = sourceStringCell.Font;
                newStringCell.HorizontalAlign = sourceStringCell.HorizontalAlign;
                newStringCell.RebuildIcon = sourceStringCell.RebuildIcon;
                newStringCell.VerticalAlign = sourceStringCell.VerticalAlign;
                newStringCell.EnablePartition = sourceStringCell.EnablePartition;
                // The margins are a new PdfFlowContentMargins built from the template's, so
                // changing them on the new cell leaves the template's margins object alone. The
                // other properties are assigned as they are.
                newStringCell.InnerMargins = new PdfFlowContentMargins(sourceStringCell.InnerMargins);
                newStringCell.Multiline = sourceStringCell.Multiline;
                newStringCell.ForceLongWordsWrap = sourceStringCell.ForceLongWordsWrap;
                newStringCell.TextDirection = sourceStringCell.TextDirection;

                // Any non-null content is turned into text with ToString; null keeps the
                // template's text.
                if (cellContent != null)
                {
                    newStringCell.Content = cellContent.ToString();
                }

                newCell = newStringCell;
            }
            else
            {
                PdfFlowTableImageCell sourceImageCell = m_defaultCell as PdfFlowTableImageCell;
                if (sourceImageCell != null)
                {
                    // Image and form XObject templates are copied through their copy constructors.
                    // The content argument replaces the copied content only when it has the
                    // matching type; any other object is ignored.
                    PdfFlowTableImageCell newImageCell = new PdfFlowTableImageCell(sourceImageCell);

                    PdfImage image = cellContent as PdfImage;

                    if (image != null)
                    {
                        newImageCell.Content = image;
                    }

                    newCell = newImageCell;
                }
                else
                {
                    PdfFlowTableFormXObjectCell sourceFormXObjectCell = m_defaultCell as PdfFlowTableFormXObjectCell;
                    if (sourceFormXObjectCell != null)
                    {
                        PdfFlowTableFormXObjectCell newFormXObjectCell = new PdfFlowTableFormXObjectCell(sourceFormXObjectCell);
                        PdfFormXObject content = cellContent as PdfFormXObject;
                        if (content != null)
                        {
                            newFormXObjectCell.Content = content;
                        }

                        newCell = newFormXObjectCell;
                    }
                }
            }

            // Borders get a new PdfFlowContentBorders filled from the template's values, so a
            // later change to one cell's borders object does not reach the other's.
            if (m_defaultCell.Borders != null)
            {
                newCell.Borders = new PdfFlowContentBorders();
                newCell.Borders.Top = m_defaultCell.Borders.Top;
                newCell.Borders.ProcessLine = m_defaultCell.Borders.ProcessLine;
                newCell.Borders.Bottom = m_defaultCell.Borders.Bottom;
                newCell.Borders.DisconnectCommand = m_defaultCell.Borders.DisconnectCommand;
                newCell.Borders.Left = m_defaultCell.Borders.Left;
                newCell.Borders.DisconnectPlugin = m_defaultCell.Borders.DisconnectPlugin;
                newCell.Borders.Right = m_defaultCell.Borders.Right;
                newCell.Borders.BuildActivity = m_defaultCell.Borders.BuildActivity;
            }

            return newCell;
        }

        /// <summary>
        /// Gets height of the content in points. Calculation is performed based on provided<see cref="PdfFlowContent.AvailableWidth" /> of the content.
        /// </summary>
        /// <param name="width">Available width used for calculation of content height.</param>
        /// <returns>Height of the content in points.</returns>
        public override double GetContentHeight(double width)
        {
            // The result is cached per width: asking again with the same width returns the stored
            // height without laying the table out again.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;
                double nextLayout = 0;
                // Allocate fills three rectangles. Index 0 is the cell area inside both margins,
                // index 1 adds the inner margins and is where the background is painted, and index
                // 2 adds the outer margins and gives the full box.
                PdfVisualRectangle[] lockHeader = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

                ShowAspect();
                // ShowAspect resets the row list and span grid first. The huge height lets every
                // row fit, so the table is measured in one piece and its full box height is the
                // content height.
                Allocate(0, 0, width, 999999999d, lockHeader, ref nextLayout);

                contentHeight = lockHeader[2].Height;
            }

            return contentHeight;
        }

        internal override PdfFlowContent[] LoadToolbox(double availableWidth, double availableHeight)
        {
            // Returns a pair: the part placed in the given area and the part left for the next
            // area, either of which can be null.
            PdfFlowContent[] toc = new PdfFlowContent[2];
            double rowHeight = 0;
            PdfVisualRectangle[] lockHeader = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
            this.ShowAspect();
            // Allocate returns -1 when nothing fits, 0 when only rows up to m_rowLastIndex fit,
            // and 1 when the whole table fits.
            int insertionStatus = this.Allocate(0, 0, availableWidth, availableHeight, lockHeader, ref rowHeight);

            //pass whole content on next page
            if (insertionStatus == -1)
            {
                // Nothing fits here, so the whole table moves to the next area unchanged.
                toc[0] = null;
                toc[1] = this;
            }
            else if (insertionStatus == 0) // split content between both pages
            {
                //create first part:
                PdfFlowTableContent partTable = new PdfFlowTableContent(m_internalColumns);
                // The first part is a new table with the same column array, template cell,
                // background, border, minimum row height and named destination. Header rows are
                // added to it as the same row objects.
                partTable.DefaultCell = m_defaultCell;
                partTable.Background = this.Background;
                partTable.Border = this.m_border;
                partTable.MinRowHeight = this.MinRowHeight;
                partTable.DestinationName = this.DestinationName;

                //copy props from header rows:
                for (int row = 0; row < this.HeaderRows.Count; row++)
                {
                    partTable.HeaderRows.Add(this.HeaderRows[row]);
                }

                if (this.OuterMargins != null)
                {
                    partTable.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
                    // The first part ends at the break, so the bottom outer and inner margins are
                    // set to 0 on its own copies of the margins.
                    partTable.OuterMargins.Bottom = 0;
                }

                if (this.InnerMargins != null)
                {
                    partTable.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
                    partTable.InnerMargins.Bottom = 0;
                }

                int row1;
                // Rows 0 to m_rowLastIndex come from m_partialRows, not m_rows, so a row split by
                // Allocate adds its first half here. Each row goes through its ConnectActivity
                // before being added.
                for (row1 = 0; row1 <= m_rowLastIndex; row1++)
                {
                    partTable.Rows.Add(m_partialRows[row1].ConnectActivity());
                }

                // The second part carries the same settings except the named destination, which
                // goes with the first part only.
                PdfFlowTableContent partTable_new = new PdfFlowTableContent(m_internalColumns);
                partTable_new.DefaultCell = m_defaultCell;
                partTable_new.Background = this.Background;
                partTable_new.Border = this.m_border;
                partTable_new.MinRowHeight = this.MinRowHeight;

                //copy props from header rows:
                for (int row = 0; row < this.HeaderRows.Count; row++)
                {
                    partTable_new.HeaderRows.Add(this.HeaderRows[row]);
                }

                if (this.OuterMargins != null)
                {
                    partTable_new.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
                    // The continuation starts at the top of the next area, so its top margins are
                    // set to 0 while the bottom margins remain.
                    partTable_new.OuterMargins.Top = 0;
                }

                if (this.InnerMargins != null)
                {
                    partTable_new.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
                    partTable_new.InnerMargins.Top = 0;
                }

                //create partial content object:
                for (row1 = m_rowLastIndex + 1; row1 < m_partialRows.Count; row1++)
                {
                    // The remaining rows, including the second half of a split row, go to the
                    // continuation table.
                    partTable_new.Rows.Add(m_partialRows[row1].ConnectActivity());
                }

                toc[0] = partTable;
                // Both parts point to this table's structure element, so they sit under one
                // structure element.
                partTable.StructureElement = this.structureElement;
                toc[1] = partTable_new;
                partTable_new.StructureElement = this.structureElement;
            }
            else
            {
                // The whole table fits, so it is returned as the placed part and nothing is left
                // over.
                toc[0] = this;
                toc[1] = null;
            }

            return toc;
        }

        internal override void ShowAspect()
        {
            //prepare header table
            if (m_headerTable != null)
            {
                // The header table gets this table's background and border, and it is prepared
                // only when it has rows.
                if (m_headerTable.Rows.Count > 0)
                {
                    m_headerTable.Background = this.Background;
                    m_headerTable.Border = this.m_border;
                    m_headerTable.ShowAspect();
                }
            }

            //calc max height of each row and add row into new row collection
            m_drawnRowIndex = 0;
            // With m_rowLastIndex at -1, the next Allocate computes its start row as 0.
            m_rowStartIndex = 0;
            m_rowLastIndex = -1;

            //populate row minimum  heights
            m_rowHeights = new double[m_rows.Count];
            // Heights start from each row's minimum height; PopulateCell raises them later from
            // the cell contents.
            for (int i = 0; i < m_rowHeights.Length; i++)
            {
                m_rowHeights[i] = m_rows[i].MinHeight;
            }

            // A fresh working list holds the same row objects as m_rows, so inserting rows here
            // does not change how many rows m_rows has.
            m_partialRows = new PdfFlowTableRowCollection(this);

            for (int i = 0; i < m_rows.Count; i++)
            {
                m_partialRows.Add(m_rows[i]);
            }

            // The span grid is built from m_rows, which at this point lines up row for row with
            // m_partialRows.
            SetSpanDetails();
        }

        internal override int Allocate(double x, double y, double availableWidth, double availableHeight, PdfVisualRectangle[] lockHeader, ref double nextLayout)
        {
            double headerheight = 0;

            double currentAvailableHeight = availableHeight;

            if (m_headerTable != null)
            {
                if (m_headerTable.Rows.Count > 0)
                {
                    // The header is prepared again on every call. It then takes copies of this
                    // table's margins with the bottom ones zeroed, so the body rows follow it
                    // directly.
                    m_headerTable.ShowAspect();
                    //add special margins
                    //remove Bottom marginclear
                    m_headerTable.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
                    m_headerTable.OuterMargins.Bottom = 0;
                    m_headerTable.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
                    m_headerTable.InnerMargins.Bottom = 0;

                    // if this is not first time drawing this table and there ar edifferent headers, lets remove top margin
                    if (m_drawnRowIndex > 0)
                    {
                        // On a continuation the header sits at the top of the new area, so its top
                        // margins are dropped as well.
                        m_headerTable.OuterMargins.Top = 0;
                        m_headerTable.InnerMargins.Top = 0;
                    }

                    // The header must fit completely. If it does not, the whole table is reported
                    // as not fitting and the failed attempt is counted.
                    if (m_headerTable.Allocate(x, y, availableWidth, availableHeight, lockHeader, ref nextLayout) != 1)
                    {
                        m_tableDrawLoopcounter++;
                        return -1;
                    }

                    // The header's full box height is taken off the height left for body rows, and
                    // it is added back into the table height after the row loop.
                    currentAvailableHeight -= lockHeader[2].Height;
                    headerheight = lockHeader[2].Height;
                }
            }

            // Continues after the rows placed by the previous call; right after ShowAspect this is
            // row 0.
            m_rowStartIndex = m_rowLastIndex + 1;
            // Usable width for columns. For example, 500 minus outer margins of 10 and 10 and
            // inner margins of 5 and 5 gives 470.
            double totalWidth = availableWidth - (this.OuterMargins.Left + this.OuterMargins.Right) - (this.InnerMargins.Left + this.InnerMargins.Right);

            // tableContentWidth is the sum of the absolute and percentage column widths that
            // SortPage returns; columns with a Width of zero are not part of it.
            double tableContentWidth = SortPage(totalWidth);

            PopulateCell(currentAvailableHeight); // auto sizes the row heights

            //calculate total content height
            double height = this.OuterMargins.Top + this.InnerMargins.Top;
            // The top margins count here only on the first call of a table without header rows.
            // With a header they are already inside the header's height, and on a continuation
            // they are dropped.
            if (m_drawnRowIndex > 0 || (m_headerTable != null && m_headerTable.Rows.Count > 0))
            {
                height = 0;
            }

            int i1 = 0;
            double rowHeight = 0;
            int total_iteration_count = 0;
            bool cont = false;
            bool row_split_loop = false;

            // Adds row heights until one overflows the remaining height. After the loop, i1 is one
            // past the last row placed on this call.
            for (i1 = m_rowStartIndex; i1 < m_partialRows.Count; i1++)
            {
                total_iteration_count = i1;
                rowHeight = m_rowHeights[i1];

                //this row does not fit
                if ((height + rowHeight - currentAvailableHeight) > 0.001)
                {
                    // The row overflows by more than 0.001 points. If it is the first pending row
                    // and two earlier calls placed nothing, the layout cannot move forward and
                    // throws.
                    if (i1 == m_rowStartIndex && m_tableDrawLoopcounter > 1) //tried to many times
                    {
                        throw new PdfInvalidFlowLayoutException(FileCollection.DetachQueue(139426));
                    }

                    double remaining_height = currentAvailableHeight - height;
                    // A row is split only when the space left is larger than its minimum height
                    // and the row allows splitting.
                    if (remaining_height > m_partialRows[i1].MinHeight)
                    {
                        if (m_partialRows[i1].EnableRowSplit)
                        {
                            // try to break this row
                            PdfFlowTableRow[] rows = SplitRow(m_partialRows[i1], remaining_height);

                            if (rows[0] != null)
                            {
                                // The first half takes exactly the remaining height. The span grid
                                // row is then duplicated and a zero-height slot inserted, so
                                // m_spanArray and m_rowHeights stay aligned with the row inserted
                                // into m_partialRows next.
                                m_rowHeights[i1] = remaining_height;

                                // duplicate span markers for the new row
                                InsertSpanArray(i1);

                                // insert height for the new row
                                AddSpaceForRow(i1 + 1, 0);

                                // update rows:
                                m_partialRows[i1] = rows[0];
                                // The second half goes right after the first, moving every later
                                // row down by one.
                                m_partialRows.Insert(i1 + 1, rows[1]);

                                // this loop will break because remaining height will be 0
                                height = currentAvailableHeight;
                                // Setting height to the full available height ends the loop. i1
                                // then points at the second half, which becomes the first row of
                                // the next call.
                                row_split_loop = true;

                                // because this row is split we increase this value:
                                i1++;
                            }
                        }
                    }

                    // When the row's minimum height is below the space left, AddPartialRow cuts
                    // any row-spanning cells that cross the break. It receives the original index
                    // of the overflowing row and whether that row was just split.
                    if (m_partialRows[i1].MinHeight < remaining_height)
                    {
                        cont = AddPartialRow(total_iteration_count, row_split_loop, remaining_height);
                    }

                    // If AddPartialRow inserted a continuation row and this row was not split, the
                    // cut row now holds only the part before the break and is placed on this call,
                    // so i1 moves past it.
                    if (cont && !row_split_loop)
                    {
                        i1++;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    height += rowHeight;
                }
            }

            // The header height is added to the body height so the rectangles and nextLayout cover
            // both.
            height += headerheight;

            //check if this end last row and there are rows available
            if (i1 == m_rowStartIndex && m_partialRows.Count > 0)
            {
                // No row fitted although rows remain, so the table reports -1 and counts the
                // failure. An empty table skips this check and is placed with only its margins and
                // header.
                m_tableDrawLoopcounter++;
                return -1;
            }

            // tableContentHeight holds the table's full horizontal extent: the column widths plus
            // the left and right inner and outer margins. It is used only for alignment.
            double tableContentHeight = tableContentWidth + (this.InnerMargins.Left + this.InnerMargins.Right + this.OuterMargins.Left + this.OuterMargins.Right);
            //divide content

            double offsetToFitPageWidth = 0;

            // Near keeps the table at x. Center with 500 available and an extent of 365 gives (500
            // - 365) / 2 = 67.5, raised to the left margins if smaller. Far puts the table flush
            // right at 500 - 365 = 135.
            switch (m_cellHorizontalAlign)
            {
                case PdfGraphicAlign.Near:
                    offsetToFitPageWidth = 0;
                    break;
                case PdfGraphicAlign.Center:
                    offsetToFitPageWidth = (availableWidth - tableContentHeight) / 2.0d;
                    if (offsetToFitPageWidth < (this.InnerMargins.Left + this.OuterMargins.Left))
                    {
                        offsetToFitPageWidth = (this.InnerMargins.Left + this.OuterMargins.Left);
                    }

                    break;
                case PdfGraphicAlign.Far:
                    offsetToFitPageWidth = availableWidth - tableContentHeight;
                    break;
            }

            //set position
            lockHeader[0].Left = x + offsetToFitPageWidth + this.OuterMargins.Left + this.InnerMargins.Left; // x;
            lockHeader[0].Top = y;
            lockHeader[0].Width = tableContentWidth;
            lockHeader[0].Height = height;

            // On the first call the content and background rectangles start below the top margins;
            // a continuation starts at y.
            if (m_drawnRowIndex == 0)
            {
                lockHeader[0].Top += this.OuterMargins.Top + this.InnerMargins.Top;
                lockHeader[0].Height -= (this.OuterMargins.Top + this.InnerMargins.Top);
            }

            lockHeader[1].Left = x + offsetToFitPageWidth + this.OuterMargins.Left; // x;
            lockHeader[1].Top = y;
            lockHeader[1].Width = tableContentWidth + this.InnerMargins.Left + this.InnerMargins.Right;
            lockHeader[1].Height = height;

            if (m_drawnRowIndex == 0)
            {
                lockHeader[1].Top += this.OuterMargins.Top;
                lockHeader[1].Height -= (this.OuterMargins.Top);
            }

            lockHeader[2].Left = x + offsetToFitPageWidth; //x;
            lockHeader[2].Top = y;
            lockHeader[2].Width = tableContentWidth + this.InnerMargins.Left + this.InnerMargins.Right + this.OuterMargins.Left + this.OuterMargins.Right;
            lockHeader[2].Height = height;

            nextLayout = height;

            // Records a successful call: the continuation state, a failure counter back at zero,
            // and the last placed row for DisconnectSymbol and LoadToolbox.
            m_drawnRowIndex++;
            m_tableDrawLoopcounter = 0;
            m_rowLastIndex = i1 - 1;

            // Rows remain, so the result is a partial placement and the bottom margins are left
            // off.
            if (i1 < m_partialRows.Count)
            {
                return 0;
            }
            else
            {
                // All rows are placed. The bottom margins are added, each rectangle is capped at
                // availableHeight, and nextLayout reports the full box height.
                lockHeader[1].Height += this.InnerMargins.Bottom;

                // limit to the available height
                if (lockHeader[1].Height > availableHeight)
                {
                    lockHeader[1].Height = availableHeight;
                }

                lockHeader[2].Height += this.InnerMargins.Bottom + this.OuterMargins.Bottom;

                // limit to the available height
                if (lockHeader[2].Height > availableHeight)
                {
                    lockHeader[2].Height = availableHeight;
                }

                nextLayout = lockHeader[2].Height;
                return 1;
            }
        }

        internal override void DisconnectSymbol(PdfGraphics graphics, double x, double y, double availableWidth, double availableHeight, PdfVisualRectangle[] lockHeader)
        {
            PdfPage parentPage = graphics.ConnectActivity as PdfPage;

            // The destination is placed at the top of the content rectangle that Allocate
            // computed, so this method must follow the Allocate that placed these rows.
            this.AddNamedDestination(parentPage, lockHeader[0].Top);
            OnBeforeContentDraw(parentPage, lockHeader);

            if (Background != null)
            {
                // When the table is tagged, the background is wrapped as artifact content so it
                // stays out of the logical structure.
                if (structureElement != null)
                {
                    graphics.BeginArtifactMarkedContent();
                }

                graphics.DrawRectangle(Background,
                                       lockHeader[1].Left,
                                       lockHeader[1].Top,
                                       lockHeader[1].Width,
                                       lockHeader[1].Height);

                if (structureElement != null)
                {
                    graphics.EndMarkedContent();
                }
            }

            //offsets set before row is drawn;
            double headerheight = 0;

            if (m_headerTable != null)
            {
                if (m_headerTable.Rows.Count > 0)
                {
                    // The header table draws into the same rectangles, so its rows start from
                    // lockHeader[0].Top.
                    m_headerTable.DisconnectSymbol(graphics, x, y, availableWidth, availableHeight, lockHeader);

                    // The header's height from GetContentHeight, minus its top and bottom outer
                    // and inner margins, becomes the offset of the first body row below
                    // lockHeader[0].Top.
                    headerheight = m_headerTable.GetContentHeight(availableHeight, true);
                    headerheight = headerheight - m_headerTable.OuterMargins.Top - m_headerTable.OuterMargins.Bottom - m_headerTable.InnerMargins.Top - m_headerTable.InnerMargins.Bottom;
                }
            }

            //redo column width calculations
            PdfFlowTableCell cell = null;
            double cell_top = lockHeader[0].Top + headerheight;
            double cell_left;
            // Draws only the rows placed by the latest Allocate.
            for (int i = m_rowStartIndex; i <= m_rowLastIndex; i++)
            {
                cell_left = lockHeader[0].Left;
                double rowHeight = m_rowHeights[i];

                for (int j = 0; j < m_internalColumns.Length; j++)
                {
                    cell = GetTableCell(i, j);

                    if (cell != null)
                    {
                        double cell_width = m_columnWidths[j];
                        double local_rowHeight = rowHeight;

                        RowSpanInfo spanInfo = null;
                        // A spanning cell is drawn once, at its start position, with the width and
                        // height that PopulateCell stored for the whole span.
                        if (m_rowSpanStartCells.ContainsKey(cell))
                        {
                            spanInfo = m_rowSpanStartCells[cell];
                            cell_width = spanInfo.widthToFitInto;
                            local_rowHeight = spanInfo.heightToFitInto;
                        }

                        if (this.BeforeCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs arg = new PdfFlowTableCellDrawEventArgs(parentPage, cell);
                            arg.CellBounds = new PdfVisualRectangle(cell_left, cell_top, cell_width, local_rowHeight);
                            this.BeforeCellDraw(this, arg);
                        }

                        // For a header table the owning table's handlers are raised too, so
                        // subscribers to the main table also see header cells; the sender passed
                        // is the header table.
                        if (m_rootTable != null && m_rootTable.BeforeCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs arg = new PdfFlowTableCellDrawEventArgs(parentPage, cell);
                            arg.CellBounds = new PdfVisualRectangle(cell_left, cell_top, cell_width, local_rowHeight);
                            m_rootTable.BeforeCellDraw(this, arg);
                        }

                        // The last argument tells the cell whether its row has a maximum height
                        // set.
                        cell.OpenView(graphics, j, cell_left, cell_top, cell_width, local_rowHeight, (m_partialRows[i].MaxHeight > 0));

                        if (this.AfterCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs arg = new PdfFlowTableCellDrawEventArgs(parentPage, cell);
                            arg.CellBounds = new PdfVisualRectangle(cell_left, cell_top, cell_width, local_rowHeight);
                            this.AfterCellDraw(this, arg);
                        }

                        if (m_rootTable != null && m_rootTable.AfterCellDraw != null)
                        {
                            PdfFlowTableCellDrawEventArgs arg = new PdfFlowTableCellDrawEventArgs(parentPage, cell);
                            arg.CellBounds = new PdfVisualRectangle(cell_left, cell_top, cell_width, local_rowHeight);
                            m_rootTable.AfterCellDraw(this, arg);
                        }
                    }

                    // The x position moves by one grid column even when no cell is drawn there, so
                    // the cells after a span or a gap stay on their columns.
                    cell_left = cell_left + m_columnWidths[j];
                }

                cell_top = cell_top + rowHeight;
            }

            OnAfterContentDraw(parentPage, lockHeader);
        }

        /// <summary>
        /// Rebuilds the span grid and span records from m_rows. Cells are matched to grid positions
        /// left to right, skipping positions already covered by spans. Example with 3 columns: a
        /// row 0 cell with RowSpan 2 in column 0 gives row 0 [2,0,0] and row 1 [1,0,0], so the
        /// first two cells of row 1 land in columns 1 and 2.
        /// </summary>
        private void SetSpanDetails()
        {
            m_rowSpanStartCells.Clear();
            m_spanArray = new List<byte[]>();

            for (int i = 0; i < m_rows.Count; i++)
            {
                m_spanArray.Add(new byte[m_internalColumns.Length]);
            }

            bool spanPositionIsAvailable = false;

            for (int i = 0; i < m_rows.Count; i++)
            {
                // next rows to fill
                PdfFlowTableRow row = m_rows[i];

                for (int j = 0; j < row.Cells.Count; j++)
                {
                    PdfFlowTableCell cell = row.Cells[j];

                    // Only cells spanning more than one row or column are entered in the grid.
                    // Plain cells are found later by counting open positions in GetTableCell.
                    if (cell.ColSpan > 1 || cell.RowSpan > 1)
                    {
                        // find out how many gaps in the grid we should start from
                        int startIndexInEmptyRowsGrid = -1;
                        int startIndexInGrid = -1;
                        // Finds grid column k of the row's j-th cell by counting positions not
                        // marked 1. If the row has fewer open positions than the cell's index, the
                        // cell gets no span.
                        for (int k = 0; k < m_internalColumns.Length; k++)
                        {
                            if (m_spanArray[i][k] != 1)
                            {
                                startIndexInGrid++;
                                if (startIndexInGrid == j)
                                {
                                    startIndexInEmptyRowsGrid = k;
                                    break;
                                }
                            }
                        }

                        if (startIndexInEmptyRowsGrid >= 0)
                        {
                            // Spans are clipped to the table. A RowSpan of 5 on the second-to-last
                            // row covers 2 rows, and a ColSpan reaching past the last column stops
                            // at it.
                            int i_last = Math.Min(m_rows.Count, i + (int)cell.RowSpan);
                            int j_last = Math.Min(m_internalColumns.Length, startIndexInEmptyRowsGrid + (int)cell.ColSpan);

                            if ((i_last - i > 1) || (j_last - startIndexInEmptyRowsGrid > 1))
                            {
                                // spanPositionIsAvailable becomes true as soon as a target
                                // position is already marked, and the span is recorded only while
                                // it stays false. A span overlapping another is therefore dropped,
                                // not merged.
                                spanPositionIsAvailable = false;
                                //if the space is not available, then we do not create a cell!
                                for (int cur_i = i; cur_i < i_last && !spanPositionIsAvailable; cur_i++)
                                {
                                    for (int cur_j = startIndexInEmptyRowsGrid; cur_j < j_last && !spanPositionIsAvailable; cur_j++)
                                    {
                                        spanPositionIsAvailable = m_spanArray[cur_i][cur_j] != 0;
                                    }
                                }

                                if (!spanPositionIsAvailable)
                                {
                                    for (int cur_i = i; cur_i < i_last; cur_i++)
                                    {
                                        for (int cur_j = startIndexInEmptyRowsGrid; cur_j < j_last; cur_j++)
                                        {
                                            m_spanArray[cur_i][cur_j] = 1;
                                        }
                                    }

                                    // The start position is marked 2 after the whole block has
                                    // been set to 1, and the record keeps the clipped row and
                                    // column counts.
                                    m_spanArray[i][startIndexInEmptyRowsGrid] = 2;
                                    RowSpanInfo info = new RowSpanInfo();
                                    info.cell = cell;
                                    info.startRow = i;
                                    info.startColumnIndex = startIndexInEmptyRowsGrid;
                                    info.rowSpanCount = i_last - i;
                                    info.cellSpanCount = j_last - startIndexInEmptyRowsGrid;

                                    m_rowSpanStartCells[cell] = info;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves column widths in points. Absolute columns take their Width as it is, percentage
        /// columns take that share of totalWidth, and columns with Width 0 split the rest equally.
        /// Example for 470 points: an absolute 100 and a 50 percent column giving 235 leave 470 -
        /// 335 = 135 for a zero column. The returned sum, 335, leaves the zero columns out.
        /// </summary>
        private double SortPage(double totalWidth)
        {
            //resize columns
            double columnWidth = 0;

            //calculate columns:
            double zeroWidthCount = 0;
            for (int i = 0; i < m_internalColumns.Length; i++)
            {
                if (!m_internalColumns[i].WidthIsRelativeToTable)
                {
                    m_columnWidths[i] = m_internalColumns[i].Width;
                    columnWidth = columnWidth + m_columnWidths[i];
                }

                if (m_internalColumns[i].Width == 0)
                {
                    zeroWidthCount++;
                }
            }

            // Absolute widths that alone are wider than the table are a layout error.
            if (columnWidth > totalWidth)
            {
                throw new PdfInvalidFlowLayoutException(FileCollection.DetachQueue(139602));
            }

            double newWidth = columnWidth;
            for (int i = 0; i < m_internalColumns.Length; i++)
            {
                if (m_internalColumns[i].WidthIsRelativeToTable)
                {
                    m_columnWidths[i] = (totalWidth * m_internalColumns[i].Width) / 100.0d;
                    newWidth = newWidth + m_columnWidths[i];
                }
            }

            // A tolerance of 0.1 points allows for rounding in percentage shares, such as three
            // columns of 33.33 percent; a total more than 0.1 points wider than the table fails.
            if ((newWidth - totalWidth) > 0.100d)
            {
                throw new PdfInvalidFlowLayoutException(FileCollection.DetachQueue(139602));
            }

            // When the other columns use the full width, the zero-width columns stay at 0 points.
            if (zeroWidthCount > 0)
            {
                double remainingWidth = totalWidth - newWidth;

                double zeroSize = remainingWidth / zeroWidthCount;
                for (int i = 0; i < m_internalColumns.Length; i++)
                {
                    if (m_internalColumns[i].Width == 0)
                    {
                        m_columnWidths[i] = zeroSize;
                    }
                }
            }

            return newWidth;
        }

        /// <summary>
        /// Sizes the rows from m_rowStartIndex on. Each row takes the largest of its minimum height
        /// and the heights its cells need at their widths, capped by a positive MaxHeight. Cells
        /// spanning several rows do not raise a single row; in a second pass, any height they still
        /// lack is added to the last row of their span.
        /// </summary>
        private void PopulateCell(double totalHeight)
        {
            // set default values for rows height:
            int i;
            for (i = m_rowStartIndex; i < m_partialRows.Count; i++)
            {
                m_rowHeights[i] = m_partialRows[i].MinHeight;
            }

            // start looping.
            int j;
            for (i = m_rowStartIndex; i < m_partialRows.Count; i++)
            {
                double rowHeight = m_rowHeights[i];
                double height = 0;

                //find max height and width.
                for (j = 0; j < m_internalColumns.Length; j++)
                {
                    PdfFlowTableCell cell = GetTableCell(i, j);
                    if (cell != null)
                    {
                        double cell_width = 0;
                        // A cell's width is the sum of the columns it spans, clipped at the last
                        // column. For columns of 100 and 150 and a ColSpan of 2, that is 250.
                        int index_i = Math.Min(j + (int)cell.ColSpan, m_internalColumns.Length);
                        int k;
                        for (k = j; k < index_i; k++)
                        {
                            cell_width = cell_width + m_columnWidths[k];
                        }

                        // RegisterCondition is given that width, and its result is taken as the
                        // height the cell needs.
                        height = cell.RegisterCondition(cell_width);

                        // For a span start, the record stores the width and a first height guess:
                        // the current heights of the spanned rows, raised to the cell's own
                        // height. At this point the later rows still hold only their minimum
                        // height.
                        if (m_rowSpanStartCells.ContainsKey(cell))
                        {
                            RowSpanInfo info = m_rowSpanStartCells[cell];
                            info.widthToFitInto = cell_width;
                            info.heightToFitInto = 0;

                            index_i = Math.Min(i + (int)cell.RowSpan, m_partialRows.Count);
                            for (k = i; k < index_i; k++)
                            {
                                info.heightToFitInto = info.heightToFitInto + m_rowHeights[k];
                            }

                            if (info.heightToFitInto < height)
                            {
                                info.heightToFitInto = height;
                            }

                            // the height of a cell spanning several rows is distributed later
                            if (info.rowSpanCount > 1)
                            {
                                // Zeroing here keeps a multi-row cell from stretching its first
                                // row. Spans that cover only columns still count toward their row.
                                height = 0;
                            }
                        }
                    }

                    if (height > rowHeight)
                    {
                        rowHeight = height;
                    }
                }

                // set the max height
                if (rowHeight > m_rowHeights[i])
                {
                    m_rowHeights[i] = rowHeight;
                }

                // A positive MaxHeight caps the row and marks it through BuildActivity; a
                // MaxHeight of 0 means no cap.
                if (m_rowHeights[i] > m_partialRows[i].MaxHeight)
                {
                    if (m_partialRows[i].MaxHeight > 0)
                    {
                        m_rowHeights[i] = m_partialRows[i].MaxHeight;
                        m_partialRows[i].BuildActivity = true;
                    }
                }
            }

            double total_height = 0;
            // Second pass over all spans using the final row heights. Example: a cell needing 80
            // over rows of 30 and 30 adds 20 to the second row, while a cell needing 40 instead
            // gets a fit height of 60 so that it fills its span.
            foreach (RowSpanInfo info in m_rowSpanStartCells.Values)
            {
                total_height = 0;
                for (i = info.startRow; i < info.startRow + info.rowSpanCount; i++)
                {
                    total_height = total_height + m_rowHeights[i];
                }

                if (info.heightToFitInto < total_height)
                {
                    info.heightToFitInto = total_height;
                }
                else
                {
                    m_rowHeights[info.startRow + info.rowSpanCount - 1] = m_rowHeights[info.startRow + info.rowSpanCount - 1] + (info.heightToFitInto - total_height);
                }
            }
        }

        /// <summary>
        /// Copies the markers of the row at index into a new grid row placed after it, so a row
        /// inserted after a split starts with the same covered and start positions.
        /// </summary>
        private void InsertSpanArray(int index)
        {
            byte[] newArray = new byte[m_internalColumns.Length];
            Array.Copy(m_spanArray[index], newArray, newArray.Length);
            m_spanArray.Insert(index + 1, newArray);
        }

        /// <summary>
        /// Works on the grid row after index. In each run of non-zero markers bounded by 0 entries,
        /// the first 1 becomes a start marker unless a 2 came earlier in the run, so spans
        /// continuing into that row get a start position there. Example: [1,1,0,1] becomes
        /// [2,1,0,2], while [2,1,1] stays as it is.
        /// </summary>
        private void IncreaseForMergeWithNextRow(int index)
        {
            byte[] newArray = m_spanArray[index + 1];

            bool firstMatch = true;
            for (int i = 0; i < newArray.Length; i++)
            {
                if (newArray[i] == 2)
                {
                    firstMatch = false;
                }

                if (newArray[i] == 1 && firstMatch)
                {
                    newArray[i] = 2;
                    firstMatch = false;
                }

                if (newArray[i] == 0)
                {
                    firstMatch = true;
                }
            }
        }

        /// <summary>
        /// Cuts row-spanning cells that cross the break at row index and rebuilds the span records.
        /// isFromEarlierPage is true when Allocate already split row index; the rows below have
        /// then moved down one and a second-half row exists. totalHeight is the space left at the
        /// break. Returns true when the row was split earlier or this call inserted a continuation
        /// row after it.
        /// </summary>
        private bool AddPartialRow(int index, bool isFromEarlierPage, double totalHeight)
        {
            bool toDiv = isFromEarlierPage;

            Dictionary<PdfFlowTableCell, RowSpanInfo> oldSpanInfo = new Dictionary<PdfFlowTableCell, RowSpanInfo>();
            List<RowSpanInfo> rowSpanInfos = new List<RowSpanInfo>();

            // first of all
            // initialize span markers by blanks
            foreach (KeyValuePair<PdfFlowTableCell, RowSpanInfo> pair in m_rowSpanStartCells)
            {
                // Each record goes into one of two groups: spans that contain row index and must
                // be cut go to rowSpanInfos, and all others stay in oldSpanInfo, the new
                // dictionary.
                RowSpanInfo info = pair.Value;
                // row containing page break between is found
                if (info.startRow <= index)
                {
                    if (index < info.startRow + info.rowSpanCount)
                    {
                        // adding entire row
                        if (index == info.startRow + info.rowSpanCount - 1 && index != info.startRow && !isFromEarlierPage)
                        {
                            // When the row was not split, a span whose last row is the overflowing
                            // row, and which began above it, is kept whole.
                            oldSpanInfo[pair.Key] = pair.Value;
                            continue;
                        }

                        rowSpanInfos.Add(info);
                        continue;
                    }
                }

                // moving cells down
                if (info.startRow > index && isFromEarlierPage)
                {
                    // After a split in Allocate, spans starting below the break move down one row
                    // to follow the inserted second half.
                    info.startRow++;
                }

                oldSpanInfo[pair.Key] = pair.Value;
            }

            // Ordering by start column makes the k-th record match the k-th start marker found
            // when the row after the break is scanned below.
            rowSpanInfos.Sort(new RowSpanSort());

            int k;
            for (k = 0; k < rowSpanInfos.Count; k++)
            {
                // cell information containing page break between
                RowSpanInfo info = rowSpanInfos[k];

                // page break inside a row span cell
                if (info.startRow <= index && index < info.startRow + info.rowSpanCount)
                {
                    // width of the row down to page break
                    double totalHeightDownToBreak = 0;
                    // Height of the spanned rows from the span's start through row index; without
                    // an earlier split it is capped at the space left.
                    for (int j = info.startRow; j <= index; j++)
                    {
                        totalHeightDownToBreak = totalHeightDownToBreak + m_rowHeights[j];
                    }

                    if ((!isFromEarlierPage) && (totalHeightDownToBreak > totalHeight))
                    {
                        totalHeightDownToBreak = totalHeight;
                    }

                    // slicing the cell in two parts: down to break, after break
                    PdfFlowTableCell[] cellparts = info.cell.CopyToolbar(info.widthToFitInto, totalHeightDownToBreak);

                    // CopyToolbar cuts the cell at that width and height. When the first part is
                    // null or has ViewMemory set, the span is kept as it was if the row was not
                    // split; after a split, ToggleXmlFile supplies the first part instead.
                    if ((cellparts[0] == null) || (cellparts[0].ViewMemory))
                    {
                        if (!isFromEarlierPage)
                        {
                            oldSpanInfo[info.cell] = info;
                            continue;
                        }
                        else
                        {
                            cellparts[0] = info.cell.ToggleXmlFile();
                        }
                    }

                    // first part of cell
                    RowSpanInfo newInfo1 = new RowSpanInfo();
                    // The first part covers the span's rows through index and the height down to
                    // the break, and its ColSpan and RowSpan are rewritten to match.
                    newInfo1.cell = cellparts[0];
                    newInfo1.startColumnIndex = info.startColumnIndex;
                    newInfo1.startRow = info.startRow;
                    newInfo1.rowSpanCount = index - info.startRow + 1;
                    newInfo1.cellSpanCount = info.cellSpanCount;
                    newInfo1.widthToFitInto = info.widthToFitInto;
                    newInfo1.heightToFitInto = totalHeightDownToBreak;
                    newInfo1.cell.ColSpan = (uint)newInfo1.cellSpanCount;
                    newInfo1.cell.RowSpan = (uint)newInfo1.rowSpanCount;

                    // second part of the cell
                    RowSpanInfo newInfo2 = new RowSpanInfo();
                    newInfo2.cell = cellparts[1];
                    newInfo2.startColumnIndex = info.startColumnIndex;
                    newInfo2.cellSpanCount = info.cellSpanCount;
                    newInfo2.startRow = index + 1;
                    newInfo2.rowSpanCount = info.rowSpanCount - newInfo1.rowSpanCount;
                    // The second part starts below the break. Example: a span from row 2 over 3
                    // rows, cut at row 3, gives a first part of 2 rows and a second part of 1 row
                    // starting at row 4. After a split the second part gets one more row for the
                    // inserted second half, and a count of 0 is raised to 1.
                    if (isFromEarlierPage || newInfo2.rowSpanCount == 0)
                    {
                        newInfo2.rowSpanCount = newInfo2.rowSpanCount + 1;
                    }

                    newInfo2.widthToFitInto = info.widthToFitInto;
                    newInfo2.heightToFitInto = info.heightToFitInto - totalHeightDownToBreak;
                    newInfo2.cell.ColSpan = (uint)newInfo2.cellSpanCount;
                    newInfo2.cell.RowSpan = (uint)newInfo2.rowSpanCount;

                    oldSpanInfo[newInfo1.cell] = newInfo1;
                    oldSpanInfo[newInfo2.cell] = newInfo2;

                    // This happens once per call. The overflowing row is trimmed to the break
                    // height, and an empty row with a copied grid row and a zero height is
                    // inserted after it; that row receives every cell of m_rows[index] other than
                    // this span's cell.
                    if (!isFromEarlierPage && !toDiv)
                    {
                        toDiv = true;
                        m_rowHeights[index] = totalHeightDownToBreak;

                        InsertSpanArray(index); // index + 1
                        AddSpaceForRow(index + 1, 0);
                        m_partialRows.Insert(index + 1, new PdfFlowTableRow());

                        for (int j = 0; j < m_rows[index].Cells.Count; j++)
                        {
                            if (m_rows[index].Cells[j] != info.cell)
                            {
                                m_partialRows[index + 1].Cells.Add(m_rows[index].Cells[j]);
                            }
                        }
                    }

                    // Marks start positions in the inserted row so the continuation of the span
                    // has a grid position there.
                    IncreaseForMergeWithNextRow(index);

                    //insert entier cell:
                    byte[] array = m_spanArray[index + 1];
                    // Scans the row after the break: currentCount counts cell slots (markers 0 and
                    // 2) and notSpanCount counts start markers. At the k-th start marker, the
                    // second part is inserted into that row's cells at the matching slot, with
                    // null entries padding the list if it is shorter.
                    int currentCount = -1;
                    int notSpanCount = 0;
                    for (int j = 0; j < array.Length; j++)
                    {
                        if (array[j] == 2)
                        {
                            currentCount++;
                            notSpanCount++;
                            if (k == notSpanCount - 1)
                            {
                                // add spaces for cells
                                while (currentCount > m_partialRows[index + 1].Cells.Count)
                                {
                                    m_partialRows[index + 1].Cells.Add(null);
                                }

                                m_partialRows[index + 1].Cells.Insert(currentCount, newInfo2.cell);
                            }
                        }

                        // do not increase this for cells spanning across multiple columns
                        if (array[j] == 0)
                        {
                            currentCount++;
                        }
                    }

                    // update cell position
                    if (info.startRow == index)
                    {
                        // The first part replaces the original cell where the span starts. That
                        // happens either directly in row index, or in a ConnectActivity result of
                        // the start row that then replaces that row in m_rows.
                        int newCellIndex = m_rows[index].Cells.IndexOf(info.cell);
                        m_rows[index].Cells[newCellIndex] = newInfo1.cell;
                    }
                    else
                    {
                        // create new row by copy current row
                        PdfFlowTableRow copy = m_rows[info.startRow].ConnectActivity();
                        int start_cell_index = m_rows[info.startRow].Cells.IndexOf(info.cell);
                        m_rows[info.startRow] = copy;

                        // set the start cell
                        copy.Cells[start_cell_index] = (newInfo1.cell);
                    }
                }
            }

            // Without an earlier split, the row inserted after index moves every kept record that
            // starts below index down one row.
            if (!isFromEarlierPage)
            {
                // moving cells down
                foreach (KeyValuePair<PdfFlowTableCell, RowSpanInfo> pair in oldSpanInfo)
                {
                    if (pair.Value.startRow > index)
                    {
                        pair.Value.startRow++;
                    }
                }
            }

            // The rebuilt dictionary replaces the old records; records that were not rebuilt are
            // the same objects as before.
            m_rowSpanStartCells = oldSpanInfo;
            return toDiv;
        }

        /// <summary>
        /// Returns a copy of m_rowHeights one entry longer, with space inserted at index:
        /// [10,20,30] with index 1 and a space of 0 becomes [10,0,20,30].
        /// </summary>
        private void AddSpaceForRow(int index, double space)
        {
            double[] newRowHeight = new double[m_rowHeights.Length + 1];
            Array.Copy(m_rowHeights, 0, newRowHeight, 0, index);
            Array.Copy(m_rowHeights, index, newRowHeight, index + 1, m_rowHeights.Length - index);
            newRowHeight[index] = space;

            m_rowHeights = newRowHeight;
        }

        /// <summary>
        /// Maps a grid position to a cell. A position inside a span returns the span's cell at its
        /// top-left and null elsewhere, so a spanning cell is sized and drawn once. Other positions
        /// index the row's Cells list by counting positions not marked 1 up to the column: with
        /// markers [2,1,0], column 2 maps to Cells[1]. Out-of-range rows, columns or indexes give
        /// null.
        /// </summary>
        private PdfFlowTableCell GetTableCell(int row, int column)
        {
            PdfFlowTableCell returnCell = null;

            // check there is a span active
            foreach (RowSpanInfo info in m_rowSpanStartCells.Values)
            {
                if (row >= info.startRow)
                {
                    if (row < (info.startRow + info.rowSpanCount))
                    {
                        if (column >= info.startColumnIndex)
                        {
                            if (column < (info.startColumnIndex + info.cellSpanCount))
                            {
                                // only the top left position of a span holds the cell
                                if (row == info.startRow && column == info.startColumnIndex)
                                {
                                    return info.cell;
                                }

                                return null;
                            }
                        }
                    }
                }
            }

            if (row >= m_partialRows.Count || column >= m_internalColumns.Length)
            {
                return null;
            }

            // find its data from span grid
            int gridIndexInRow = -1;
            for (int i = 0; i <= column; i++)
            {
                if (m_spanArray[row][i] != 1)
                {
                    gridIndexInRow++;
                }
            }

            if (gridIndexInRow >= 0)
            {
                if (gridIndexInRow < m_partialRows[row].Cells.Count)
                {
                    returnCell = m_partialRows[row].Cells[gridIndexInRow];
                }
            }

            return returnCell;
        }

        /// <summary>
        /// Counts the positions marked 0 or 2 in the cell's grid row until the count reaches the
        /// cell's index in its row. The result is that index when the row has enough such positions
        /// and -1 otherwise: with markers [2,1,0], index 1 returns 1 and index 2 returns -1.
        /// </summary>
        internal int GetDefinedColumIndex(PdfFlowTableCell cell)
        {
            int colIndex = -1;
            int rowIndex = m_partialRows.IndexOf(cell.Row);
            int actualIndex = cell.Row.Cells.IndexOf(cell);

            for (int i = 0; i < m_internalColumns.Length; i++)
            {
                if (m_spanArray[rowIndex][i] == 2 || m_spanArray[rowIndex][i] == 0)
                {
                    colIndex++;
                }

                if (colIndex == actualIndex)
                {
                    break;
                }
            }

            if (colIndex != actualIndex)
            {
                colIndex = -1;
            }

            return colIndex;
        }

        /// <summary>
        /// Cuts a row at remainingHeight into two new rows with the same background. Ordinary cells
        /// are cut with CopyToolbar, while a span start cell goes whole into the first half and
        /// adds nothing to the second, because AddPartialRow handles spans. When no cell yields a
        /// usable first part, the first result is null and the second is the unchanged row.
        /// </summary>
        internal PdfFlowTableRow[] SplitRow(PdfFlowTableRow mainRow, double remainingHeight)
        {
            PdfFlowTableRow firstHalf = new PdfFlowTableRow();
            PdfFlowTableRow secondHalf = new PdfFlowTableRow();

            firstHalf.Background = secondHalf.Background = mainRow.Background;

            // The index is looked up in the working list of the table that owns the row.
            int row_index = mainRow.Table.m_partialRows.IndexOf(mainRow);

            bool can_split = false;
            for (int i = 0; i < m_internalColumns.Length; i++)
            {
                PdfFlowTableCell cell = GetTableCell(row_index, i);
                if (cell != null)
                {
                    RowSpanInfo info = null;
                    double cellwidthToFitInto = m_columnWidths[i];
                    if (m_rowSpanStartCells.ContainsKey(cell))
                    {
                        info = m_rowSpanStartCells[cell];
                        cellwidthToFitInto = info.widthToFitInto;
                    }

                    int index = m_partialRows[row_index].Cells.IndexOf(cell);
                    PdfFlowTableCell[] cell_parts;
                    // For span cells cell_parts stays two null entries, so such a cell never
                    // enables a split by itself.
                    if (mainRow.Cells[index] != null && info == null)
                    {
                        cell_parts = mainRow.Cells[index].CopyToolbar(cellwidthToFitInto, remainingHeight);
                    }
                    else
                    {
                        cell_parts = new PdfFlowTableCell[2];
                    }

                    // can_split becomes true as soon as any cell has a first part with ViewMemory
                    // not set.
                    if (cell_parts[0] != null)
                    {
                        can_split = can_split || !cell_parts[0].ViewMemory;
                    }

                    if (info != null)
                    {
                        cell_parts[0] = info.cell;
                    }

                    firstHalf.Cells.Add(cell_parts[0]);
                    if (info == null)
                    {
                        secondHalf.Cells.Add(cell_parts[1]);
                    }
                }
            }

            PdfFlowTableRow[] rows = new PdfFlowTableRow[2];

            if (can_split)
            {
                rows[0] = firstHalf;

                // Cells in the first half lose their bottom border and cells in the second half
                // their top border, so no line is drawn at the cut. Only cells that have a border
                // object with that line set are changed.
                for (int i = 0; i < firstHalf.Cells.Count; i++)
                {
                    if (firstHalf.Cells[i] != null)
                    {
                        if (firstHalf.Cells[i].Borders != null)
                        {
                            if (firstHalf.Cells[i].Borders.Bottom != null)
                            {
                                firstHalf.Cells[i].Borders.Bottom = null;
                                firstHalf.Cells[i].Borders.DisconnectCommand = false;
                            }
                        }
                    }
                }

                rows[1] = secondHalf;

                for (int i = 0; i < secondHalf.Cells.Count; i++)
                {
                    if (secondHalf.Cells[i] != null)
                    {
                        if (secondHalf.Cells[i].Borders != null)
                        {
                            if (secondHalf.Cells[i].Borders.Top != null)
                            {
                                secondHalf.Cells[i].Borders.Top = null;
                                secondHalf.Cells[i].Borders.ProcessLine = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // Each cell's Row is set back to mainRow before the row is returned for the next
                // area.
                rows[0] = null;
                rows[1] = mainRow;
                for (int i = 0; i < mainRow.Cells.Count; i++)
                {
                    if (mainRow.Cells[i] != null)
                    {
                        mainRow.Cells[i].Row = mainRow;
                    }
                }
            }

            return rows;
        }

        /// <summary>
        /// Header variant of GetTableCell: any position inside a span returns the span's cell, so
        /// cells below a spanning header can link to it. Other positions use column directly as an
        /// index into m_rows[row].Cells, without the grid mapping.
        /// </summary>
        private PdfFlowTableCell GetHeaderTableCell(int row, int column)
        {
            PdfFlowTableCell returnCell = null;
            // check there is a span active
            foreach (RowSpanInfo info in m_rowSpanStartCells.Values)
            {
                if (row >= info.startRow)
                {
                    if (row < (info.startRow + info.rowSpanCount))
                    {
                        if (column >= info.startColumnIndex)
                        {
                            if (column < (info.startColumnIndex + info.cellSpanCount))
                            {
                                return info.cell;
                            }
                        }
                    }
                }
            }

            if (row >= m_rows.Count || column >= m_internalColumns.Length)
            {
                return null;
            }

            // find its data from span grid
            if (column >= 0)
            {
                if (column < m_rows[row].Cells.Count)
                {
                    returnCell = m_rows[row].Cells[column];
                }
            }

            return returnCell;
        }

        /// <summary>
        /// Builds the tagged structure. One table element, reused across calls, is attached to
        /// parentElement, and the header rows and body rows go under it. Header cells link to the
        /// cell above them in the previous header row, and body cells to the cell at their position
        /// in the last header row.
        /// </summary>
        internal override void AttachTreeNode(PdfStructureElement parentElement)
        {
            if (structureElement == null)
            {
                structureElement = new PdfStructureElement(FileCollection.DetachQueue(139778));
            }

            parentElement.AppendChild(structureElement);

            //Set Structure for header table
            for (int i = 0; i < m_headerTable.Rows.Count; i++)
            {
                // Rows are handled top to bottom, so row i - 1 of the header has gone through
                // UnregisterXmlFile before row i reads the StructureElement ID of a cell in it.
                m_headerTable.Rows[i].DisconnectCommand(structureElement);

                // Set structure for each cell in header  row
                for (int j = 0; j < m_headerTable.Rows[i].Cells.Count; j++)
                {
                    if (m_headerTable.Rows[i].Cells[j] != null)
                    {
                        // Create Structure element for header cell
                        PdfStructureElement cellElement = new PdfStructureElement(FileCollection.DetachQueue(139789));
                        // The ID is the same base string followed by the element's hash code.
                        cellElement.ID = FileCollection.DetachQueue(139789) + cellElement.GetHashCode().ToString();

                        // Check if there is superior header is available , Set it for current header cell , To generate TH/THAttributes/Headers.
                        string cellID = null;
                        if (i > 0)
                        {
                            PdfFlowTableCell superiorCell = m_headerTable.GetHeaderTableCell(i - 1, j);
                            if (superiorCell != null)
                            {
                                cellID = superiorCell.StructureElement.ID;
                            }
                        }

                        m_headerTable.Rows[i].Cells[j].UnregisterXmlFile(m_headerTable.Rows[i].StructureElement, cellElement, cellID);
                    }
                }
            }

            // Set structure for rows
            for (int i = 0; i < m_rows.Count; i++)
            {
                m_rows[i].DisconnectCommand(structureElement);

                // Set structure for cell
                for (int j = 0; j < m_rows[i].Cells.Count; j++)
                {
                    if (m_rows[i].Cells[j] != null)
                    {
                        string headerCellID = null;

                        // A body cell links to the header cell found at its own Cells index in the
                        // last header row.
                        if (m_headerTable.Rows.Count > 0) //if headers are available link left-most header to this cell
                        {
                            PdfFlowTableCell headerCell = m_headerTable.GetHeaderTableCell(m_headerTable.Rows.Count - 1, j);
                            if (headerCell != null)
                            {
                                headerCellID = headerCell.StructureElement.ID;
                            }
                        }

                        // Every body cell gets a new structure element of its own, with the header
                        // ID found above if there is one.
                        m_rows[i].Cells[j].UnregisterXmlFile(m_rows[i].StructureElement, new PdfStructureElement(FileCollection.DetachQueue(81917)), headerCellID);
                    }
                }
            }
        }

        /// <summary>
        /// Describes one spanning cell: its start row and grid column, its clipped row and column
        /// counts, and the width and height it is drawn into. Because it is a class, a record is
        /// shared wherever it is held, so a change such as startRow++ is seen through the
        /// dictionary and the lists alike.
        /// </summary>
        private class RowSpanInfo
        {
            internal PdfFlowTableCell cell;
            internal int startRow;
            internal int startColumnIndex;
            internal int rowSpanCount;
            internal int cellSpanCount;
            internal double widthToFitInto;
            internal double heightToFitInto;

            public RowSpanInfo()
            {
            }
        }

        /// <summary>
        /// Orders span records by start column only; records with the same start column compare as
        /// equal.
        /// </summary>
        private class RowSpanSort : IComparer<RowSpanInfo>
        {
            public RowSpanSort()
            {
            }

            public int Compare(RowSpanInfo x, RowSpanInfo y)
            {
                if (x.startColumnIndex < y.startColumnIndex)
                {
                    return -1;
                }
                else if (x.startColumnIndex > y.startColumnIndex)
                {
                    return 1;
                }

                return 0;
            }
        }
    }
}
