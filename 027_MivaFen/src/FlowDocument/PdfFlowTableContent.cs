/*
 * Lays out a table of flow cells on PDF pages and splits it across pages when it does not fit.
 * IncreasePackage resets the per-layout state: it copies the rows into a working list, seeds row
 * heights and builds a grid that records where merged cells sit. SplitSymbol then works out column
 * widths and row heights, places as many rows as fit (splitting a row or a merged cell if it must)
 * and fills three bounding rectangles. SaveMenu and GetContentHeight drive that pass, and
 * DisconnectToolbar draws the rows it chose and raises the per-cell events. Header rows live in a
 * nested table that shares the column array and is laid out above the body on every page piece.
 * HideQueue builds the tagged structure tree for the table, its rows and its cells.
 */
using MivaFen.Core;

namespace MivaFen.FlowDocument
{
	using Core.Exceptions;
	using Graphics;
	using LogicalStructure;
	using Mono;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Defines the flow content layout.
	/// </summary>
	/// <seealso cref="T:MivaFen.FlowDocument.PdfFlowContent"/>
	public class PdfFlowTableContent : PdfFlowContent
	{
		/// <summary>
		/// Set only on the nested header-rows table, where it points back to the owning table so
		/// that table's cell-draw handlers also fire for header cells.
		/// </summary>
		private PdfFlowTableContent m_ParentTable;
		private EventHandler<PdfFlowTableCellDrawEventArgs> m_BeforeCellDraw;
		private EventHandler<PdfFlowTableCellDrawEventArgs> m_AfterCellDraw;
		/// <summary>
		/// The same array instance is handed to the nested header table and to the tables SaveMenu
		/// creates, so changing a column changes all of them.
		/// </summary>
		private PdfFlowTableColumn[] m_Columns;
		/// <summary>
		/// Working copy of m_Rows rebuilt by IncreasePackage; row splits replace and insert entries
		/// here and leave m_Rows untouched.
		/// </summary>
		private PdfFlowTableRowCollection m_CachedRows;
		/// <summary>
		/// Filled by CacheColumnWidth on each layout pass, in the same units as the width passed to
		/// SplitSymbol.
		/// </summary>
		private double[] m_ActualColumnWidth;
		/// <summary>
		/// Layout and drawing height of each cached row; InsertRowHeight keeps it index-aligned
		/// with m_CachedRows whenever a row is inserted.
		/// </summary>
		private double[] m_FullRowHeight;
		/// <summary>
		/// One byte per column for each cached row: 0 is a free position, 1 is covered by a merged
		/// cell, 2 is the top-left anchor of a merged cell. DuplicatePositionRow keeps it aligned
		/// with m_CachedRows.
		/// </summary>
		private List<byte[]> m_PositionConflicts;
		/// <summary>
		/// Nested table that holds the header rows; it is null only inside that nested table
		/// itself.
		/// </summary>
		private PdfFlowTableContent m_HeaderRows;
		private PdfFlowTableRowCollection m_Rows;
		private double m_MinRowHeight;
		private double m_MaxRowHeight;
		private PdfFlowTableCell m_DefaultCell;
		private PdfPen m_Border;
		private PdfGraphicAlign m_HorizontalAlign;
		/// <summary>
		/// Number of pieces laid out since the last IncreasePackage; a nonzero value drops the top
		/// margins on continuation pieces.
		/// </summary>
		private int m_SplitCount;
		/// <summary>
		/// Counts consecutive SplitSymbol calls that returned -1 and is reset on success; a second
		/// failure in a row while the first row cannot fit throws.
		/// </summary>
		private int m_HeaderRowsFullHeightWarning;
		/// <summary>
		/// First cached row of the current piece; it is set to one past lastVisibleRow, which
		/// IncreasePackage resets to -1 so that layout starts at row 0.
		/// </summary>
		private int m_FirstRowToLayout;
		private int lastVisibleRow;

        /// <summary>
        /// Defines layout parameters for pdf table content.
        /// </summary>
        /// <remarks>
        /// Table content layout allows to layout flow content in table on a pdf page with repeating headers, auto-adjusted cells size and word wrap support.
        /// </remarks>
        /// 
        protected PdfFlowTableContent()
		{
			// The row collection is given this table as its owner.
			m_Rows = new PdfFlowTableRowCollection(this);
			m_MergedCells = new Dictionary<PdfFlowTableCell, CellInfo>();
			// The default cell is a string cell whose inner margins are built from 1.
			m_DefaultCell = new PdfFlowTableStringCell();
			m_DefaultCell.InnerMargins = new PdfFlowContentMargins(1);
			m_SplitCount = 0;
			m_HeaderRowsFullHeightWarning = 0;
			m_HorizontalAlign = PdfGraphicAlign.Near;
		}
		/// <summary>
		/// Defines layout parameters for pdf table content.
		/// </summary>
		/// <param name="columnCount">The number of table columns. The width of each column will be set to <b>100 / columnCount</b> percent of table width. </param>
		/// <remarks>
		/// Table content layout allows to layout flow content in table on a pdf page with repeating headers, auto-adjusted cells size and word wrap support.
		/// </remarks>
		/// 
		public PdfFlowTableContent(int columnCount) : this()
		{
			// Zero or a negative count is rejected before any column is built.
			if (columnCount <= 0)
			{
				throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(139890));
			}
			m_Columns = new PdfFlowTableColumn[columnCount];
			for (int i = 0; i < columnCount; i++)
			{
				m_Columns[i] = new PdfFlowTableColumn();
				// Each column gets an equal percentage share, e.g. 4 columns give 25 each;
				// CacheColumnWidth later turns percentages into actual widths.
				m_Columns[i].Width = 100d / (double)columnCount;
				m_Columns[i].WidthIsRelativeToTable = true;
			}
			m_ActualColumnWidth = new double[columnCount];
			// The header table gets the same column array and this table as its root, so it does
			// not create a header table of its own.
			m_HeaderRows = new PdfFlowTableContent(m_Columns, this);
		}
		/// <summary>
		/// Defines layout parameters for pdf table content.
		/// </summary>
		/// <param name="columns">The table columns. Not null.</param>
		/// <remarks>
		/// Table content layout allows to layout flow content in table on a pdf page with repeating headers, auto-adjusted cells size and word wrap support.
		/// </remarks>
		/// 
		public PdfFlowTableContent(PdfFlowTableColumn[] columns) : this(columns, (PdfFlowTableContent)null)
		{

		}

