/*
 * Describes a page grid of rows and columns, where zero means unbounded on that axis, and 0×0
 * becomes one column. NavigateMenuItem chooses the visible page range, and OrderMenuItem lays a
 * range out row-major, padding empty cells with -1.
 */
using System;

using MivaFen.View.Xamarin.Android;

namespace MivaFen.View
{
	public class PdfPageDisplayLayout
	{
		#region Private members

		private int rowCount;
		private int columnCount;

		#endregion

		#region Constructor

		public PdfPageDisplayLayout()
		{
			columnCount = 1;
			rowCount = 0;
		}

		/// <summary>
		/// Negative arguments are clamped to zero here, whereas the property setters throw on them.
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

			columnCount = columns;
			rowCount = rows;
		}

		#endregion

		#region Public members

		public int Rows
		{
			get
			{
				return rowCount;
			}

			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(NetworkOptions.OpenNode(130));
				}

				rowCount = value;

				// Rows and Columns both being zero is never kept: Columns is forced to 1.
				if (rowCount == 0 && columnCount == 0)
				{
					columnCount = 1;
				}
			}
		}

		public int Columns
		{
			get
			{
				return columnCount;
			}

			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(NetworkOptions.OpenNode(191));
				}

				columnCount = value;

				if (rowCount == 0 && columnCount == 0)
				{
					columnCount = 1;
				}
			}
		}

		#endregion

		#region Internal and private members

		/// <summary>
		/// With both counts set, the range is rows×columns pages starting at firstPage, shifted
		/// back so it ends on the last page. With a 2×3 grid, 10 pages and firstPage 7, end 12
		/// becomes 9 and start becomes 4. Otherwise the whole document is returned.
		/// </summary>
		internal VectorEventArgs NavigateMenuItem(int firstPage, int pageCount)
		{
			VectorEventArgs navigateData = new VectorEventArgs(0, pageCount - 1);

			if (rowCount > 0 && columnCount > 0)
			{
				int start = firstPage;
				int end = start + rowCount * columnCount - 1;

				if (end >= pageCount)
				{
					end = pageCount - 1;
					start = end - rowCount * columnCount + 1;

					if (start < 0)
					{
						start = 0;
					}
				}

				navigateData.versionCache = start;
				navigateData.rootContainer = end;
			}

			return navigateData;
		}

		internal int[,] OrderMenuItem(VectorEventArgs range)
		{
			int count = range.rootContainer - range.versionCache + 1;
			int rows = 0;
			int columns = 0;
			int[,] order = null;

			// With rows unbounded, each row takes columnCount pages. 7 pages in 3 columns give 3
			// rows, and the last two cells hold -1.
			if (rowCount == 0)
			{
				if (count <= columnCount)
				{
					rows = 1;
					columns = count;
				}
				else
				{
					columns = columnCount;
					rows = (count + columnCount - 1) / columnCount;
				}
			}
			else if (columnCount == 0)
			{
				// With columns unbounded, pages fill rowCount rows and the column count grows to
				// fit.
				if (count <= rowCount)
				{
					rows = count;
					columns = 1;
				}
				else
				{
					rows = rowCount;
					columns = (count + rowCount - 1) / rowCount;
				}
			}
			else
			{
				if (count <= columnCount)
				{
					rows = 1;
					columns = count;
				}
				else
				{
					columns = columnCount;
					rows = (count + columnCount - 1) / columnCount;
				}
			}

			order = new int[rows, columns];
			for (int i = 0; i < count; i++)
			{
				order[i / columns, i % columns] = range.versionCache + i;
			}

			for (int i = count; i < rows * columns; i++)
			{
				order[i / columns, i % columns] = -1;
			}

			return order;
		}

		#endregion
	}
}
