using System;
using MivaFen.View.Win;

namespace MivaFen.View
{
	/// <summary>
	/// Defines a display layout which defines how pdf pages are organized when display them on a viewer.
	/// </summary>
	public class PdfPageDisplayLayout
	{
		private int rows;
		private int columns;

		/// <summary>
		/// Initializes new instance of PdfPageDisplayLayout class. 
		/// Text in tables, as well as text in sheets is read in left-to-right then top-to-bottom order. 
		/// Columns is initialized with 1 and Rows with 0.
		/// </summary>
		public PdfPageDisplayLayout()
		{
			columns = 1;
			rows = 0;
		}

		/// <summary>
		/// Initializes new instance of PdfPageDisplayLayout class with number of rows and columns.
		/// Text in tables, as well as text in sheets is read in left-to-right then top-to-bottom order.
		/// </summary>
		/// <param name="rows">The rows to set.</param>
		/// <param name="columns">The columns to set.</param>
		public PdfPageDisplayLayout(int rows, int columns)
		{
			if (rows <= 0)
			{
				rows = 0;
			}
			if (columns <= 0)
			{
				columns = 0;
			}
			if (rows == 0 && columns == 0)
			{
				rows = 0;
				columns = 1;
			}
			this.columns = columns;
			this.rows = rows;
		}

		/// <summary>
		/// Gets or sets the number of pages there are in between consecutive rows of pages when adjacent rows are displayed simultaneously.
		/// </summary>
		public int Rows
		{
			get
			{
				return rows;
			}
			// A value of 0 means this dimension is unbounded; if both would be 0, columns is reset
			// to 1.
			set
			{
				if (rows < 0)
				{
					throw new ArgumentOutOfRangeException(Strings.PdfPageDisplayLayout_InvRows);
				}
				rows = value;
				if (rows == 0 && columns == 0)
				{
					columns = 1;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of pages there are in between consecutive columns of pages when adjacent columns are displayed simultaneously.
		/// </summary>
		public int Columns
		{
			get
			{
				return columns;
			}
			// Setting 0 when rows is also 0 leaves columns at 1.
			set
			{
				if (rows < 0)
				{
					throw new ArgumentOutOfRangeException(Strings.PdfPageDisplayLayout_InvColumns);
				}
				columns = value;
				if (rows == 0 && columns == 0)
				{
					columns = 1;
				}
			}
		}

		/// <summary>
		/// With both rows and columns positive, returns a window of rows*columns pages starting at
		/// firstPageNumber, shifted back so it ends on the last page. Example: 2x2 layout, first 8,
		/// 10 pages gives 6..9. Otherwise all pages 0..pageCount-1 are visible.
		/// </summary>
		internal PageRange GetVisiblePages(int firstPageNumber, int pageCount)
		{
			PageRange visiblePages = new PageRange(0, pageCount - 1);
			if (this.rows > 0)
			{
				if (this.columns > 0)
				{
					int visibleFirstPageNumberCandidate = firstPageNumber;
					int visibleLastPageNumberCandidate = visibleFirstPageNumberCandidate + this.rows * this.columns - 1;
					if (visibleLastPageNumberCandidate >= pageCount)
					{
						visibleLastPageNumberCandidate = pageCount - 1;
						// Shifting back keeps a full grid near the end of the document instead of
						// a partly empty one.
						visibleFirstPageNumberCandidate = visibleLastPageNumberCandidate - this.rows * this.columns + 1;
						// Clamp when the document has fewer pages than the grid holds.
						if (visibleFirstPageNumberCandidate < 0)
						{
							visibleFirstPageNumberCandidate = 0;
						}
					}
					visiblePages.FirstPage = visibleFirstPageNumberCandidate;
					visiblePages.LastPage = visibleLastPageNumberCandidate;
				}
			}
			return visiblePages;
		}

		/// <summary>
		/// Builds a rows-by-columns array of page indexes filled left-to-right then top-to-bottom;
		/// unused trailing cells hold -1.
		/// </summary>
		internal int[,] GetPageGrid(PageRange visiblePages)
		{
			int visiblePageCount = visiblePages.LastPage - visiblePages.FirstPage + 1;
			int rows = 0, columns = 0;
			int[,] result = null;
			// Columns fixed: row count is a ceiling division. Example: 7 pages, 3 columns gives 3
			// rows.
			if (this.rows == 0)
			{
				if (visiblePageCount <= this.columns)
				{
					rows = 1;
					columns = visiblePageCount;
				}
				else
				{
					columns = this.columns;
					rows = (visiblePageCount + this.columns - 1) / this.columns;
				}
			}
			else if (this.columns == 0)
			{
				if (visiblePageCount <= this.rows)
				{
					rows = visiblePageCount;
					columns = 1;
				}
				else
				{
					rows = this.rows;
					columns = (visiblePageCount + this.rows - 1) / this.rows;
				}
			}
			else
			{
				if (visiblePageCount <= this.columns)
				{
					rows = 1;
					columns = visiblePageCount;
				}
				else
				{
					columns = this.columns;
					rows = (visiblePageCount + this.columns - 1) / this.columns;
				}
			}
			result = new int[rows, columns];
			for (int index = 0; index < visiblePageCount; index++)
			{
				// The row-major index uses the computed columns, not this.columns.
				result[index / columns, index % columns] = visiblePages.FirstPage + index;
			}
			// Padding cells past the last visible page are marked -1.
			for (int index = visiblePageCount; index < rows * columns; index++)
			{
				result[index / columns, index % columns] = -1;
			}
			return result;
		}
	}
}