		/// <summary>
		/// A null rootTable means a top-level table, which creates its nested header table; a
		/// non-null one means this instance is that header table, and it records the owner instead.
		/// </summary>
		private PdfFlowTableContent(PdfFlowTableColumn[] columns, PdfFlowTableContent rootTable) : this()
		{
			if (columns == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(139913));
			}
			if (columns.Length == 0)
			{
				throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(139928));
			}
			// Every column must be non-null; the error message includes the index of the first
			// null entry.
			for (int i = 0; i < columns.Length; i++)
			{
				if (columns[i] == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(139957) + i.ToString() + ClientSettings.CloneDirectory(73278));
				}
			}
			// The caller's array is stored as it is, not copied.
			m_Columns = columns;
			m_ActualColumnWidth = new double[columns.Length];
			if (rootTable == null)
			{
				m_HeaderRows = new PdfFlowTableContent(columns, this);
			}
			else
			{
				m_ParentTable = rootTable;
			}
		}

		/// <summary>
		/// The owning table of a header table; null on a top-level table.
		/// </summary>
		internal PdfFlowTableContent JoinBookmark => m_ParentTable;

        /// <summary>
        /// Occurs before table cell drawn on a pdf page.
        /// </summary>
        public event EventHandler<PdfFlowTableCellDrawEventArgs> BeforeCellDraw
		{
			// Lock-free add: the delegate is combined and swapped in with CompareExchange, and the
			// loop retries if another thread changed the field between the read and the swap.
			add
			{
				var initial = m_BeforeCellDraw;
				EventHandler<PdfFlowTableCellDrawEventArgs> prevValue;
				do
				{
					prevValue = initial;
					EventHandler<PdfFlowTableCellDrawEventArgs> newValue = (EventHandler<PdfFlowTableCellDrawEventArgs>)Delegate.Combine(prevValue, value);
					initial = System.Threading.Interlocked.CompareExchange(ref m_BeforeCellDraw, newValue, prevValue);
				} while (initial != prevValue);
			}
			// Same retry loop as add, with Delegate.Remove, so concurrent unsubscriptions do not
			// lose each other's changes.
			remove
			{
				var initial = m_BeforeCellDraw;
				EventHandler<PdfFlowTableCellDrawEventArgs> prevValue;
				do
				{
					prevValue = initial;
					EventHandler<PdfFlowTableCellDrawEventArgs> newValue = (EventHandler<PdfFlowTableCellDrawEventArgs>)Delegate.Remove(prevValue, value);
					initial = System.Threading.Interlocked.CompareExchange(ref m_BeforeCellDraw, newValue, prevValue);
				} while (initial != prevValue);
			}
		}

		/// <summary>
		/// Occurs after table cell was drawn on a pdf page.
		/// </summary>
		public event EventHandler<PdfFlowTableCellDrawEventArgs> AfterCellDraw
		{
			// Same lock-free combine-and-swap pattern as BeforeCellDraw.
			add
			{
				var initial = m_AfterCellDraw;
				EventHandler<PdfFlowTableCellDrawEventArgs> prevValue;
				do
				{
					prevValue = initial;
					EventHandler<PdfFlowTableCellDrawEventArgs> newValue = (EventHandler<PdfFlowTableCellDrawEventArgs>)Delegate.Combine(prevValue, value);
					initial = System.Threading.Interlocked.CompareExchange(ref m_AfterCellDraw, newValue, prevValue);
				} while (initial != prevValue);
			}
			remove
			{
				var initial = m_AfterCellDraw;
				EventHandler<PdfFlowTableCellDrawEventArgs> prevValue;
				do
				{
					prevValue = initial;
					EventHandler<PdfFlowTableCellDrawEventArgs> newValue = (EventHandler<PdfFlowTableCellDrawEventArgs>)Delegate.Remove(prevValue, value);
					initial = System.Threading.Interlocked.CompareExchange(ref m_AfterCellDraw, newValue, prevValue);
				} while (initial != prevValue);
			}
		}

		/// <summary>
		/// Gets the table columns.
		/// </summary>
		/// 
		public PdfFlowTableColumn[] Columns
		{
			get { return m_Columns; }
			// The setter replaces only this table's array; the nested header table keeps the array
			// it was built with.
			internal set { m_Columns = value; }
		}
		/// <summary>
		/// Actual column widths from the last CacheColumnWidth call.
		/// </summary>
		internal double[] UncheckDomain
		{
			get { return m_ActualColumnWidth; }
		}
		/// <summary>
		/// The nested header-rows table itself, as opposed to its row collection.
		/// </summary>
		internal PdfFlowTableContent UpdateNetwork
		{
			get { return m_HeaderRows; }
		}

		/// <summary>
		/// Gets the table header rows.
		/// </summary>
		/// 
		public PdfFlowTableRowCollection HeaderRows
		{
			// Forwards to the nested table's rows, so adding header rows fills that table.
			get { return m_HeaderRows.Rows; }
		}

		/// <summary>
		/// Gets the table rows.
		/// </summary>
		/// 
		public PdfFlowTableRowCollection Rows
		{
			get { return m_Rows; }
		}

		/// <summary>
		/// Gets or sets the minimum row height in device units (1pt = 1/72 in = 1/72 * device resolution).
		/// </summary>
		public double MinRowHeight
		{
			get { return m_MinRowHeight; }
			set
			{
				// Zero is accepted and negative values are rejected.
				if (value < 0.0)
				{
					throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(139363));
				}
				m_MinRowHeight = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum row height in device units (1pt = 1/72 in = 1/72 * device resolution).
		/// </summary>
		public double MaxRowHeight
		{
			get { return m_MaxRowHeight; }
			set
			{
				// Zero is accepted and negative values are rejected.
				if (value < 0.0)
				{
					throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(139388));
				}
				m_MaxRowHeight = value;
			}
		}

		/// <summary>
		/// Gets or sets the default flow table cell.
		/// </summary>
		public PdfFlowTableCell DefaultCell
		{
			get
			{
				return m_DefaultCell;
			}
			set
			{
				m_DefaultCell = value;
			}
		}

		/// <summary>
		/// Gets or sets the pen, that draws table border.
		/// </summary>
		public PdfPen Border
		{
			get
			{
				return m_Border;
			}
			set
			{
				m_Border = value;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal align.
		/// </summary>
		public PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return m_HorizontalAlign;
			}
			set
			{
				m_HorizontalAlign = value;
			}
		}

		/// <summary>
		/// Creates a new table cell based on the default cell.
		/// </summary>
		/// <param name="cellContent">The cell content.</param>
		/// <returns>The new table cell.</returns>
		public PdfFlowTableCell CreateCell(object cellContent)
		{
			// Cells are cloned from the default cell, so there is nothing to build from when it is
			// null.
			if (m_DefaultCell == null)
			{
				throw new PdfInvalidFlowLayoutException(ClientSettings.CloneDirectory(139413));
			}
			PdfFlowTableCell result = null;
			// For a string default, each property is copied onto a new cell; the margins get their
			// own instance, so editing them on the new cell leaves the default alone. The content
			// becomes cellContent.ToString() when cellContent is not null and otherwise stays the
			// default's content.
			if (m_DefaultCell is PdfFlowTableStringCell defaultCell)
			{
				PdfFlowTableStringCell cell = new PdfFlowTableStringCell();
				cell.Background = defaultCell.Background;
				cell.Color = defaultCell.Color;
				cell.Content = defaultCell.Content;
				cell.Font = defaultCell.Font;
				cell.HorizontalAlign = defaultCell.HorizontalAlign;
				cell.CleanDockingPane = defaultCell.CleanDockingPane;
				cell.VerticalAlign = defaultCell.VerticalAlign;
				cell.ResolveEmulator = defaultCell.ResolveEmulator;
				cell.InnerMargins = new PdfFlowContentMargins(defaultCell.InnerMargins);
				cell.Multiline = defaultCell.Multiline;
				cell.ForceLongWordsWrap = defaultCell.ForceLongWordsWrap;
				cell.TextDirection = defaultCell.TextDirection;
				if (cellContent != null)
				{
					cell.Content = cellContent.ToString();
				}
				result = cell;
			}
			else if (m_DefaultCell is PdfFlowTableImageCell defaultCell1)
            {
                // Image and form cells are built with copy constructors; the content is replaced
                // only when cellContent has the matching type, otherwise it stays whatever the
                // copy gave.
                PdfFlowTableImageCell cell1 = new PdfFlowTableImageCell(defaultCell1);
				if (cellContent is PdfImage)
				{
					cell1.Content = (PdfImage)cellContent;
				}
				result = cell1;
			}
			else if (m_DefaultCell is PdfFlowTableFormXObjectCell defaultCell2)
            {
                PdfFlowTableFormXObjectCell cell2 = new PdfFlowTableFormXObjectCell(defaultCell2);
				if (cellContent is PdfFormXObject)
				{
					cell2.Content = (PdfFormXObject)cellContent;
				}
				result = cell2;
			}
			// The new cell gets its own borders object, with each side and its paired flag copied,
			// so its borders can change without touching the default cell.
			if (m_DefaultCell.Borders != null)
			{
				result.Borders = new PdfFlowContentBorders();
				result.Borders.Top = m_DefaultCell.Borders.Top;
				result.Borders.DisposeMethod = m_DefaultCell.Borders.DisposeMethod;
				result.Borders.Bottom = m_DefaultCell.Borders.Bottom;
				result.Borders.UncheckNode = m_DefaultCell.Borders.UncheckNode;
				result.Borders.Left = m_DefaultCell.Borders.Left;
				result.Borders.DeleteNode = m_DefaultCell.Borders.DeleteNode;
				result.Borders.Right = m_DefaultCell.Borders.Right;
				result.Borders.SelectTreeNode = m_DefaultCell.Borders.SelectTreeNode;
			}
			return result;
		}
		/// <summary>
		/// Gets table content height.
		/// </summary>
		/// <param name="width">
		/// Table width.
		/// </param>
		/// <returns>
		/// Table content height, including all vertical margins and cell padding.
		/// </returns>
		/// 
		public override double GetContentHeight(double width)
		{
			// The result is cached per width: a layout pass runs only when the width differs from
			// the last call, and the cache is held in inherited fields.
			if (widthForContentHeight != width)
			{
				widthForContentHeight = width;

				double lastSplitContentHeight = 0;
				PdfVisualRectangle[] bounds = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
				// State is reset first so the pass starts at row 0 with fresh cached rows and
				// heights.
				IncreasePackage();
				// The height is so large that every row fits on one piece; bounds[2] is then the
				// outer rectangle of the whole table, margins included.
				bool splitted = SplitSymbol(0, 0, width, 999999999.0, bounds, ref lastSplitContentHeight) != -1;
				contentHeight = bounds[2].Height;
			}
			return contentHeight;
		}
		/// <summary>
		/// Divides flow content by two parts.
		/// </summary>
		/// <param name="width">
		/// Content width for current pdf page.
		/// </param>
		/// <param name="height">
		/// Content height available on current pdf page.
		/// </param>
		/// <returns>
		/// Two PdfFlowContent objects: the first object with size that fits content area;
		/// the second object, that contains remaining content. 
		/// </returns>
		internal override PdfFlowContent[] SaveMenu(double width, double height)
		{
			PdfFlowContent[] result = new PdfFlowContent[2];
			double lastSplitContentHeight = 0;
			PdfVisualRectangle[] bounds = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
			IncreasePackage();

			// -1 means nothing fits (null, this); 0 means only part fits, giving two new tables;
			// any other value means everything fits (this, null).
			int lastProcessedRow = SplitSymbol(0, 0, width, height, bounds, ref lastSplitContentHeight);
			if (lastProcessedRow == -1)
			{
				result[0] = null;
				result[1] = this;
				return result;
			}
			if (lastProcessedRow == 0)
			{
				// The fitted part becomes a new table with the same columns, styling, destination
				// name and header rows; its bottom margins are zeroed so it ends flush at the page
				// break.
				PdfFlowTableContent table = new PdfFlowTableContent(m_Columns);
				table.DefaultCell = m_DefaultCell;
				table.Background = Background;
				table.Border = m_Border;
				table.MinRowHeight = MinRowHeight;
				table.MaxRowHeight = MaxRowHeight;
				table.HorizontalAlign = m_HorizontalAlign;
				table.DestinationName = DestinationName;
				for (int i = 0; i < HeaderRows.Count; i++)
				{
					table.HeaderRows.Add(HeaderRows[i]);
				}
                if (OuterMargins != null)
                {
                    table.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                    table.OuterMargins.Bottom = 0;
                }
                if (InnerMargins != null)
                {
                    table.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                    table.InnerMargins.Bottom = 0;
                }
				// Rows 0 through lastVisibleRow are those SplitSymbol placed; they are taken from
				// m_CachedRows, so the first half of a split row is used here.
				for (int i = 0; i <= lastVisibleRow; i++)
				{
					table.Rows.Add(m_CachedRows[i].DisconnectFile());
				}
				// The remainder gets the same styling and header rows but no destination name, and
				// its top margins are zeroed so it continues straight on from the break.
				PdfFlowTableContent footer = new PdfFlowTableContent(m_Columns);
				footer.DefaultCell = m_DefaultCell;
				footer.Background = Background;
				footer.Border = m_Border;
				footer.MinRowHeight = MinRowHeight;
				footer.MaxRowHeight = MaxRowHeight;
				footer.HorizontalAlign = m_HorizontalAlign;
                for (int i = 0; i < HeaderRows.Count; i++)
                {
                    footer.HeaderRows.Add(HeaderRows[i]);
                }
                if (OuterMargins != null)
                {
                    footer.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                    footer.OuterMargins.Top = 0;
                }
                if (InnerMargins != null)
                {
                    footer.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                    footer.InnerMargins.Top = 0;
                }
                // The remainder starts right after the last placed row, so it includes the second
                // half of a split row.
                for (int i = lastVisibleRow + 1; i < m_CachedRows.Count; i++)
				{
					footer.Rows.Add(m_CachedRows[i].DisconnectFile());
				}
				result[0] = table;
				// Both pieces share this table's structure element, so tagged content stays under
				// one table element.
				table.StructureElement = structureElement;
				result[1] = footer;
				footer.StructureElement = structureElement;
				return result;
			}
			result[0] = this;
			result[1] = null;
			return result;
		}
		/// <summary>
		/// Resets the layout state before a pass. The header table takes this table's background
		/// and border and is reset too; row heights start at each row's MinHeight; m_CachedRows is
		/// rebuilt from m_Rows, dropping earlier splits; ProcessRowSpans then rebuilds the
		/// merged-cell data.
		/// </summary>
		internal override void IncreasePackage()
		{
			if (m_HeaderRows != null)
			{
				if (m_HeaderRows.Rows.Count > 0)
				{
					m_HeaderRows.Background = this.Background;
					m_HeaderRows.Border = this.m_Border;
					m_HeaderRows.IncreasePackage();
				}
			}
			m_SplitCount = 0;
			m_FirstRowToLayout = 0;
			lastVisibleRow = -1;
			m_FullRowHeight = new double[m_Rows.Count];
			for (int i = 0; i < m_FullRowHeight.Length; i++)
			{
				m_FullRowHeight[i] = m_Rows[i].MinHeight;
			}
			m_CachedRows = new PdfFlowTableRowCollection(this);
			for (int i = 0; i < m_Rows.Count; i++)
			{
				m_CachedRows.Add(m_Rows[i]);
			}
			ProcessRowSpans();
		}
		/// <summary>
		/// Lays out rows from the one after lastVisibleRow into the given height. It returns -1
		/// when no row fits, 0 when only some rows fit and 1 when the rest of the table fits.
		/// bounds[0] is the cell area, bounds[1] includes the inner margins and bounds[2] also
		/// includes the outer margins.
		/// </summary>
		internal override int SplitSymbol(double left, double top, double width, double height, PdfVisualRectangle[] bounds, ref double lastRectHeight)
		{
			double headerRowsContentHeight = 0;
			double actualHeightForRows = height;
			if (m_HeaderRows != null)
			{
				if (m_HeaderRows.Rows.Count > 0)
				{
					// The header is laid out again on every piece with this table's margins and a
					// zero bottom; on continuation pieces its top margins are zeroed as well.
					m_HeaderRows.IncreasePackage();
					m_HeaderRows.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                    m_HeaderRows.OuterMargins.Bottom = 0;
					m_HeaderRows.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                    m_HeaderRows.InnerMargins.Bottom = 0;
					if (m_SplitCount > 0)
					{
						m_HeaderRows.OuterMargins.Top = 0;
						m_HeaderRows.InnerMargins.Top = 0;
					}
					// The whole piece fails unless every header row fits.
					if (m_HeaderRows.SplitSymbol(left, top, width, height, bounds, ref lastRectHeight) != 1)
					{
						m_HeaderRowsFullHeightWarning++;
						return -1;
					}
					// Body rows get what the header leaves of the height.
					actualHeightForRows -= bounds[2].Height;
					headerRowsContentHeight = bounds[2].Height;
				}
			}
			m_FirstRowToLayout = lastVisibleRow + 1;
			// E.g. width 500 with outer margins 10 and 10 and inner margins 5 and 5 leaves 470 for
			// the columns.
			double contentWidth = width - (OuterMargins.Left + OuterMargins.Right) - (InnerMargins.Left + InnerMargins.Right);
			double actualWidth = CacheColumnWidth(contentWidth);
			CacheCellHeight(actualHeightForRows);
			// Only the first piece with no header starts below the top margins; otherwise they are
			// already counted in the header height or zeroed.
			double cellContentHeight = OuterMargins.Top + InnerMargins.Top;
			if (m_SplitCount > 0 || m_HeaderRows != null && m_HeaderRows.Rows.Count > 0)
			{
				cellContentHeight = 0;
			}
			int i;
			double currentRowHeight = 0;
			int actualProcessedRow = 0;
			bool splitRow = false;
			bool result = false;
			for (i = m_FirstRowToLayout; i < m_CachedRows.Count; i++)
			{
				actualProcessedRow = i;
				currentRowHeight = m_FullRowHeight[i];
				// A 0.001 tolerance keeps rounding from pushing a row that just fits onto the next
				// piece.
				if (cellContentHeight + currentRowHeight - actualHeightForRows > 0.001)
				{
					// The first row of the piece does not fit and the previous call also failed,
					// so it throws instead of asking for new pages without end.
					if (i == m_FirstRowToLayout && m_HeaderRowsFullHeightWarning > 1)
					{
						throw new PdfInvalidFlowLayoutException(ClientSettings.CloneDirectory(139522));
					}
					double remainingRowHeight = actualHeightForRows - cellContentHeight;
					// A row is split only if the space left is larger than its MinHeight and the
					// row allows it; ViewDomain gives a null first part when no cell could be
					// split.
					if (remainingRowHeight > m_CachedRows[i].MinHeight)
					{
						if (m_CachedRows[i].EnableRowSplit)
						{
                            PdfFlowTableRow[] splittedRow = ViewDomain(m_CachedRows[i], remainingRowHeight);
							if (splittedRow[0] != null)
							{
								// The first part takes the remaining height; the occupancy row is
								// duplicated and a zero height slot inserted so both arrays stay
								// aligned; i moves onto the inserted second part, so
								// lastVisibleRow ends on the first part.
								m_FullRowHeight[i] = remainingRowHeight;
								DuplicatePositionRow(i);
								InsertRowHeight(i + 1, 0);
								m_CachedRows[i] = splittedRow[0];
								m_CachedRows.Insert(i + 1, splittedRow[1]);
								cellContentHeight = actualHeightForRows;
								splitRow = true;
								i++;
							}
						}
					}
					// Merged cells spanning this row may still be split even if the row itself was
					// not.
					if (m_CachedRows[i].MinHeight < remainingRowHeight)
					{
						result = SplitMergedCells(actualProcessedRow, splitRow, remainingRowHeight);
					}
					// With nothing split, i stays on the overflowing row; if only merged cells
					// were split, SplitMergedCells inserted a row after this one, and i++ brings
					// the current row into the piece.
					if (!result || splitRow)
					{
						break;
					}
					i++;
					break;
				}
				cellContentHeight += currentRowHeight;
			}
			// The header height is added back so the rectangles cover both header and body.
			cellContentHeight += headerRowsContentHeight;

			// No body row was placed, so the piece fails and the failure counter goes up.
			if (i == m_FirstRowToLayout && m_CachedRows.Count > 0)
			{
				m_HeaderRowsFullHeightWarning++;
				return -1;
			}
			// Despite its name, this is the full table width with all horizontal margins, used
			// only for alignment.
			double tableHeight = actualWidth + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right;
			double horizontalOffset = 0;
			// E.g. width 600 and table width 400: Center gives offset 100, Far gives 200. Center
			// is clamped so the content never starts left of the left margins; Far is not clamped.
			switch (m_HorizontalAlign)
			{
				case PdfGraphicAlign.Near:
					break;
				case PdfGraphicAlign.Center:
					horizontalOffset = (width - tableHeight) / 2;
					if (horizontalOffset < InnerMargins.Left + OuterMargins.Left)
					{
						horizontalOffset = InnerMargins.Left + OuterMargins.Left;
					}
					break;
				case PdfGraphicAlign.Far:
					horizontalOffset = width - tableHeight;
					break;
			}
            // set table and content rectangles
            bounds[0].Left = left + horizontalOffset + OuterMargins.Left + InnerMargins.Left;
			bounds[0].Top = top;
			bounds[0].Width = actualWidth;
			bounds[0].Height = cellContentHeight;
			// On the first piece the content rectangle starts below both top margins; continuation
			// pieces have no top margin.
			if (m_SplitCount == 0)
			{
                bounds[0].Top += (OuterMargins.Top + InnerMargins.Top);
                bounds[0].Height -= OuterMargins.Top + InnerMargins.Top;
			}
			bounds[1].Left = left + horizontalOffset + OuterMargins.Left;
			bounds[1].Top = top;
			bounds[1].Width = actualWidth + InnerMargins.Left + InnerMargins.Right;
			bounds[1].Height = cellContentHeight;
			if (m_SplitCount == 0)
			{
				bounds[1].Top += OuterMargins.Top;
				bounds[1].Height -= OuterMargins.Top;
			}
			bounds[2].Left = left + horizontalOffset;
			bounds[2].Top = top;
			bounds[2].Width = actualWidth + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right;
			bounds[2].Height = cellContentHeight;
			lastRectHeight = cellContentHeight;
			m_SplitCount++;
			m_HeaderRowsFullHeightWarning = 0;
			// The rows placed on this piece run from m_FirstRowToLayout to i - 1.
			lastVisibleRow = i - 1;
			// Rows remain, so the bottom margins are left out and 0 is returned.
			if (i < m_CachedRows.Count)
			{
				return 0;
			}
			// The last piece adds the bottom margins, each rectangle clamped to the available
			// height.
			bounds[1].Height += InnerMargins.Bottom;
			if (bounds[1].Height > height)
			{
				bounds[1].Height = height;
			}
			// table rect with margins
			bounds[2].Height += InnerMargins.Bottom + OuterMargins.Bottom;
			if (bounds[2].Height > height)
			{
				bounds[2].Height = height;
			}
			lastRectHeight = bounds[2].Height;
			return 1;
		}
		/// <summary>
		/// Draws the piece chosen by the latest SplitSymbol call, using the rectangles it produced.
		/// A named destination is set at the content top, and when the table is tagged the
		/// background is drawn as an artifact so it stays out of the structure tree.
		/// </summary>
		internal override void DisconnectToolbar(PdfGraphics pdfGraphics, double left, double top, double width, double height, double fontSize, PdfVisualRectangle[] tableBounds)
		{
			PdfPage page = pdfGraphics.DisposeMethod as PdfPage;
			AddNamedDestination(page, tableBounds[0].Top);
			OnBeforeContentDraw(page, tableBounds);
            if (Background != null)
            {
                if (structureElement != null)
                {
                    pdfGraphics.BeginArtifactMarkedContent();
                }
                pdfGraphics.DrawRectangle(Background, tableBounds[1].Left, tableBounds[1].Top, tableBounds[1].Width, tableBounds[1].Height);
                if (structureElement != null)
                {
                    pdfGraphics.EndMarkedContent();
                }
            }
            double headerRowsContentHeight = 0;
			if (m_HeaderRows != null)
			{
				if (m_HeaderRows.Rows.Count > 0)
				{
					// The header table is drawn first with the same rectangles, and the body
					// starts below the header's content height (its full height minus its own
					// margins).
					m_HeaderRows.DisconnectToolbar(pdfGraphics, left, top, width, height, fontSize, tableBounds);
					headerRowsContentHeight = m_HeaderRows.GetContentHeight(width, true);
					headerRowsContentHeight = headerRowsContentHeight - m_HeaderRows.OuterMargins.Top - m_HeaderRows.OuterMargins.Bottom - m_HeaderRows.InnerMargins.Top - m_HeaderRows.InnerMargins.Bottom;
				}
			}
			PdfFlowTableCell tableCell = null;
			double currentTop = tableBounds[0].Top + headerRowsContentHeight;
			double actualRowHeight = 0;
			// Only the rows of the current piece are drawn. Covered positions of merged cells give
			// null and are skipped, but currentLeft still moves on by the column width.
			for (int row = m_FirstRowToLayout; row <= lastVisibleRow; row++)
			{
				double currentLeft = tableBounds[0].Left;
				actualRowHeight = m_FullRowHeight[row];
				for (int col = 0; col < m_Columns.Length; col++)
				{
					tableCell = GetCachedTableCell(row, col);
					if (tableCell != null)
					{
						double cellWidth = m_ActualColumnWidth[col];
						double cellHeight = actualRowHeight;
						CellInfo ci;
						// A merged cell's anchor is drawn with the full width and height it spans.
						if (m_MergedCells.ContainsKey(tableCell))
						{
							ci = m_MergedCells[tableCell];
							cellWidth = ci.Width;
							cellHeight = ci.Height;
						}
						if (m_BeforeCellDraw != null)
						{
							PdfFlowTableCellDrawEventArgs e = new PdfFlowTableCellDrawEventArgs(page, tableCell);
							e.CellBounds = new PdfVisualRectangle(currentLeft, currentTop, cellWidth, cellHeight);
							m_BeforeCellDraw(this, e);
						}
						// When this is the header table, the owner's handlers also fire, with this
						// nested table as sender.
						if (m_ParentTable != null && m_ParentTable.m_BeforeCellDraw != null)
						{
							PdfFlowTableCellDrawEventArgs e = new PdfFlowTableCellDrawEventArgs(page, tableCell);
							e.CellBounds = new PdfVisualRectangle(currentLeft, currentTop, cellWidth, cellHeight);
							m_ParentTable.m_BeforeCellDraw(this, e);
						}
						// The last argument is true when the row has a positive MaxHeight.
						tableCell.GenerateImage(pdfGraphics, col, currentLeft, currentTop, cellWidth, cellHeight, m_CachedRows[row].MaxHeight > 0);
						if (m_AfterCellDraw != null)
						{
							PdfFlowTableCellDrawEventArgs e = new PdfFlowTableCellDrawEventArgs(page, tableCell);
							e.CellBounds = new PdfVisualRectangle(currentLeft, currentTop, cellWidth, cellHeight);
							m_AfterCellDraw(this, e);
						}
						if (m_ParentTable != null && m_ParentTable.m_AfterCellDraw != null)
						{
							PdfFlowTableCellDrawEventArgs e = new PdfFlowTableCellDrawEventArgs(page, tableCell);
							e.CellBounds = new PdfVisualRectangle(currentLeft, currentTop, cellWidth, cellHeight);
							m_ParentTable.m_AfterCellDraw(this, e);
						}
					}
					currentLeft += m_ActualColumnWidth[col];
				}
				currentTop += actualRowHeight;
			}
			OnAfterContentDraw(page, tableBounds);
		}
		#region private

		private Dictionary<PdfFlowTableCell, CellInfo> m_MergedCells;

		/// <summary>
		/// Builds the occupancy grid for m_Rows. Each cell with a span above 1 is mapped to a grid
		/// column: the c-th position in row r not marked 1. E.g. for a row whose grid is [1,1,0,0],
		/// cell index 0 maps to column 2.
		/// </summary>
		private void ProcessRowSpans()
		{
			m_MergedCells.Clear();
			m_PositionConflicts = new List<byte[]>();
			for (int i = 0; i < m_Rows.Count; i++)
			{
				m_PositionConflicts.Add(new byte[m_Columns.Length]);
			}
			for (int r = 0; r < m_Rows.Count; r++)
			{
				PdfFlowTableRow row = m_Rows[r];
				for (int c = 0; c < row.Cells.Count; c++)
				{
					PdfFlowTableCell cell = row.Cells[c];
					if (cell.ColSpan > 1 || cell.RowSpan > 1)
					{
						int offsetCol = -1;
						int actualSkipCol = -1;
						for (int i = 0; i < m_Columns.Length; i++)
						{
							if (m_PositionConflicts[r][i] != 1)
							{
								actualSkipCol++;
								if (actualSkipCol == c)
								{
									offsetCol = i;
									break;
								}
							}
						}
						if (offsetCol >= 0)
						{
							// Spans are clipped to the table; a span clipped down to 1 by 1 is not
							// recorded.
							int rSize = Math.Min(m_Rows.Count, r + (int)cell.RowSpan);
							int cSize = Math.Min(m_Columns.Length, offsetCol + (int)cell.ColSpan);
							if (rSize - r > 1 || cSize - offsetCol > 1)
							{
								// If any target position is already taken, the cell is left
								// unmerged and gets no entry.
								bool conflict = false;
								for (int i = r; i < rSize; i++)
								{
									for (int j = offsetCol; j < cSize; j++)
									{
										conflict = m_PositionConflicts[i][j] != 0;
										if (conflict)
										{
											break;
										}
									}
									if (conflict)
									{
										break;
									}
								}
								if (!conflict)
								{
									for (int i = r; i < rSize; i++)
									{
										for (int j = offsetCol; j < cSize; j++)
										{
											m_PositionConflicts[i][j] = 1;
										}
									}
									// The anchor gets 2 and the other covered positions keep 1.
									m_PositionConflicts[r][offsetCol] = 2;
									CellInfo ci = new CellInfo();
									ci.Cell = cell;
									ci.RowIndex = r;
									ci.ColIndex = offsetCol;
									ci.SkipRows = rSize - r;
									ci.SkipCols = cSize - offsetCol;
									m_MergedCells[cell] = ci;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Fixed widths are taken first, relative ones are percentages of contentWidth, and columns
		/// with Width 0 share what is left. E.g. contentWidth 400 with a fixed 100, a 50 percent
		/// and a zero column gives 100, 200 and 100. Returns the total.
		/// </summary>
		private double CacheColumnWidth(double contentWidth)
		{
			double widthWithoutRule = 0;
			int automaticColumnCount = 0;
			for (int i = 0; i < m_Columns.Length; i++)
			{
				if (!m_Columns[i].WidthIsRelativeToTable)
				{
					m_ActualColumnWidth[i] = m_Columns[i].Width;
					widthWithoutRule += m_ActualColumnWidth[i];
				}
				if (m_Columns[i].Width == 0)
				{
					automaticColumnCount++;
				}
			}
			if (widthWithoutRule > contentWidth)
			{
				throw new PdfInvalidFlowLayoutException(ClientSettings.CloneDirectory(139698));
			}
			double actualContentWidth = widthWithoutRule;
			for (int i = 0; i < m_Columns.Length; i++)
			{
				if (m_Columns[i].WidthIsRelativeToTable)
				{
					m_ActualColumnWidth[i] = contentWidth * m_Columns[i].Width / 100.0;
					actualContentWidth += m_ActualColumnWidth[i];
				}
			}
			// A 0.1 tolerance allows percentages whose sum is slightly above 100 because of
			// rounding.
			if (actualContentWidth - contentWidth > 0.1)
			{
				throw new PdfInvalidFlowLayoutException(ClientSettings.CloneDirectory(139698));
			}
			if (automaticColumnCount > 0)
			{
				double remainingSpace = (contentWidth - actualContentWidth) / automaticColumnCount;
				for (int i = 0; i < m_Columns.Length; i++)
				{
					if (m_Columns[i].Width == 0)
					{
						m_ActualColumnWidth[i] = remainingSpace;
						actualContentWidth += remainingSpace;
					}
				}
			}
			return actualContentWidth;
		}
		/// <summary>
		/// Sets row heights from the first row to lay out onward. Each cell is measured by
		/// AllocateMethod at the width of the columns it spans; a merged cell records its width and
		/// its height as the larger of its content and the rows it spans.
		/// </summary>
		private void CacheCellHeight(double actualHeight)
		{
			CellInfo ci = null;
			for (int r = m_FirstRowToLayout; r < m_CachedRows.Count; r++)
			{
				m_FullRowHeight[r] = m_CachedRows[r].MinHeight;
			}
			for (int r = m_FirstRowToLayout; r < m_CachedRows.Count; r++)
			{
				double rowHeight = m_FullRowHeight[r];
				double cellHeight;
				for (int c = 0; c < m_Columns.Length; c++)
				{
					PdfFlowTableCell cell = GetCachedTableCell(r, c);
					if (cell != null)
					{
						double cellWidth = 0;
						int colSpanLast = Math.Min(c + (int)cell.ColSpan, m_Columns.Length);
						for (int k = c; k < colSpanLast; k++)
						{
							cellWidth += m_ActualColumnWidth[k];
						}
						cellHeight = cell.AllocateMethod(cellWidth);
						if (m_MergedCells.ContainsKey(cell))
						{
							ci = m_MergedCells[cell];
							ci.Width = cellWidth;
							ci.Height = 0;
							int lastRow = Math.Min(r + (int)cell.RowSpan, m_CachedRows.Count);
							for (int i = r; i < lastRow; i++)
							{
								ci.Height += m_FullRowHeight[i];
							}
							if (ci.Height < cellHeight)
							{
								ci.Height = cellHeight;
							}
							// Multi-row merged cells do not raise a single row's height; the loop
							// after the rows spreads their extra height.
							if (ci.SkipRows > 1)
							{
								cellHeight = 0;
							}
						}
					}
					else
					{
						cellHeight = 0;
					}
					if (cellHeight > rowHeight)
					{
						rowHeight = cellHeight;
					}
				}
				if (rowHeight > m_FullRowHeight[r])
				{
					m_FullRowHeight[r] = rowHeight;
				}
				// A positive MaxHeight clamps the row, and SelectTreeNode is set on the row; zero
				// means no limit.
				if (m_FullRowHeight[r] > m_CachedRows[r].MaxHeight)
				{
					if (m_CachedRows[r].MaxHeight > 0)
					{
						m_FullRowHeight[r] = m_CachedRows[r].MaxHeight;
						m_CachedRows[r].SelectTreeNode = true;
					}
				}
			}
			// If a merged cell needs more than its rows provide, the extra goes to its last row:
			// rows of 20 and 20 with a cell needing 55 make the last row 35. Otherwise the cell is
			// stretched to fill its rows.
			double spannedCellsContentHeight = 0;
			foreach (CellInfo value in m_MergedCells.Values)
			{
				ci = value;
				spannedCellsContentHeight = 0;
				for (int i = ci.RowIndex; i < ci.RowIndex + ci.SkipRows; i++)
				{
					spannedCellsContentHeight += m_FullRowHeight[i];
				}
				if (ci.Height < spannedCellsContentHeight)
				{
					ci.Height = spannedCellsContentHeight;
				}
				else
				{
					//find last row
					m_FullRowHeight[ci.RowIndex + ci.SkipRows - 1] += ci.Height - spannedCellsContentHeight;
				}
			}
		}
		/// <summary>
		/// Inserts a slot, e.g. [10,20,30] with position 1 and height 0 becomes [10,0,20,30].
		/// </summary>
		private void InsertRowHeight(int posIndex, double height)
		{
			double[] h = new double[m_FullRowHeight.Length + 1];
			Array.Copy(m_FullRowHeight, 0, h, 0, posIndex);
			Array.Copy(m_FullRowHeight, posIndex, h, posIndex + 1, m_FullRowHeight.Length - posIndex);
			h[posIndex] = height;
			m_FullRowHeight = h;
		}
		/// <summary>
		/// The copy is inserted below rowIndex, so both halves of a split row keep the same
		/// occupancy.
		/// </summary>
		private void DuplicatePositionRow(int rowIndex)
		{
			byte[] b = new byte[m_Columns.Length];
			Array.Copy(m_PositionConflicts[rowIndex], b, b.Length);
			m_PositionConflicts.Insert(rowIndex + 1, b);
		}
		/// <summary>
		/// In the occupancy row below rowIndex, the first covered position of each run that starts
		/// the row or follows a free one becomes an anchor, so each merged cell's continuation gets
		/// a start. E.g. [0,1,1,0,1] becomes [0,2,1,0,2]; runs already holding a 2 are left as they
		/// are.
		/// </summary>
		private void MarkMergedCellStarts(int rowIndex)
		{
			byte[] b = m_PositionConflicts[rowIndex + 1];
			bool fill = true;
			for (int i = 0; i < b.Length; i++)
			{
				if (b[i] == 2)
				{
					fill = false;
				}
				if (b[i] == 1 && fill)
				{
					b[i] = 2;
					fill = false;
				}
				if (b[i] == 0)
				{
					fill = true;
				}
			}
		}
		/// <summary>
		/// Splits the merged cells that span the given row.
		/// </summary>
		/// <param name="rowIndex">The index of the row being split.</param>
		/// <param name="rowSplit">Whether the row itself has already been split.</param>
		/// <param name="availableHeight">The height available for the row.</param>
		/// <returns>True if the row was split.</returns>
		private bool SplitMergedCells(int rowIndex, bool rowSplit, double availableHeight)
		{
			// Merged cells spanning the row go to the split list, except those ending exactly here
			// (and not starting here) when the row was not split, which already fit. Cells below
			// the row move down one when the row was split, because a row was inserted.
			bool result = rowSplit;
			int i, j, j1;
			double splitHeight;
			Dictionary<PdfFlowTableCell, CellInfo> newCellInfo = new Dictionary<PdfFlowTableCell, CellInfo>();
			List<CellInfo> mergedCells = new List<CellInfo>();
			foreach(var vs in m_MergedCells)
			{
				var at = vs;
				CellInfo ci = at.Value;
				if (ci.RowIndex <= rowIndex && rowIndex < ci.RowIndex + ci.SkipRows)
				{
					if (rowIndex == ci.RowIndex + ci.SkipRows - 1 && rowIndex != ci.RowIndex && !rowSplit)
					{
						newCellInfo[at.Key] = at.Value;
						continue;
					}
					mergedCells.Add(ci);
					continue;
				}
				else if (ci.RowIndex > rowIndex & rowSplit)
				{
					ci.RowIndex++;
				}
				newCellInfo[at.Key] = at.Value;
			}
			// Sorting by column lets the loop index i match the order of anchors in the new
			// occupancy row.
			mergedCells.Sort(new ColumnComparer());
			for (i = 0; i < mergedCells.Count; i++)
			{
				CellInfo ci = mergedCells[i];
				if (ci.RowIndex <= rowIndex && rowIndex < ci.RowIndex + ci.SkipRows)
				{
					// The first part's height is the sum of its rows up to rowIndex, capped at the
					// available height when the row itself was not split.
					splitHeight = 0;
					for (j1 = ci.RowIndex; j1 <= rowIndex; j1++)
					{
						splitHeight += m_FullRowHeight[j1];
					}
					if (!rowSplit && splitHeight > availableHeight)
					{
						splitHeight = availableHeight;
					}
					
					PdfFlowTableCell[] split = ci.Cell.EnableAssembly(ci.Width, splitHeight);
					// A cell that cannot be split stays whole unless the row was split, in which
					// case its first part comes from HideTeltanex.
					if (split[0] == null || split[0].ConnectSymbol)
					{
						if (!rowSplit)
						{
							newCellInfo[ci.Cell] = ci;
							continue;
						}
						else
							split[0] = ci.Cell.HideTeltanex();
					}
					CellInfo ci1 = new CellInfo();
					ci1.Cell = split[0];
					ci1.ColIndex = ci.ColIndex;
					ci1.SkipCols = ci.SkipCols;
					ci1.RowIndex = ci.RowIndex;
					// E.g. a cell starting at row 3 and spanning 2, split at row 4 after a row
					// split: the first part spans rows 3 to 4, the second starts at row 5 with 0
					// rows, raised to 1.
					ci1.SkipRows = rowIndex - ci.RowIndex + 1;
					ci1.Width = ci.Width;
					ci1.Height = splitHeight;
					ci1.Cell.ColSpan = (uint)ci1.SkipCols;
					ci1.Cell.RowSpan = (uint)ci1.SkipRows;
					CellInfo ci2 = new CellInfo();
					ci2.Cell = split[1];
					ci2.ColIndex = ci.ColIndex;
					ci2.SkipCols = ci.SkipCols;
					ci2.RowIndex = rowIndex + 1;
					ci2.SkipRows = ci.SkipRows - ci1.SkipRows;
					if (rowSplit || ci2.SkipRows == 0)
					{
						ci2.SkipRows++;
					}
					ci2.Width = ci.Width;
					ci2.Height = ci.Height - splitHeight;
					ci2.Cell.ColSpan = (uint)ci2.SkipCols;
					ci2.Cell.RowSpan = (uint)ci2.SkipRows;
					newCellInfo[ci1.Cell] = ci1;
					newCellInfo[ci2.Cell] = ci2;
					// Only the first merged cell that splits inserts a new row: the current row
					// takes the split height, arrays are extended, and the row's other cell
					// objects are added to the new row.
					if (!rowSplit & !result)
					{
						result = true;
						m_FullRowHeight[rowIndex] = splitHeight;
						DuplicatePositionRow(rowIndex);
						InsertRowHeight(rowIndex + 1, 0);
						m_CachedRows.Insert(rowIndex + 1, new PdfFlowTableRow());
						for (j = 0; j < m_CachedRows[rowIndex].Cells.Count; j++)
						{
							if ((object)m_CachedRows[rowIndex].Cells[j] != (object)ci.Cell)
							{
								m_CachedRows[rowIndex + 1].Cells.Add(m_CachedRows[rowIndex].Cells[j]);
							}
						}
					}
					// ie counts positions in the new row's cell list (anchors and free positions),
					// and tk counts anchors; the i-th anchor gets the second part inserted at
					// index ie, with the list padded with nulls if it is shorter.
					MarkMergedCellStarts(rowIndex);
					byte[] ii = m_PositionConflicts[rowIndex + 1];
					int ie = -1;
					int tk = 0;
					for (j = 0; j < ii.Length; j++)
					{
						if (ii[j] == 2)
						{
							ie++;
							tk++;
							if (i == tk - 1)
							{
								while (ie > m_CachedRows[rowIndex + 1].Cells.Count)
								{
									m_CachedRows[rowIndex + 1].Cells.Add(null);
								}
								m_CachedRows[rowIndex + 1].Cells.Insert(ie, ci2.Cell);
							}
						}
						if (ii[j] == 0)
						{
							ie++;
						}

					}
					// The first part replaces the original cell in its starting row; if that row
					// is above rowIndex, the row is first replaced by what DisconnectFile returns.
					if (ci.RowIndex == rowIndex)
					{
						int key = m_CachedRows[rowIndex].Cells.IndexOf(ci.Cell);
						m_CachedRows[rowIndex].Cells[key] = ci1.Cell;
					}
					else
                    {
						PdfFlowTableRow row = m_CachedRows[ci.RowIndex].DisconnectFile();
						int key2 = m_CachedRows[ci.RowIndex].Cells.IndexOf(ci.Cell);
                        m_CachedRows[ci.RowIndex] = row;
                        row.Cells[key2] = ci1.Cell;
					}
				}
			}
			// Merged cells below the new row move down one, since this call inserted a row.
			if (!rowSplit & result)
			{
				foreach(KeyValuePair<PdfFlowTableCell, CellInfo > i1 in m_MergedCells)
				if (i1.Value.RowIndex > rowIndex)
				{
					i1.Value.RowIndex++;

				}
			}
			m_MergedCells = newCellInfo;
			return result;
		}
		/// <summary>
		/// A merged cell's anchor position returns the cell, and its other covered positions return
		/// null. Otherwise the grid column maps to a cell list index by counting positions not
		/// marked 1 up to col, e.g. grid [0,1,0] with col 2 gives index 1.
		/// </summary>
		private PdfFlowTableCell GetCachedTableCell(int row, int col)
		{
			PdfFlowTableCell result = null;
			int i;
			foreach(KeyValuePair<PdfFlowTableCell, CellInfo> pair in m_MergedCells)
			{
				if (row >= pair.Value.RowIndex)
				{
					if (row < pair.Value.RowIndex + pair.Value.SkipRows)
					{
						if (col >= pair.Value.ColIndex)
						{
							if (col < pair.Value.ColIndex + pair.Value.SkipCols)
							{
								if (row == pair.Value.RowIndex && col == pair.Value.ColIndex)
								{
									return pair.Key;
								}
								else
								{
									return null;
								}
							}
						}
					}
				}
			}
			if (row >= m_CachedRows.Count || col >= m_Columns.Length)
			{
				return null;
			}
			int actualSkipCol = -1;
			for (i = 0; i <= col; i++)
			{
				if (m_PositionConflicts[row][i] != 1)
				{
					actualSkipCol++;
				}
			}
			if (actualSkipCol >= 0)
			{
				if (actualSkipCol < m_CachedRows[row].Cells.Count)
				{
					result = m_CachedRows[row].Cells[actualSkipCol];
				}
			}
			return result;
		}
		/// <summary>
		/// The inverse mapping: from the cell's index in its row it counts free and anchor
		/// positions to find the grid column, or returns -1 when none matches.
		/// </summary>
		internal int ViewCommand(PdfFlowTableCell cell)
		{
			int k, actualSkipCol = -1;
			int rowIndex = m_CachedRows.IndexOf(cell.Row);
			int colIndex = cell.Row.Cells.IndexOf(cell);
			for (k = 0; k < m_Columns.Length; k++)
			{
				if (m_PositionConflicts[rowIndex][k] == 2 || m_PositionConflicts[rowIndex][k] == 0)
				{
					actualSkipCol++;
				}
				if (actualSkipCol == colIndex)
				{
					break;
				}
			}
			if (actualSkipCol != colIndex)
			{
				actualSkipCol = -1;
			}
			return actualSkipCol;
		}
		/// <summary>
		/// Splits a row at the given height. Plain cells are split at their column width; merged
		/// cells go whole into the first row and are left out of the second, because
		/// SplitMergedCells handles them. The split counts only if some first part has content,
		/// that is ConnectSymbol is false.
		/// </summary>
		internal PdfFlowTableRow[] ViewDomain(PdfFlowTableRow row, double height)
		{
			PdfFlowTableRow row1 = new PdfFlowTableRow();
			PdfFlowTableRow row2 = new PdfFlowTableRow();
			row1.Background = row2.Background = row.Background;
			int rowIndex = row.Table.m_CachedRows.IndexOf(row);
			bool flag = false;
            PdfFlowTableCell[] cell = null;
			for (int colIndex = 0; colIndex < m_Columns.Length; colIndex++)
			{
				PdfFlowTableCell c = GetCachedTableCell(rowIndex, colIndex);
				if (c != null)
				{
					CellInfo ci = null;
					double cellWidth = m_ActualColumnWidth[colIndex];
					if (m_MergedCells.ContainsKey(c))
					{
						ci = m_MergedCells[c];
						cellWidth = ci.Width;
					}
					int actualCell = m_CachedRows[rowIndex].Cells.IndexOf(c);
					if (row.Cells[actualCell] != null && ci == null)
					{
						cell = row.Cells[actualCell].EnableAssembly(cellWidth, height);
					}
					else
					{
						cell = new PdfFlowTableCell[2];
					}
					if (cell[0] != null)
					{
						flag = flag || !cell[0].ConnectSymbol;
					}
					if (ci != null)
					{
						cell[0] = ci.Cell;
					}
					row1.Cells.Add(cell[0]);
					if (ci == null)
					{
						row2.Cells.Add(cell[1]);
					}
				}
			}
			PdfFlowTableRow[] result = new PdfFlowTableRow[2];
			if (flag)
			{
				// The break between the halves drops the bottom borders of the first part and the
				// top borders of the second, so no line is drawn at the page break.
				result[0] = row1;
				for (int i = 0; i < row1.Cells.Count; i++)
				{
					if (row1.Cells[i] != null)
					{
						if (row1.Cells[i].Borders != null)
						{
							if (row1.Cells[i].Borders.Bottom != null)
							{
								row1.Cells[i].Borders.Bottom = null;
								row1.Cells[i].Borders.UncheckNode = false;
							}
						}
					}
				}
				result[1] = row2;
				for (int i = 0; i < row2.Cells.Count; i++)
				{
					if (row2.Cells[i] != null)
					{
						if (row2.Cells[i].Borders != null)
						{
							if (row2.Cells[i].Borders.Top != null)
							{
								row2.Cells[i].Borders.Top = null;
								row2.Cells[i].Borders.DisposeMethod = false;
							}
						}
					}
				}				
			}
			else
			{
				// When nothing could split, the original row is returned as the second part, and
				// its cells point back to it.
				result[0] = null;
				result[1] = row;
				for (int i = 0; i < row.Cells.Count; i++)
				{
					if (row.Cells[i] != null)
					{
						row.Cells[i].Row = row;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Unlike GetCachedTableCell, this returns the merged cell for any position it covers, and
		/// it indexes m_Rows by list position without using the occupancy grid.
		/// </summary>
		private PdfFlowTableCell GetCachedVerticalTableCell(int row, int col)
		{
			PdfFlowTableCell result = null;
			foreach (KeyValuePair<PdfFlowTableCell, CellInfo> pair in m_MergedCells)
			{
				if (row >= pair.Value.RowIndex)
				{
					if (row < pair.Value.RowIndex + pair.Value.SkipRows)
					{
						if (col >= pair.Value.ColIndex)
						{
							if (col < pair.Value.ColIndex + pair.Value.SkipCols)
							{
								return pair.Key;
							}
						}
					}
				}
			}
			if (row >= m_Rows.Count || col >= m_Columns.Length)
			{
				return null;
			}
			if (col >= 0)
			{
				if (col < m_Rows[row].Cells.Count)
				{
					result = m_Rows[row].Cells[col];
				}
			}
			return result;
		}
		/// <summary>
		/// Anchor position and span of a merged cell in the cached grid; Width and Height are set
		/// by CacheCellHeight.
		/// </summary>
		private class CellInfo
		{
			internal PdfFlowTableCell Cell;
			internal int RowIndex;
			internal int ColIndex;
			internal int SkipRows;
			internal int SkipCols;
			internal double Width;
			internal double Height;
		}
		#endregion
		/// <summary>
		/// Compare cell by ColIndex position.
		/// </summary>
		private class ColumnComparer : IComparer<CellInfo>
		{
			/// <summary>
			/// Compare x and y by ColIndex position.
			/// </summary>
			/// <param name="x">Fist object to compare position.</param>
			/// <param name="y">Second object to compare position.</param>
			/// <returns>Comparation result.</returns>
			public int Compare(CellInfo x, CellInfo y)
			{
				if (x.ColIndex < y.ColIndex)
					return -1;
				else if (x.ColIndex > y.ColIndex)
					return 1;
				else return 0;
			}

		}
	/// <summary>
	/// Builds the structure tree. The table element is created once and appended to parent, and
	/// every row is attached under it. Each header cell gets a new element whose ID joins a fixed
	/// prefix and the element's hash code, and it refers to the ID of the header cell above it in
	/// the previous header row.
	/// </summary>
	internal override void HideQueue(PdfStructureElement parent)
		{
			if (this.structureElement == null)
			{
				structureElement = new PdfStructureElement(ClientSettings.CloneDirectory(139874));
			}
			parent.AppendChild(structureElement);
			for (int i = 0; i < m_HeaderRows.Rows.Count; i++)
			{
				m_HeaderRows.Rows[i].UncheckNode(structureElement);
				for (int c = 0; c < m_HeaderRows.Rows[i].Cells.Count; c++)
				{
					if (m_HeaderRows.Rows[i].Cells[c] != null)
					{
						var parentRowsCell = new PdfStructureElement(ClientSettings.CloneDirectory(139885));
						parentRowsCell.ID = ClientSettings.CloneDirectory(139885) + parentRowsCell.GetHashCode().ToString();
						string h = null;
						if (i > 0)
						{
							var cell = m_HeaderRows.GetCachedVerticalTableCell(i - 1, c);
							if (cell != null)
							{
								h = cell.StructureElement.ID;
							}
						}
						m_HeaderRows.Rows[i].Cells[c].AllocateCondition(this.m_HeaderRows.Rows[i].StructureElement , parentRowsCell, h);
					}
				}
			}
			// Each body cell refers to the ID of the cell in the same column of the last header
			// row, if there is one; the cell's index within its row is used as the column.
			for (int i = 0; i < m_Rows.Count; i++)
            {
				m_Rows[i].UncheckNode(structureElement);
				for (int c = 0; c < m_Rows[i].Cells.Count; c++)
                {
					if (m_Rows[i].Cells[c] != null)
                    {
						string h = null;
						if (m_HeaderRows.Rows.Count > 0)
                        {
							var cell = m_HeaderRows.GetCachedVerticalTableCell(m_HeaderRows.Rows.Count - 1, c);
							if (cell != null)
							{
								h = cell.StructureElement.ID;
							}
						}
						m_Rows[i].Cells[c].AllocateCondition(this.m_Rows[i].StructureElement, new PdfStructureElement(ClientSettings.CloneDirectory(88888)), h);
					}
				}
            }
		}
	}
}
