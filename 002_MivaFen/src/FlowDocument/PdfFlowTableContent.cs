/*
 * Lays out a multi-column table inside a flow document and breaks it across pages row by row, with
 * optional header rows laid out again on every part and cells merged across rows and columns. A
 * top-level table owns a header table that shares its column array. ResetLayoutState copies the
 * rows into layoutRows, seeds rowsHeights from each row's MinHeight and builds cellsMap and
 * mergedCells, and all of this must be in place before LayoutContent runs. Each LayoutContent pass
 * computes column widths and row heights and places rows from firstLayoutRow until the height runs
 * out; it may split the break row or merged areas, and it records lastLayoutRow and three bounding
 * rectangles in renderInfo. DrawContent draws exactly the rows of the last pass, and SplitContent
 * uses the same state to build one table from the rows that fit and another from the rows that
 * remain.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.LogicalStructure;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a table that can be added to PdfFlowDocument for automatic layout.
	/// </summary>
	public class PdfFlowTableContent : PdfFlowContent
	{
		/// <summary>
		/// Set only on header tables, which the private constructor builds with this table as
		/// owner; DrawContent uses it to raise the owner's cell events for header cells too.
		/// </summary>
		private PdfFlowTableContent ownerTable;

		/// <summary>
		/// Backing delegate of BeforeCellDraw; DrawContent invokes it for each drawn cell before
		/// DrawCell, when it is not null.
		/// </summary>
		private EventHandler<PdfFlowTableCellDrawEventArgs> beforeCellDraw;

		/// <summary>
		/// Backing delegate of AfterCellDraw; DrawContent invokes it after each cell is drawn.
		/// </summary>
		private EventHandler<PdfFlowTableCellDrawEventArgs> afterCellDraw;

		/// <summary>
		/// The table columns.
		/// </summary>
		private PdfFlowTableColumn[] tableColumns;

		/// <summary>
		/// The rows used during layout.
		/// </summary>
		private PdfFlowTableRowCollection layoutRows;

		/// <summary>
		/// The computed columns widths.
		/// </summary>
		private double[] columnsWidths;

		/// <summary>
		/// The computed rows heights.
		/// </summary>
		private double[] rowsHeights;

		/// <summary>
		/// The cells map: 0 - free position, 1 - position covered by a merged area, 2 - start of a merged area.
		/// </summary>
		private List<byte[]> cellsMap;

		/// <summary>
		/// The merged cells.
		/// </summary>
		private Dictionary<PdfFlowTableCell, MergedCellInfo> mergedCells;

		/// <summary>
		/// The number of completed layout passes.
		/// </summary>
		private int layoutCount;

		/// <summary>
		/// The number of consecutive layout passes that placed no rows.
		/// </summary>
		private int failedLayoutCount;

		/// <summary>
		/// The first row of the current layout pass.
		/// </summary>
		private int firstLayoutRow;

		/// <summary>
		/// The last row of the current layout pass.
		/// </summary>
		private int lastLayoutRow;

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableContent class.
		/// </summary>
		protected PdfFlowTableContent()
		{
			// Rows collection owned by this table; ResetLayoutState copies its entries into
			// layoutRows before each layout.
			this.rows = new PdfFlowTableRowCollection(this);
			this.mergedCells = new Dictionary<PdfFlowTableCell, MergedCellInfo>();
			// Template used by CreateCell: a string cell whose inner margins are built from 1.
			this.defaultCell = new PdfFlowTableStringCell();
			this.defaultCell.InnerMargins = new PdfFlowContentMargins(1d);
			// failedLayoutCount is reset here and after each successful LayoutContent pass, but
			// not by ResetLayoutState.
			this.layoutCount = 0;
			this.failedLayoutCount = 0;
		} // PdfFlowTableContent

		/// <summary>
		/// Initializes table layout.
		/// </summary>
		/// <param name="columnCount">Column count of the table. Cannot be less than 1.</param>
		public PdfFlowTableContent(int columnCount)
			: this()
		{
			if (columnCount <= 0)
			{
				throw new ArgumentOutOfRangeException("columnCount");
			}

			tableColumns = new PdfFlowTableColumn[columnCount];

			for (int i = 0; i < columnCount; i++)
			{
				tableColumns[i] = new PdfFlowTableColumn();
				// Every column gets an equal percentage of the table width; with 4 columns each
				// Width is 25, which CalculateColumnsWidths turns into width * 25 / 100.
				tableColumns[i].Width = 100d / columnCount;
				tableColumns[i].WidthIsRelativeToTable = true;
			}
			// Filled by CalculateColumnsWidths on every layout pass, one entry per column.
			columnsWidths = new double[columnCount];

			// The header table shares this column array and has this table as owner, so it gets no
			// header table of its own.
			headerTable = new PdfFlowTableContent(tableColumns, this);
		} // PdfFlowTableContent

		/// <summary>
		/// Initializes table layout with specified columns.
		/// </summary>
		/// <param name="columns">Table columns.</param>
		public PdfFlowTableContent(PdfFlowTableColumn[] columns)
			: this(columns, null)
		{
		}

		/// <summary>
		/// A null owner builds a top-level table together with its header table; a non-null owner
		/// builds a header table, whose headerTable stays null.
		/// </summary>
		private PdfFlowTableContent(PdfFlowTableColumn[] columns, PdfFlowTableContent owner)
			: this()
		{
			if (columns == null)
			{
				throw new ArgumentNullException("columns");
			}
			// An empty array is rejected, and so is any null element below, before anything is
			// stored.
			if (columns.Length == 0)
			{
				throw new ArgumentOutOfRangeException("columns.Length");
			}
			for (int i = 0; i < columns.Length; i++)
			{
				if (columns[i] == null)
				{
					throw new ArgumentNullException(string.Format("columns[{0:D}]", i));
				}
			}

			// The caller's array is kept by reference and shared with the header table, so later
			// changes to a column affect both tables.
			tableColumns = columns;
			columnsWidths = new double[columns.Length];

			if (owner == null)
			{
				headerTable = new PdfFlowTableContent(columns, this);
			}
			else
			{
				ownerTable = owner;
			}
		}	// PdfFlowTableContent

		/// <summary>
		/// Gets the table that owns this header table.
		/// </summary>
		/// <value>The owner table.</value>
		internal PdfFlowTableContent OwnerTable
		{
			get
			{
				return this.ownerTable;
			}
		} // OwnerTable

		/// <summary>
		/// Occurs before cell content is drawn.
		/// </summary>
		public event EventHandler<PdfFlowTableCellDrawEventArgs> BeforeCellDraw
		{
			add
			{
				EventHandler<PdfFlowTableCellDrawEventArgs> previousEvent;
				EventHandler<PdfFlowTableCellDrawEventArgs> newEvent = this.beforeCellDraw;
				// Lock-free add: the combined delegate is stored only if the field still holds the
				// value that was read; if another thread changed it in the meantime, the loop
				// retries with the new value.
				do
				{
					previousEvent = newEvent;
					EventHandler<PdfFlowTableCellDrawEventArgs> currentEvent = (EventHandler<PdfFlowTableCellDrawEventArgs>)System.Delegate.Combine(newEvent, value);
					newEvent = System.Threading.Interlocked.CompareExchange(ref this.beforeCellDraw, currentEvent, previousEvent);
				}
				while ((object)newEvent != (object)previousEvent);
			}
			remove
			{
				EventHandler<PdfFlowTableCellDrawEventArgs> previousEvent;
				EventHandler<PdfFlowTableCellDrawEventArgs> newEvent = this.beforeCellDraw;
				// The same compare-exchange retry loop, removing the handler instead of adding it.
				do
				{
					previousEvent = newEvent;
					EventHandler<PdfFlowTableCellDrawEventArgs> currentEvent = (EventHandler<PdfFlowTableCellDrawEventArgs>)System.Delegate.Remove(newEvent, value);
					newEvent = System.Threading.Interlocked.CompareExchange(ref this.beforeCellDraw, currentEvent, previousEvent);
				}
				while ((object)newEvent != (object)previousEvent);
			}
		} // BeforeCellDraw

		/// <summary>
		/// Occurs after cell content is drawn.
		/// </summary>
		public event EventHandler<PdfFlowTableCellDrawEventArgs> AfterCellDraw
		{
			add
			{
				EventHandler<PdfFlowTableCellDrawEventArgs> previousEvent;
				EventHandler<PdfFlowTableCellDrawEventArgs> newEvent = this.afterCellDraw;
				// The same retry loop as BeforeCellDraw, for the after-draw handlers.
				do
				{
					previousEvent = newEvent;
					EventHandler<PdfFlowTableCellDrawEventArgs> currentEvent = (EventHandler<PdfFlowTableCellDrawEventArgs>)System.Delegate.Combine(newEvent, value);
					newEvent = System.Threading.Interlocked.CompareExchange(ref this.afterCellDraw, currentEvent, previousEvent);
				}
				while ((object)newEvent != (object)previousEvent);
			}
			remove
			{
				EventHandler<PdfFlowTableCellDrawEventArgs> previousEvent;
				EventHandler<PdfFlowTableCellDrawEventArgs> newEvent = this.afterCellDraw;
				do
				{
					previousEvent = newEvent;
					EventHandler<PdfFlowTableCellDrawEventArgs> currentEvent = (EventHandler<PdfFlowTableCellDrawEventArgs>)System.Delegate.Remove(newEvent, value);
					newEvent = System.Threading.Interlocked.CompareExchange(ref this.afterCellDraw, currentEvent, previousEvent);
				}
				while ((object)newEvent != (object)previousEvent);
			}
		} // AfterCellDraw

		/// <summary>
		/// Gets the columns.
		/// </summary>
		/// <value>The columns.</value>
		public PdfFlowTableColumn[] Columns
		{
			get
			{
				return tableColumns;
			}

			internal set
			{
				tableColumns = value;
			}
		}	// Columns

		/// <summary>
		/// Gets the columns widths.
		/// </summary>
		/// <value>The columns widths.</value>
		internal double[] ColumnsWidths
		{
			get
			{
				return columnsWidths;
			}
		}	// ColumnsWidths

		/// <summary>
		/// Gets the header table.
		/// </summary>
		/// <value>The header table.</value>
		internal PdfFlowTableContent HeaderTable
		{
			get
			{
				return headerTable;
			}
		}	// HeaderTable

		/// <summary>
		/// Gets the rows of the header.
		/// </summary>
		/// <value>The header rows.</value>
		public PdfFlowTableRowCollection HeaderRows
		{
			get
			{
				// Header rows are stored in the nested header table; on a header table itself,
				// headerTable is null.
				return headerTable.Rows;
			}
		}

		/// <summary>
		/// Gets the rows.
		/// </summary>
		/// <value>The rows.</value>
		public PdfFlowTableRowCollection Rows
		{
			get
			{
				return this.rows;
			}
		}	// Rows

		/// <summary>
		/// Gets or sets the minimum height of the row.
		/// </summary>
		/// <value>The minimum height of the row.</value>
		public double MinRowHeight
		{
			get
			{
				return this.minRowHeight;
			}

			set
			{
				// Negative heights are rejected; zero is allowed.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("MinRowHeight");
				}

				this.minRowHeight = value;
			}
		}	// MinRowHeight

		/// <summary>
		/// The default cell.
		/// </summary>
		private PdfFlowTableCell defaultCell;
		/// <summary>
		/// Gets the default cell.
		/// </summary>
		/// <value>The default cell.</value>
		public PdfFlowTableCell DefaultCell
		{
			get
			{
				return this.defaultCell;
			}
			// May be set to null, in which case CreateCell throws.
			set
			{
				this.defaultCell = value;
			}
		} // DefaultCell

		/// <summary>
		/// The border.
		/// </summary>
		private PdfPen border;
		/// <summary>
		/// Gets or sets the color of the cell border. If null then cell borders are not drawn.
		/// </summary>
		/// <value>The border.</value>
		public PdfPen Border
		{
			get
			{
				return this.border;
			}
			// ResetLayoutState copies this pen to the header table, and SplitContent copies it to
			// both parts.
			set
			{
				this.border = value;
			}
		} // Border

		/// <summary>
		/// Creates the cell using the DefaultCell as a template. Implementor must ensure that styles of the default cell are used for the created cell.
		/// </summary>
		/// <returns>The cell.</returns>
		/// <param name="cellContent">Cell content.</param>
		public PdfFlowTableCell CreateCell(object cellContent)
		{
			// Without a template no cell can be built, so the call fails instead of returning
			// null.
			if (this.defaultCell == null)
			{
				throw new NullReferenceException("A new cell cannot be created when DefaultCell is null.");
			}

			PdfFlowTableCell cell = null;

			// The new cell's type follows the template's type; string, image and form XObject
			// templates are each handled in their own branch.
			PdfFlowTableStringCell stringCell = this.defaultCell as PdfFlowTableStringCell;

			if (stringCell != null)
			{
				PdfFlowTableStringCell newStringCell = new PdfFlowTableStringCell();
				newStringCell.Background = stringCell.Background;
				newStringCell.Color = stringCell.Color;
				// The template's text is copied first and replaced by cellContent.ToString() only
				// when cellContent is not null, so a null argument keeps the template text.
				newStringCell.Content = stringCell.Content;
				newStringCell.Font = stringCell.Font;
				newStringCell.HorizontalAlign = stringCell.HorizontalAlign;
				newStringCell.UseCustomHorizontalAlign = stringCell.UseCustomHorizontalAlign;
				newStringCell.VerticalAlign = stringCell.VerticalAlign;
				newStringCell.UseCustomVerticalAlign = stringCell.UseCustomVerticalAlign;
				// Margins are copied into a new object, so changing the new cell's margins leaves
				// the template unchanged.
				newStringCell.InnerMargins = new PdfFlowContentMargins(stringCell.InnerMargins);
				newStringCell.Multiline = stringCell.Multiline;

				if (cellContent != null)
				{
					newStringCell.Content = cellContent.ToString();
				}
				
				cell = newStringCell;
			}
			else
			{
				PdfFlowTableImageCell imageCell = this.defaultCell as PdfFlowTableImageCell;
				if (imageCell != null)
				{
					PdfFlowTableImageCell newImageCell = new PdfFlowTableImageCell(imageCell);

					// Content is replaced only when cellContent is a PdfImage; any other value is
					// ignored.
					PdfImage image = cellContent as PdfImage;

					if (image != null)
					{
						newImageCell.Content = image;
					}

					cell = newImageCell;
				}
				else
				{
					PdfFlowTableFormXObjectCell formCell = this.defaultCell as PdfFlowTableFormXObjectCell;
					if (formCell != null)
					{
						PdfFlowTableFormXObjectCell newFormCell = new PdfFlowTableFormXObjectCell(formCell);

						// Content is replaced only when cellContent is a PdfFormXObject.
						PdfFormXObject form = cellContent as PdfFormXObject;

						if (form != null)
						{
							newFormCell.Content = form;
						}

						cell = newFormCell;
					}
				}
			}

			// Borders go into a new borders object side by side, with each side's set flag, so the
			// cell does not share the template's borders object.
			if (this.defaultCell.Borders != null)
			{
				cell.Borders = new PdfFlowContentBorders();
				cell.Borders.Top = this.defaultCell.Borders.Top;
				cell.Borders.TopBorderSet = this.defaultCell.Borders.TopBorderSet;
				cell.Borders.Bottom = this.defaultCell.Borders.Bottom;
				cell.Borders.BottomBorderSet = this.defaultCell.Borders.BottomBorderSet;
				cell.Borders.Left = this.defaultCell.Borders.Left;
				cell.Borders.LeftBorderSet = this.defaultCell.Borders.LeftBorderSet;
				cell.Borders.Right = this.defaultCell.Borders.Right;
				cell.Borders.RightBorderSet = this.defaultCell.Borders.RightBorderSet;
			}
		
			return cell;
		} // CreateCell

		/// <summary>
		/// Gets the height of the content.
		/// </summary>
		/// <returns>The content height.</returns>
		public override double GetContentHeight(double width)
		{
			// The result is cached per width. Measuring runs a full layout with an unbounded
			// height and resets the layout state through ResetLayoutState.
			if (this.widthForContentHeight != width)
			{
				// The width is recorded before layout, so a later call with the same width returns
				// the cached contentHeight without laying out again.
				this.widthForContentHeight = width;
				double blockHeight = 0d;

				// The three rectangles LayoutContent fills: [0] is the cell area, [1] adds the
				// inner margins and [2] adds the outer margins as well; the measured height is
				// read from [2].
				PdfVisualRectangle[] renderInfo = new PdfVisualRectangle[]{new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle()};
		
				this.ResetLayoutState();

				// A height of 999999999 is used so that the rows fit without a break and the
				// bottom margins are included in the result.
				int status = this.LayoutContent(0d, 0d, width, 999999999d, renderInfo, ref blockHeight);

				contentHeight = renderInfo[2].Height;
			}

			return contentHeight;
		} // GetContentHeight

		/// <summary>
		/// Splits the content.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		internal override PdfFlowContent[] SplitContent(double width, double height)
		{
			// Element 0 receives the part that fits in the given height and element 1 the rest;
			// either can be null.
			PdfFlowContent[] result = new PdfFlowContent[2];
			double consumedHeight = 0;

			PdfVisualRectangle[] renderInfo = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

			this.ResetLayoutState();

			int status = this.LayoutContent(0d, 0d, width, height, renderInfo, ref consumedHeight);

			// No row fits, so the whole table moves on unchanged.
			if (status == -1)
			{
				result[0] = null;
				result[1] = this;
			}
			else if (status == 0)
			{ // partial content
				// Partial fit: two new tables are built with the same column array, default cell,
				// background, border and minimum row height.
				PdfFlowTableContent table1 = new PdfFlowTableContent(this.tableColumns);
				table1.DefaultCell = this.defaultCell;
				table1.Background = this.Background;
				table1.Border = this.border;
				table1.MinRowHeight = this.MinRowHeight;

				if (this.OuterMargins != null)
				{
					table1.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
					// The first part drops its bottom margins and the second part its top margins,
					// so no gap appears where the table breaks.
					table1.OuterMargins.Bottom = 0d;
				}

				if (this.InnerMargins != null)
				{
					table1.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
					table1.InnerMargins.Bottom = 0d;
				}

				int rowIndex;
				if (this.headerTable != null)
				{
					for (rowIndex = 0; rowIndex < this.headerTable.Rows.Count; rowIndex++)
					{
						// Both parts receive clones of the header rows, so the header appears on
						// each part.
						table1.HeaderRows.Add(this.headerTable.Rows[rowIndex].Clone());
					}
				}
				// Rows are cloned through Clone so that the two tables do not share row
				// objects with this one.
				for (rowIndex = 0; rowIndex <= this.lastLayoutRow; rowIndex++)
				{
					// layoutRows can hold more entries than rows because of splits. With 10 rows
					// where row 4 is split, layoutRows has 11 entries and lastLayoutRow is 4 (the
					// first half), so this part gets entries 0 to 4 and the second part gets 5 to
					// 10.
					table1.Rows.Add(this.layoutRows[rowIndex].Clone());
				}

				PdfFlowTableContent table2 = new PdfFlowTableContent(this.tableColumns);
				table2.DefaultCell = this.defaultCell;
				table2.Background = this.Background;
				table2.Border = this.border;
				table2.MinRowHeight = this.MinRowHeight;

				if (this.OuterMargins != null)
				{
					table2.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
					table2.OuterMargins.Top = 0d;
				}

				if (this.InnerMargins != null)
				{
					table2.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
					table2.InnerMargins.Top = 0d;
				}

				if (this.headerTable != null)
				{
					for (rowIndex = 0; rowIndex < this.headerTable.Rows.Count; rowIndex++)
					{
						table2.HeaderRows.Add(this.headerTable.Rows[rowIndex].Clone());
					}
				}

				for (rowIndex = this.lastLayoutRow + 1; rowIndex < this.layoutRows.Count; rowIndex++)
				{
					table2.Rows.Add(this.layoutRows[rowIndex].Clone());
				}
				
				result[0] = table1;
				// Both parts keep this table's structure element.
				table1.StructureElement = this.structureElement;
				result[1] = table2;
				table2.StructureElement = this.structureElement;
			}	// partial content
			else
			{
				// full content
				result[0] = this;
				// Everything fits, so this table is returned as the first element unchanged.
				result[1] = null;
			}

			return result;
		} // SplitContent

		/// <summary>
		/// Prepares the layout.
		/// </summary>
		internal override void ResetLayoutState()
		{
			// need to prepare header table
			if (this.headerTable != null)
			{
				// A header is prepared only when it has rows; it takes the table's background and
				// border before its own state is reset.
				if (this.headerTable.Rows.Count > 0)
				{
					this.headerTable.Background = this.Background;
					this.headerTable.Border = this.border;
					this.headerTable.ResetLayoutState();
				}
			}

			// layoutCount 0 marks the next LayoutContent call as the first pass, which includes
			// the top margins; lastLayoutRow -1 makes that pass start at row 0.
			this.layoutCount = 0;
			this.firstLayoutRow = 0;
			this.lastLayoutRow = -1;

			// Heights start at each row's MinHeight and are recomputed by DetermineRowsHeights
			// during layout.
			this.rowsHeights = new double[this.rows.Count];

			for (int i = 0; i < this.rowsHeights.Length; i++)
			{
				this.rowsHeights[i] = this.rows[i].MinHeight;
			}

			// layoutRows is a separate list that holds the same row objects; splitting replaces
			// and inserts entries there, so rows keeps its count.
			this.layoutRows = new PdfFlowTableRowCollection(this);
		
			for (int i = 0; i < this.rows.Count; i++)
			{
				this.layoutRows.Add(this.rows[i]);
			}

			// The map is built from rows, which at this point match layoutRows entry for entry.
			this.BuildCellsMap();
		} // ResetLayoutState

		/// <summary>
		/// Does the layout.
		/// </summary>
		/// <returns>-1 if no row fits in available height, 0 if only part of the rows fit, 1 if all rows fit.</returns>
		/// <param name="marker">Left position.</param>
		/// <param name="originY">Top position.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		/// <param name="renderInfo">Render info.</param>
		/// <param name="blockHeight">Height used by the table.</param>
		internal override int LayoutContent(double marker, double originY, double width, double height, PdfVisualRectangle[] renderInfo, ref double blockHeight)
		{
			double headerHeight = 0;
			double availableHeight = height;

			// Each pass lays the header out afresh at the top, using the table's margins without
			// the bottom ones; after the first pass the top margins are dropped too, because they
			// belong only to the table's first part.
			if (this.headerTable != null)
			{
			if (this.headerTable.Rows.Count > 0)
			{
				this.headerTable.ResetLayoutState();
				this.headerTable.OuterMargins = new PdfFlowContentMargins(this.OuterMargins);
				this.headerTable.OuterMargins.Bottom = 0d;
				this.headerTable.InnerMargins = new PdfFlowContentMargins(this.InnerMargins);
				this.headerTable.InnerMargins.Bottom = 0d;

				if (this.layoutCount > 0)
				{
					this.headerTable.OuterMargins.Top = 0d;
					this.headerTable.InnerMargins.Top = 0d;
				}

				// The header writes into the same renderInfo and blockHeight, so its
				// renderInfo[2].Height is read right after the call, before the table's own values
				// overwrite the array.
				int headerStatus = this.headerTable.LayoutContent(marker, originY, width, height, renderInfo, ref blockHeight);
				availableHeight -= renderInfo[2].Height;
				headerHeight = renderInfo[2].Height;
			}
			}

			// Each pass resumes one row after the last row placed by the previous pass.
			// ResetLayoutState sets lastLayoutRow to -1, so the first pass starts at row 0.
			this.firstLayoutRow = this.lastLayoutRow + 1;
			// Width inside both margin pairs; for example, 500 wide with outer margins of 10 and
			// 10 and inner margins of 5 and 5 leaves 470 for the columns.
			double avalableWidth = width - (this.OuterMargins.Left + this.OuterMargins.Right) - (this.InnerMargins.Left + this.InnerMargins.Right);
			double tableWidth = this.CalculateColumnsWidths(avalableWidth);

			// Row heights depend on the column widths just computed, so this must run after
			// CalculateColumnsWidths.
			this.DetermineRowsHeights(availableHeight);

			// On a first pass without a header the top margins count toward the used height; with
			// a header they are already inside headerHeight, which is added below, and later
			// passes have no top margin.
			double usedHeight = this.OuterMargins.Top + this.InnerMargins.Top;
		
			if (this.layoutCount > 0 || (this.headerTable != null && this.headerTable.Rows.Count > 0))
			{
				usedHeight = 0d;
			}

			int rowIndex = 0;
		
			double rowHeight = 0;
			int splitRowIndex = 0;
			bool rowSplit = false;
			bool mergedCellsSplit = false;
		
			for (rowIndex = this.firstLayoutRow; rowIndex < this.layoutRows.Count; rowIndex++)
			{
				splitRowIndex = rowIndex;
				rowHeight = this.rowsHeights[rowIndex];

				if (usedHeight + rowHeight > availableHeight)
				{
					// If the first row of a pass still does not fit after more than one
					// consecutive failed pass, layout gives up with an exception instead of
					// returning -1 again.
					if (rowIndex == this.firstLayoutRow && this.failedLayoutCount > 1)
					{
						throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because a row cannot be fitted in the available space.");
					}

					double availableRowHeight = availableHeight - usedHeight;

					// A row is split only when the remaining height exceeds its MinHeight and the
					// row allows splitting.
					if (availableRowHeight > this.layoutRows[rowIndex].MinHeight)
					{
						if (this.layoutRows[rowIndex].EnableRowSplit)
						{
							PdfFlowTableRow[] splitRows = this.SplitRow(this.layoutRows[rowIndex], availableRowHeight);

							if (splitRows[0] != null)
							{
								// The first half takes exactly the remaining height. A copy of the
								// map row and a zero height are inserted for the second half, so
								// rowsHeights, cellsMap and layoutRows stay aligned by index.
								this.rowsHeights[rowIndex] = availableRowHeight;
							
								this.InsertMapCopy(rowIndex);
								this.InsertHeight(rowIndex + 1, 0d);
	
								this.layoutRows[rowIndex] = splitRows[0];
								this.layoutRows.Insert(rowIndex + 1, splitRows[1]);
								usedHeight = availableHeight;
								rowSplit = true;
								// rowIndex moves to the second half, so lastLayoutRow ends at the
								// first half and the next pass starts with the second.
								rowIndex++;
							}
						}
					}
					// Merged areas crossing the break row are split when there is room above that
					// row's MinHeight; splitRowIndex still names the original row even after a row
					// split.
					if (this.layoutRows[rowIndex].MinHeight < availableRowHeight)
					{
						mergedCellsSplit = this.SplitMergedCells(splitRowIndex, rowSplit, availableRowHeight);
					}
				
					// Stop here if no merged area was split, or if a row split has already placed
					// its first half.
					if (!mergedCellsSplit || rowSplit)
					{
						break;
					}
					// Only merged areas were split: SplitMergedCells inserted a continuation row
					// after the break row, so the break row itself counts as placed.
					rowIndex++;
					break;
				}

				usedHeight += rowHeight;
			}

			// Header height is added only after the loop, because the rows were checked against
			// availableHeight, which already excludes it.
			usedHeight += headerHeight;
		
			// No row was placed, and the failure counter feeds the check above; an empty table
			// skips this and reports full content.
			if (rowIndex == this.firstLayoutRow && this.layoutRows.Count > 0)
			{
				this.failedLayoutCount++;
				return -1;
			}
			
			// Worked example for a first pass without a header, with outer top 10, inner top 5 and
			// 100 of rows: usedHeight is 115, so [0] gets Top originY+15 and Height 100, [1] gets
			// Top originY+10 and Height 105, and [2] gets Top originY and Height 115.
			renderInfo[0].Left = marker + this.OuterMargins.Left + this.InnerMargins.Left;
			renderInfo[0].Top = originY;
			renderInfo[0].Width = tableWidth;
			renderInfo[0].Height = usedHeight;

			// Only the first pass carries the top margins, so only then are the inner rectangles
			// moved down by them.
			if (this.layoutCount == 0)
			{
				renderInfo[0].Top += this.OuterMargins.Top + this.InnerMargins.Top;
				renderInfo[0].Height -= this.OuterMargins.Top + this.InnerMargins.Top;
			}

			renderInfo[1].Left = marker + this.OuterMargins.Left;
			renderInfo[1].Top = originY;
			renderInfo[1].Width = tableWidth + this.InnerMargins.Left + this.InnerMargins.Right;
			renderInfo[1].Height = usedHeight;

			if (this.layoutCount == 0)
			{
				renderInfo[1].Top += this.OuterMargins.Top;
				renderInfo[1].Height -= this.OuterMargins.Top;
			}

			renderInfo[2].Left = marker;
			renderInfo[2].Top = originY;
			renderInfo[2].Width = tableWidth + this.InnerMargins.Left + this.InnerMargins.Right + this.OuterMargins.Left + this.OuterMargins.Right;
			renderInfo[2].Height = usedHeight;

			blockHeight = usedHeight;
			// A successful pass clears the failure counter and records where the next pass starts.
			this.layoutCount++;
			this.failedLayoutCount = 0;
			this.lastLayoutRow = rowIndex - 1;
					
			// Rows remain, so this is a partial result without bottom margins.
			if (rowIndex < this.layoutRows.Count)
			{
				return 0;
			}
			else
			{
				// Last part: the bottom margins are added, but the rectangles are clipped to the
				// available height, so the margins can be cut off at the page end.
				renderInfo[1].Height += this.InnerMargins.Bottom;	

				if (renderInfo[1].Height > height)
				{
					renderInfo[1].Height = height;
				}

				renderInfo[2].Height += this.InnerMargins.Bottom +this.OuterMargins.Bottom;

				if (renderInfo[2].Height > height)
				{
					renderInfo[2].Height = height;
				}

				blockHeight = renderInfo[2].Height;

				return 1;
			}
		} // LayoutContent

		/// <summary>
		/// Draws the content.
		/// </summary>
		/// <param name="graphics">Graphics.</param>
		/// <param name="marker">Left position.</param>
		/// <param name="originY">Top position.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		/// <param name="renderInfo">Render info.</param>
		internal override void DrawContent(PdfGraphics graphics, double marker, double originY, double width, double height, PdfVisualRectangle[] renderInfo)
		{
			// draw page background
			PdfPage page = (graphics as PdfPageGraphics).Container as PdfPage;
			// Drawing relies on the state left by the latest LayoutContent call: rowsHeights,
			// columnsWidths, mergedCells and the range from firstLayoutRow to lastLayoutRow.
			this.OnBeforeContentDraw(page, renderInfo);

			// The background fills renderInfo[1], the area inside the outer margins; when the
			// table is tagged, the fill is marked as an artifact so it stays out of the logical
			// structure.
			if (this.Background != null)
			{
				if (this.structureElement != null)
				{
					graphics.BeginArtifactMarkedContent();
				}

				graphics.DrawRectangle(this.Background, renderInfo[1].Left, renderInfo[1].Top, renderInfo[1].Width, renderInfo[1].Height);

				if (this.structureElement != null)
				{
					graphics.EndMarkedContent();
				}
			}

			double headerHeight = 0;

			if (this.headerTable != null)
			{
				if (this.headerTable.Rows.Count > 0)
				{
					// The header is drawn first with the same renderInfo, and its height without
					// margins moves the body rows down.
					this.headerTable.DrawContent(graphics, marker, originY, width, height, renderInfo);
					headerHeight = this.headerTable.GetContentHeight(width, true);
					headerHeight = headerHeight - this.headerTable.OuterMargins.Top - this.headerTable.OuterMargins.Bottom -
						this.headerTable.InnerMargins.Top - this.headerTable.InnerMargins.Bottom;
				}
			}

			PdfFlowTableCell cell = null;
			double cellTop = renderInfo[0].Top + headerHeight;
			double rowHeight = 0d;

			// Only the rows placed by the last layout pass are drawn.
			for (int rowIndex = this.firstLayoutRow; rowIndex <= this.lastLayoutRow; rowIndex++)
			{
				double cellLeft = renderInfo[0].Left;
				rowHeight = this.rowsHeights[rowIndex];
				for (int j = 0; j < this.tableColumns.Length; j++)
				{
					// Null at positions covered by a merged area other than its start, and at
					// positions past the row's cells; nothing is drawn there, but cellLeft still
					// advances.
					cell = this.GetCellInMergedArea(rowIndex, j);
					if (cell != null)
					{
						double cellWidth = this.columnsWidths[j];
						double cellHeight = rowHeight;
						// The start cell of a merged area is drawn with the whole area's width and
						// height.
						if (this.mergedCells.ContainsKey(cell))
						{
							MergedCellInfo mergedCell = this.mergedCells[cell];
							cellWidth = mergedCell.Width;
							cellHeight = mergedCell.Height;
						}
			
						// This table's handlers run first; for a header table, the owner's
						// handlers then run with the header table as sender.
						if (this.beforeCellDraw != null)
						{
							PdfFlowTableCellDrawEventArgs args = new PdfFlowTableCellDrawEventArgs(page, cell);
							args.CellBounds = new PdfVisualRectangle(cellLeft, cellTop, cellWidth, cellHeight);
							this.beforeCellDraw(this, args);
						}
						// if cell from header, raise event for the owner table as well
						if (this.ownerTable != null)
						{
							if (this.ownerTable.beforeCellDraw != null)
							{
								PdfFlowTableCellDrawEventArgs args = new PdfFlowTableCellDrawEventArgs(page, cell);
								args.CellBounds = new PdfVisualRectangle(cellLeft, cellTop, cellWidth, cellHeight);
								this.ownerTable.beforeCellDraw(this, args);
							}
						}

						cell.DrawCell(graphics, j, cellLeft, cellTop, cellWidth, cellHeight);
	
						if (this.afterCellDraw != null)
						{
							PdfFlowTableCellDrawEventArgs args = new PdfFlowTableCellDrawEventArgs(page, cell);
							args.CellBounds = new PdfVisualRectangle(cellLeft, cellTop, cellWidth, cellHeight);
							this.afterCellDraw(this, args);
						}

						// if cell from header, raise event for the owner table as well
						if (this.ownerTable != null)
						{
							if (this.ownerTable.afterCellDraw != null)
							{
								PdfFlowTableCellDrawEventArgs args = new PdfFlowTableCellDrawEventArgs(page, cell);
								args.CellBounds = new PdfVisualRectangle(cellLeft, cellTop, cellWidth, cellHeight);
								this.ownerTable.afterCellDraw(this, args);
							}
						}
					}

					cellLeft += this.columnsWidths[j];
				}

				cellTop += rowHeight;
			}

			this.OnAfterContentDraw((graphics as PdfPageGraphics).Container as PdfPage, renderInfo);
		} // DrawContent

		/// <summary>
		/// One merged area: its cell, its top-left row in layoutRows and column in the column
		/// array, its spans after clipping to the table, and the width and height set by
		/// DetermineRowsHeights.
		/// </summary>
		private class MergedCellInfo
		{
			internal PdfFlowTableCell Cell;
			internal int RowIndex;
			internal int ColIndex;
			internal int RowSpan;
			internal int ColSpan;
			internal double Width;
			internal double Height;
		}

		/// <summary>
		/// The header table.
		/// </summary>
		private PdfFlowTableContent headerTable;

		/// <summary>
		/// The rows.
		/// </summary>
		private PdfFlowTableRowCollection rows;

		/// <summary>
		/// The min row height.
		/// </summary>
		private double minRowHeight;

		/// <summary>
		/// Each row's cells fill, left to right, the positions of that row's map that are not
		/// covered (value 1). For example, if row 0 starts with a cell of ColSpan 2 and RowSpan 2
		/// in a 3-column table, the map rows become [2,1,0] and [1,1,0], so row 1's first cell
		/// lands in column 2.
		/// </summary>
		private void BuildCellsMap()
		{
			this.mergedCells.Clear();
			this.cellsMap = new List<byte[]>();
			for (int i = 0; i < this.rows.Count; i++)
			{
				this.cellsMap.Add(new byte[this.tableColumns.Length]);
			}
			bool overlaps = false;
			for (int i = 0; i < this.rows.Count; i++)
			{
				PdfFlowTableRow row = this.rows[i];
				for (int j = 0; j < row.Cells.Count; j++)
				{
					PdfFlowTableCell cell = row.Cells[j];
					// Cells without a span leave the map at 0; only spanning cells are placed.
					if (cell.ColSpan > 1U || cell.RowSpan > 1U)
					{
						int startColumn = -1;
						int cellCounter = -1;
						for (int k = 0; k < this.tableColumns.Length; k++)
						{
							if (this.cellsMap[i][k] != 1)
							{
								cellCounter++;
								if (cellCounter == j)
								{
									startColumn = k;
									break;
								}
							}
						}
						// startColumn stays -1 when the row has more cells than free positions,
						// and such a cell is skipped.
						if (startColumn >= 0)
						{
							// Spans are clipped to the table bounds, and an area that overlaps an
							// earlier one is not merged.
							int endRow = Math.Min(this.rows.Count, i + (int)cell.RowSpan);
							int endColumn = Math.Min(this.tableColumns.Length, startColumn + (int)cell.ColSpan);
							// A span clipped down to a single position is not treated as merged.
							if (endRow - i > 1 || endColumn - startColumn > 1)
							{
								overlaps = false;
								for (int l = i; l < endRow && !overlaps; l++)
								{
									for (int m = startColumn; m < endColumn && !overlaps; m++)
									{
										// Any non-zero position, whether covered or a start,
										// counts as an overlap.
										overlaps = (this.cellsMap[l][m] != 0);
									}
								}
								if (!overlaps)
								{
									for (int l = i; l < endRow; l++)
									{
										for (int m = startColumn; m < endColumn; m++)
										{
											this.cellsMap[l][m] = 1;
										}
									}
									this.cellsMap[i][startColumn] = 2;
									MergedCellInfo mergedCell = new MergedCellInfo();
									mergedCell.Cell = cell;
									mergedCell.RowIndex = i;
									mergedCell.ColIndex = startColumn;
									mergedCell.RowSpan = endRow - i;
									mergedCell.ColSpan = endColumn - startColumn;
									// Keyed by the cell object, so if the same object is merged
									// twice, the later area replaces the earlier entry.
									this.mergedCells[cell] = mergedCell;
								}
							}
						}
					}
				}
			}
		} // BuildCellsMap

		/// <summary>
		/// Fixed columns take their Width, relative columns take that percentage of width, and
		/// columns whose Width is 0 share what is left equally. Example: width 400 with one fixed
		/// column of 100, one relative column of 25 and one relative column of 0 gives widths of
		/// 100, 100 and 200, and returns 400.
		/// </summary>
		private double CalculateColumnsWidths(double width)
		{
			double fixedWidth = 0;
			double autoColumnCount = 0;
			
			for (int i = 0; i < this.tableColumns.Length; i++)
			{
				if (!this.tableColumns[i].WidthIsRelativeToTable)
				{
					this.columnsWidths[i] = this.tableColumns[i].Width;
					fixedWidth += this.columnsWidths[i];
				}

				if (this.tableColumns[i].Width == 0)
				{
					autoColumnCount += 1;
				}
			}

			// The fixed widths alone already exceed the space.
			if (fixedWidth > width)
			{
				throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because the column widths are larger than table width.");
			}

			double totalWidth = fixedWidth;
			for (int i = 0; i < this.tableColumns.Length; i++)
			{
				if (this.tableColumns[i].WidthIsRelativeToTable)
				{
					this.columnsWidths[i] = width * this.tableColumns[i].Width / 100d;
					totalWidth += this.columnsWidths[i];
				}
			}

			// A tolerance of 0.1 absorbs rounding, such as percentages that add up to slightly
			// more than 100.
			if (totalWidth - width > 0.1)
			{
				throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because the column widths are larger than table width.");
			}

			if (autoColumnCount > 0)
			{
				double autoWidth = (width - totalWidth) / autoColumnCount;
			
				for (int i = 0; i < this.tableColumns.Length; i++)
				{
					if (this.tableColumns[i].Width == 0)
					{
						this.columnsWidths[i] = autoWidth;
					}
				}

				// With auto columns the table fills the width; without them, the returned width is
				// the sum of the columns and can be narrower.
				totalWidth = width;
			}
			
			return totalWidth;
		} // CalculateColumnsWidths

		/// <summary>
		/// Determines the rows heights and the heights of the merged areas.
		/// </summary>
		/// <param name="height">Height.</param>
		private void DetermineRowsHeights(double height)
		{
			MergedCellInfo mergedCell = null;

			// Rows before firstLayoutRow keep the heights from earlier passes; the rest restart
			// from MinHeight.
			for (int i = this.firstLayoutRow; i < this.layoutRows.Count; i++)
			{
				this.rowsHeights[i] = this.layoutRows[i].MinHeight;
			}
			for (int i = this.firstLayoutRow; i < this.layoutRows.Count; i++)
			{
				double rowHeight = this.rowsHeights[i];
				double cellHeight = 0d;
				for (int j = 0; j < this.tableColumns.Length; j++)
				{
					// Null at positions covered by a merged area, so a spanning cell is measured
					// once, from its start position.
					PdfFlowTableCell cell = this.GetCellInMergedArea(i, j);
					if (cell != null)
					{
						double cellWidth = 0d;
						// The cell's width spans ColSpan columns, clipped at the last column.
						int spanEnd = Math.Min(j + (int)cell.ColSpan, this.tableColumns.Length);
						for (int k = j; k < spanEnd; k++)
						{
							cellWidth += this.columnsWidths[k];
						}
						cellHeight = cell.GetCellHeight(cellWidth);
						
						// For a merged area, the width is stored and its height becomes the larger
						// of the spanned rows' current heights and the cell's content height; the
						// row span is clipped to layoutRows.
						if (this.mergedCells.ContainsKey(cell))
						{
							mergedCell = this.mergedCells[cell];
							mergedCell.Width = cellWidth;
							mergedCell.Height = 0d;
							spanEnd = Math.Min(i + (int)cell.RowSpan, this.layoutRows.Count);
							for (int k = i; k < spanEnd; k++)
							{
								mergedCell.Height += this.rowsHeights[k];
							}

							if (mergedCell.Height < cellHeight)
							{
								mergedCell.Height = cellHeight;			
							}

							// if row span is > 1 the cell height is handled by the merged area
							if (mergedCell.RowSpan > 1)
							{
								cellHeight = 0d;
							}
						}
					}

					if (cellHeight > rowHeight)
					{
						rowHeight = cellHeight;
					}
				}
				if (rowHeight > this.rowsHeights[i])
				{
					this.rowsHeights[i] = rowHeight;
				}
			}

			// Second step: once all rows have their heights, any area whose content is taller than
			// its rows grows its last row by the difference. For example, an area over rows of 20
			// and 30 whose content needs 70 makes the second row 50.
			double areaHeight = 0d;

			foreach (MergedCellInfo mergedArea in this.mergedCells.Values)
			{
				areaHeight = 0d;

				for (int i = mergedArea.RowIndex; i < mergedArea.RowIndex + mergedArea.RowSpan; i++)
				{
					areaHeight += this.rowsHeights[i];
				}

				if (mergedArea.Height < areaHeight)
				{
					mergedArea.Height = areaHeight;
				} // cell height is larger than area height
				else
				{
					this.rowsHeights[mergedArea.RowIndex + mergedArea.RowSpan - 1] += mergedArea.Height - areaHeight;
				}
			}
		} // DetermineRowsHeights

		/// <summary>
		/// Inserts the height.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="height">Height.</param>
		private void InsertHeight(int index, double height)
		{
			// Example: heights [10, 20, 30] with index 1 and height 0 become [10, 0, 20, 30].
			double[] heights = new double[this.rowsHeights.Length + 1];
			Array.Copy(this.rowsHeights, 0, heights, 0, index);
			Array.Copy(this.rowsHeights, index, heights, index + 1, this.rowsHeights.Length - index);
			heights[index] = height;

			this.rowsHeights = heights;
		} // InsertHeight

		/// <summary>
		/// Duplicates the map row.
		/// </summary>
		/// <param name="index">Index.</param>
		private void InsertMapCopy(int index)
		{
			// The copy is inserted right after index, so the new row has the same coverage as the
			// row it continues.
			byte[] mapRow = new byte[this.tableColumns.Length];
			Array.Copy(this.cellsMap[index], mapRow, mapRow.Length);
			this.cellsMap.Insert(index + 1, mapRow);
		} // InsertMapCopy

		/// <summary>
		/// Extends the map copy.
		/// </summary>
		/// <param name="index">Index.</param>
		private void ExtendMapCopy(int index)
		{
			// In the copied row, the first covered position of each run that is not already led by
			// a start becomes a start (2), marking where a continued merged area begins. Example:
			// [2,1,0,1,1] becomes [2,1,0,2,1], and [1,1,0] becomes [2,1,0].
			byte[] mapRow = this.cellsMap[index + 1];
			bool canExtend = true;
			for (int i = 0; i < mapRow.Length; i++)
			{
				if (mapRow[i] == 2)
				{
					canExtend = false;
				}
				if (mapRow[i] == 1 && canExtend)
				{
					mapRow[i] = 2;
					canExtend = false;
				}
				if (mapRow[i] == 0)
				{
					canExtend = true;
				}
			}
		} // ExtendMapCopy

		/// <summary>
		/// Splits merged areas that cross the break row index into a part ending at index and a
		/// continuation below it, and returns whether a split was made. partialRowSplit tells
		/// whether LayoutContent has already split the row and inserted its second half at index +
		/// 1.
		/// </summary>
		private bool SplitMergedCells(int index, bool partialRowSplit, double maxAreaHeight)
		{
			// splitDone starts true when the row was already split, which keeps another
			// continuation row from being inserted below.
			bool splitDone = partialRowSplit;
			Dictionary<PdfFlowTableCell, MergedCellInfo> newMergedCells = new Dictionary<PdfFlowTableCell, MergedCellInfo>();
			List<MergedCellInfo> affectedCells = new List<MergedCellInfo>();

			foreach (KeyValuePair<PdfFlowTableCell, MergedCellInfo> item in this.mergedCells)
			{
				MergedCellInfo mergedCell = item.Value;
				if (mergedCell.RowIndex <= index && index < mergedCell.RowIndex + mergedCell.RowSpan)
				{
					// An area whose last row is index, and that started above it, ends on this
					// page and stays whole, unless the row itself was split.
					if (index == mergedCell.RowIndex + mergedCell.RowSpan - 1 && index != mergedCell.RowIndex && !partialRowSplit)
					{
						newMergedCells[item.Key] = item.Value;
					}
					else
					{
						affectedCells.Add(mergedCell);
					}
				}
				else
				{
					// Areas below a split row move down one row because of the inserted second
					// half.
					if (mergedCell.RowIndex > index && partialRowSplit)
					{
						mergedCell.RowIndex++;
					}
					newMergedCells[item.Key] = item.Value;
				}
			}
			// Sorting by column lets the i-th affected area match the i-th start (2) found in the
			// copied map row below.
			affectedCells.Sort(new MergedCellColumnComparer());

			for (int i = 0; i < affectedCells.Count; i++)
			{
				MergedCellInfo area = affectedCells[i];
				if (area.RowIndex <= index && index < area.RowIndex + area.RowSpan)
				{
					double areaHeight = 0d;
					// Height of the area's rows up to and including index, capped to maxAreaHeight
					// when no row was split.
					for (int j = area.RowIndex; j <= index; j++)
					{
						areaHeight += this.rowsHeights[j];
					}

					if (!partialRowSplit && areaHeight > maxAreaHeight)
					{
						areaHeight = maxAreaHeight;
					}

					// The cell's content is split at the area's width and this capped height.
					PdfFlowTableCell[] parts = area.Cell.SplitCell(area.Width, areaHeight);

					// When the cell cannot be split (no first part or the first part is marked by
					// IsPlaceholder), the area is kept unchanged if no row was split; otherwise a
					// copy of the cell fills the first part so the already split row keeps its
					// layout.
					if (parts[0] == null || parts[0].IsPlaceholder)
					{
						if (!partialRowSplit)
						{
							newMergedCells[area.Cell]= area;
							continue;
						}

						parts[0] = area.Cell.CloneEmpty();
					}

					MergedCellInfo firstPart = new MergedCellInfo();
					firstPart.Cell= parts[0];
					firstPart.ColIndex= area.ColIndex;
					firstPart.ColSpan= area.ColSpan;
					firstPart.RowIndex= area.RowIndex;
					// The first part covers the rows from the area's start through index, and its
					// spans are written back to the cell.
					firstPart.RowSpan= index - area.RowIndex + 1;
					firstPart.Width= area.Width;
					firstPart.Height= areaHeight;
					firstPart.Cell.ColSpan= (uint)firstPart.ColSpan;
					firstPart.Cell.RowSpan= (uint)firstPart.RowSpan;
					MergedCellInfo secondPart = new MergedCellInfo();
					secondPart.Cell= parts[1];
					secondPart.ColIndex= area.ColIndex;
					secondPart.ColSpan= area.ColSpan;
					secondPart.RowIndex= index + 1;
					// Example: an area over rows 3 to 6 broken at row 4 gives a first part of 2
					// rows and a continuation of 2 rows starting at row 5; if the row was split,
					// the continuation gets 3 rows so it also covers the inserted half. A
					// continuation of 0 rows also gets 1, for the row inserted below.
					secondPart.RowSpan= area.RowSpan - firstPart.RowSpan;
					if (partialRowSplit || secondPart.RowSpan == 0)
					{
						secondPart.RowSpan++;
					}
					secondPart.Width= area.Width;
					secondPart.Height= area.Height - areaHeight;
					secondPart.Cell.ColSpan= (uint)secondPart.ColSpan;
					secondPart.Cell.RowSpan= (uint)secondPart.RowSpan;
					newMergedCells[parts[0]]= firstPart;
					newMergedCells[parts[1]]= secondPart;
					// Only the first area split without a row split inserts the continuation row:
					// row index takes areaHeight, its map row is copied, a zero height is
					// inserted, and a new row after index receives the cells of row index other
					// than this area's cell.
					if (!partialRowSplit && !splitDone)
					{
						splitDone = true;
						this.rowsHeights[index] = areaHeight;
						this.InsertMapCopy(index);
						this.InsertHeight(index + 1, 0d);
						this.layoutRows.Insert(index + 1, new PdfFlowTableRow());
						for (int j = 0; j < this.layoutRows[index].Cells.Count; j++)
						{
							if (this.layoutRows[index].Cells[j] != area.Cell)
							{
								this.layoutRows[index + 1].Cells.Add(this.layoutRows[index].Cells[j]);
							}
						}
					}
					this.ExtendMapCopy(index);
					
					// Finds the i-th start position in the continuation row's map; cellIndex
					// counts cell positions (0 or 2) up to it, and the second part is inserted
					// there, with nulls as padding when the row has fewer cells.
					byte[] mapRow = this.cellsMap[index + 1];
					int cellIndex = -1;
					int mergedCounter = 0;
					for (int j = 0; j < mapRow.Length; j++)
					{
						if (mapRow[j] == 2)
						{
							cellIndex++;
							mergedCounter++;
							if (i == mergedCounter - 1)
							{
								while (cellIndex > this.layoutRows[index + 1].Cells.Count)
								{
									this.layoutRows[index + 1].Cells.Add(null);
								}
								this.layoutRows[index + 1].Cells.Insert(cellIndex, secondPart.Cell);
							}
						}
						if (mapRow[j] == 0)
						{
							cellIndex++;
						}
					}
					// The original cell is replaced by the first part: in its own row if the area
					// starts at index, otherwise in a clone of its starting row, which takes that
					// row's place in layoutRows.
					if (area.RowIndex == index)
					{
						int cellPosition = this.layoutRows[index].Cells.IndexOf(area.Cell);
						this.layoutRows[index].Cells[cellPosition] = firstPart.Cell;
					}
					else
					{
						PdfFlowTableRow rowCopy = this.layoutRows[area.RowIndex].Clone();
						int cellPosition = this.layoutRows[area.RowIndex].Cells.IndexOf(area.Cell);
						this.layoutRows[area.RowIndex] = rowCopy;
						rowCopy.Cells[cellPosition] = firstPart.Cell;
					}
				}
			}

			// When a continuation row was inserted here, areas starting below index move down one
			// row; changing them through a copy of the old dictionary also moves the same objects
			// held in newMergedCells.
			if (!partialRowSplit && splitDone)
			{
				foreach (KeyValuePair<PdfFlowTableCell, MergedCellInfo> item in new Dictionary<PdfFlowTableCell, MergedCellInfo>(this.mergedCells))
				{
					if (item.Value.RowIndex > index)
					{
						item.Value.RowIndex++;
					}
				}
			}
			this.mergedCells = newMergedCells;
			return splitDone;
		} // SplitMergedCells

		/// <summary>
		/// Gets the cell in a merged area.
		/// </summary>
		/// <returns>
		/// The cell in a merged area.
		/// </returns>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="colIndex">Col index.</param>
		private PdfFlowTableCell GetCellInMergedArea(int rowIndex, int colIndex)
		{
			// Inside a merged area only its top-left position yields the area's cell; every other
			// covered position yields null.
			PdfFlowTableCell result = null;

			foreach (KeyValuePair<PdfFlowTableCell, MergedCellInfo> item in this.mergedCells)
			{
				if (rowIndex >= item.Value.RowIndex && rowIndex < item.Value.RowIndex + item.Value.RowSpan && colIndex >= item.Value.ColIndex && colIndex < item.Value.ColIndex + item.Value.ColSpan)
				{
					if (rowIndex != item.Value.RowIndex || colIndex != item.Value.ColIndex)
					{
						result = null;
					}
					else
					{
						result = item.Key;
					}
					return result;
				}
			}
			if (rowIndex >= this.layoutRows.Count || colIndex >= this.tableColumns.Length)
			{
				return null;
			}

			// Otherwise the cell index is the number of uncovered positions up to colIndex, minus
			// one. Example: map row [2,1,0] with colIndex 2 counts positions 0 and 2, so the row's
			// second cell is returned.
			int cellIndex = -1;
			for (int i = 0; i <= colIndex; i++)
			{
				if (this.cellsMap[rowIndex][i] != 1)
				{
					cellIndex++;
				}
			}
			if (cellIndex >= 0)
			{
				// A row with fewer cells than positions gives null for the missing ones.
				if (cellIndex < this.layoutRows[rowIndex].Cells.Count)
				{
					result = this.layoutRows[rowIndex].Cells[cellIndex];
				}
			}
			return result;
		}	// GetCellInMergedArea

		/// <summary>
		/// Counts the cell positions (0 or 2) in the map row of the cell's row and stops once the
		/// count reaches the cell's index in that row, so it returns that same index, or -1 if the
		/// row has too few cell positions. The cell's row must be in layoutRows.
		/// </summary>
		internal int GetColumnIndex(PdfFlowTableCell cell)
		{
			int result = -1;
			int rowIndex = this.layoutRows.IndexOf(cell.Row);
			int cellIndex = cell.Row.Cells.IndexOf(cell);
			for (int i = 0; i < this.tableColumns.Length; i++)
			{
				if (this.cellsMap[rowIndex][i] == 2 || this.cellsMap[rowIndex][i] == 0)
				{
					result++;
				}
				if (result == cellIndex)
				{
					break;
				}
			}
			if (result != cellIndex)
			{
				result = -1;
			}
			return result;
		} // GetColumnIndex

		/// <summary>
		/// Splits each cell of the row at availableHeight into a first row and a second row. Cells
		/// that start a merged area are not split here: the whole cell goes into the first row and
		/// nothing into the second, leaving them to SplitMergedCells.
		/// </summary>
		internal PdfFlowTableRow[] SplitRow(PdfFlowTableRow row, double availableHeight)
		{
			PdfFlowTableRow firstRow = new PdfFlowTableRow();
			PdfFlowTableRow secondRow = new PdfFlowTableRow();
			firstRow.Background = (secondRow.Background = row.Background);
			// The row's index is taken from its owning table's layoutRows, while the cells are
			// located through this table's map.
			int rowIndex = row.Table.layoutRows.IndexOf(row);
			bool splitDone = false;
			PdfFlowTableCell[] parts = null;
		
			for (int i = 0; i < this.tableColumns.Length; i++)
			{
				PdfFlowTableCell cell = this.GetCellInMergedArea(rowIndex, i);
				if (cell != null)
				{
					MergedCellInfo mergedCell = null;
					double cellWidth = this.columnsWidths[i];
					if (this.mergedCells.ContainsKey(cell))
					{
						mergedCell = this.mergedCells[cell];
						cellWidth = mergedCell.Width;
					}
					
					int cellIndex = this.layoutRows[rowIndex].Cells.IndexOf(cell);

					if (row.Cells[cellIndex] != null && mergedCell == null)
					{
						parts = row.Cells[cellIndex].SplitCell(cellWidth, availableHeight);
						
					}
					else
					{
						parts = new PdfFlowTableCell[2];
					}

					if (parts[0] != null)
					{
						// The row counts as split if at least one cell gives a first part that is
						// not IsPlaceholder.
						splitDone = (splitDone || !parts[0].IsPlaceholder);
					}

					if (mergedCell != null)
					{
						parts[0] = mergedCell.Cell;
					}

					firstRow.Cells.Add(parts[0]);

					if (mergedCell == null)
					{
						secondRow.Cells.Add(parts[1]);
					}
				}
			}
			PdfFlowTableRow[] result = new PdfFlowTableRow[2];
			// On success the borders where the halves meet are cleared: the bottom border of
			// first-row cells and the top border of second-row cells.
			if (splitDone)
			{
				result[0] = firstRow;
				for (int i = 0; i < firstRow.Cells.Count; i++)
				{
					if (firstRow.Cells[i] != null)
					{
						if ((firstRow.Cells[i].Borders != null ? firstRow.Cells[i].Borders.Bottom : null) != null)
						{
							firstRow.Cells[i].Borders.Bottom = null;
							firstRow.Cells[i].Borders.BottomBorderSet = false;
						}
					}
				}
				result[1] = secondRow;
				for (int i = 0; i < secondRow.Cells.Count; i++)
				{
					if (secondRow.Cells[i] != null)
					{
						if ((secondRow.Cells[i].Borders != null ? secondRow.Cells[i].Borders.Top : null) != null)
						{
							secondRow.Cells[i].Borders.Top = null;
							secondRow.Cells[i].Borders.TopBorderSet = false;
						}
					}	
				}
			}
			else
			{
				// No cell gave a real first part, so [0] is null, which LayoutContent checks, and
				// [1] is the unchanged row, whose cells get their Row pointed back at it.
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
		} // SplitRow

		/// <summary>
		/// Draws the structure.
		/// </summary>
		/// <param name="parent">Parent.</param>
		internal override void BuildStructureElement(PdfStructureElement parent)
		{
			// The Table element is created only when missing, so an element assigned earlier, as
			// SplitContent does for its parts, is reused.
			if (this.structureElement == null)
			{
				this.structureElement = new PdfStructureElement("Table");
			}

			parent.AppendChild(this.structureElement);
		
			// Header cells are tagged TH and body cells TD, each under its row's structure
			// element.
			for (int i = 0; i < this.headerTable.Rows.Count; i++)
			{
				this.headerTable.Rows[i].AttachStructureElement(this.structureElement);

				for (int j = 0; j < this.headerTable.Rows[i].Cells.Count; j++)
				{
					if (this.headerTable.Rows[i].Cells[j] != null)
					{
						this.headerTable.Rows[i].Cells[j].AssociateLogicalStructureElement(this.headerTable.Rows[i].StructureElement, new PdfStructureElement("TH"));
					}
				}
			}

			for (int i = 0; i < this.rows.Count; i++)
			{
				this.rows[i].AttachStructureElement(this.structureElement);

				for (int j = 0; j < this.rows[i].Cells.Count; j++)
				{
					if (this.rows[i].Cells[j] != null)
					{
						this.rows[i].Cells[j].AssociateLogicalStructureElement(this.rows[i].StructureElement, new PdfStructureElement("TD"));
					}
				}
			}
		} // BuildStructureElement

		/// <summary>
		/// Orders merged areas by starting column, ascending; areas in the same column compare
		/// equal.
		/// </summary>
		private class MergedCellColumnComparer : IComparer<MergedCellInfo>
		{
			public int Compare(MergedCellInfo x, MergedCellInfo y)
			{
				if (x.ColIndex < y.ColIndex)
				{
					return -1;
				}
				if (x.ColIndex > y.ColIndex)
				{
					return 1;
				}
				return 0;
			}
		}
	} // PdfFlowTableContent
} // namespace MivaFen.FlowDocument
