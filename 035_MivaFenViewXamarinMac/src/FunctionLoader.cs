/*
 * Describes a rectangle of grid cells on one visual page, from an origin column and row spanning
 * given counts, and converts grid positions to page coordinates. CalculateBlockSize records what
 * share of the rectangle lies inside a visible window.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class FunctionLoader
	{
		internal int originColumn;
		internal int originRow;
		internal int columnsCount;
		internal int rowsCount;
		internal int columnsPaddingPixels;
		internal int rowsPaddingPixels;
		internal double blockSize;
		internal int dataOrder;
		internal PdfVisualPage visualPage;
		internal object state;
		internal FunctionLoader(PdfVisualPage page, int columnIndex, int rowIndex, int columnsCount, int rowsCount)
		{
			visualPage = page;
			this.originColumn = columnIndex;
			this.originRow = rowIndex;
			this.columnsCount = columnsCount;
			this.rowsCount = rowsCount;
			columnsPaddingPixels = 0;
			rowsPaddingPixels = 0;
		}

		/// <summary>
		/// Scales the offset from the origin by the page size: origin column 2, 4 columns and page
		/// width 600 put column 4 at X 300.
		/// </summary>
		internal PdfPoint GetPointLocation(double column, double row)
		{		
			PdfPoint point = new PdfPoint()
			{
				X = (((column - originColumn) / (double)columnsCount) * visualPage.Page.Width),
				Y = ((row - originRow) / (double)rowsCount) * visualPage.Page.Height
			};
		
			return point;
		}

		/// <summary>
		/// Clips each axis to the window and stores visible cells over total cells. Origin 0, 10
		/// columns, offset 3 and 5 visible give 7, capped to 5. With all rows visible, the result
		/// is 0.5.
		/// </summary>
		internal void CalculateBlockSize(double columnOffset, double rowOffset, double visibleColumnsCount, double visibleRowsCount)
		{
			double columnsCount2 = 0;
			double rowsCount2 = 0;
			if (originColumn < columnOffset)
			{
				columnsCount2 = (originColumn + columnsCount) - columnOffset;
				if (columnsCount2 > visibleColumnsCount)
				{
					columnsCount2 = visibleColumnsCount;
				}
			}
			else
			{
				columnsCount2 = columnsCount;
				if ((originColumn - columnOffset) + columnsCount2 > visibleColumnsCount)
				{
					columnsCount2 = visibleColumnsCount - (originColumn - columnOffset);
				}
			}
			if (originRow < rowOffset)
			{
				rowsCount2 = (originRow + rowsCount) - rowOffset;
				if (rowsCount2 > visibleRowsCount)
				{
					rowsCount2 = visibleRowsCount;
				}
			}
			else
			{
				rowsCount2 = rowsCount;
				if ((originRow - rowOffset) + rowsCount2 > visibleRowsCount)
				{
					rowsCount2 = visibleRowsCount - (originRow - rowOffset);
				}
			}

			blockSize = (columnsCount2 * rowsCount2) / (columnsCount * rowsCount);
		}
	}
}
