/*
 * Arranges pages in a grid of rows and columns, where zero means that dimension is unbounded, and
 * turns that arrangement into the pages to show and a grid of page indexes. GetRangeForDisplay
 * picks the window of pages. GetLayout fills a grid from that window and puts -1 in empty cells.
 * At least one dimension is kept non-zero.
 */
using System;

namespace MivaFen.View
{
	public class PdfPageDisplayLayout
	{
		private int rows;
		private int columns;

		public PdfPageDisplayLayout()
		{
			this.columns = 1;
			this.rows = 0;
		}

		/// <summary>
		/// Negative counts become zero. If both end up zero, the layout falls back to one column
		/// with unbounded rows.
		/// </summary>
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

		public int Rows
		{
			get
			{
				return this.rows;
			}
			set
			{
				if (this.rows < 0)
				{
					throw new ArgumentOutOfRangeException("rows cannot be less than zero.");
				}

				this.rows = value;
				
				if (this.rows == 0 && this.columns == 0)
				{
					this.columns = 1;
				}
			}
		}

		public int Columns
		{
			get
			{
				return this.columns;
			}
			set
			{
				if (this.rows < 0)
				{
					throw new ArgumentOutOfRangeException("columns cannot be less than zero.");
				}

				this.columns = value;

				if (this.rows == 0 && this.columns == 0)
				{
					this.columns = 1;
				}
			}
		}

		internal PageDisplayRange GetRangeForDisplay(int pageNumber, int pageCount)
		{
			// With either dimension zero, the range is the whole document. Otherwise it holds
			// rows*columns pages starting at pageNumber, shifted back so it ends on the last page:
			// rows 2, columns 2, pageCount 10 and pageNumber 8 give pages 6 to 9.
			PageDisplayRange pageRange = new PageDisplayRange(0, pageCount - 1);

			if (this.rows > 0 && this.columns > 0)
			{	
				int pageStart = pageNumber;
				int pageEnd = pageStart + (this.rows * this.columns) - 1;

				if (pageEnd >= pageCount)
				{
					pageEnd = pageCount - 1;
					pageStart = pageEnd - (this.rows * this.columns) + 1;
					if (pageStart < 0)
					{
						pageStart = 0;
					}
				}
				
				pageRange.Start = pageStart;
				pageRange.End = pageEnd;	
			}

			return pageRange;
		}

		internal int[,] GetLayout(PageDisplayRange pageRange)
		{
			int pageCount = pageRange.End - pageRange.Start + 1;
			int pageRows = 0;
			int pageColumns = 0;
			int[,] layout = null;

			// When both dimensions are set, only the column count shapes the grid, as in the
			// rows-zero case. Range 6 to 9 with three columns gives two rows holding 6, 7, 8, 9,
			// -1, -1.
			if (this.rows == 0)
			{
				if (pageCount <= this.columns)
				{						
					pageRows = 1;
					pageColumns = pageCount;
				}
				else
				{
					pageColumns = this.columns;
					pageRows = (pageCount + columns - 1) / columns;
				}
			}
			else if (this.columns == 0)
			{					
				if (pageCount <= this.rows)
				{
					pageRows = pageCount;
					pageColumns = 1;
				}
				else
				{
					pageRows = this.rows;
					pageColumns = (pageCount + rows - 1) / rows;
				}
			}
			else
			{					
				if (pageCount <= this.columns)
				{				
					pageRows = 1; 
					pageColumns = pageCount;	
				}
				else
				{				
					pageColumns = this.columns;
					pageRows = (pageCount + columns - 1) / columns;
				}			
			}

			layout = new int[ pageRows, pageColumns ];

			for (int i = 0; i < pageCount; i++)
			{
				layout[i / pageColumns, i % pageColumns] = pageRange.Start + i;
			}

			for (int i = pageCount; i < (pageRows * pageColumns); i++)
			{
				layout[i / pageColumns, i % pageColumns] = -1;
			}

			return layout;
		}
	}
}
