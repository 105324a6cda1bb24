/*
 * Describes one 512-pixel tile of a page: the page, row and column it belongs to, its pixel
 * rectangle, and the page geometry needed to render it. The key packs page index, row and column
 * into one int, and both the tile cache and the job table use that key. ComputeTileRectangle maps
 * the row and column into a page-space rectangle for the given rotation. It reads pageRectangle
 * and pageBounds, so both must be set before it is called.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	internal class DiskManager
	{
		internal const int TileSize = 512;

		internal const int PageIndexShift = 16;

		private MenuFactory layout;

		private int key;

		private int pageIndex;

		private int row;

		private int column;

		internal bool isMarked;

		internal int left;

		internal int top;

		internal int right;

		internal int bottom;

		/// <summary>
		/// Holds the page's pixel x, y, width and height. Indexes 2 and 3 divide the tile offsets
		/// in ComputeTileRectangle.
		/// </summary>
		internal int[] pageBounds;

		internal PdfStandardRectangle pageRectangle;

		internal int rotation;

		internal PdfStandardRectangle tileRectangle;

		internal MenuFactory Layout
		{
			get
			{
				return layout;
			}
			set
			{
				layout = value;
			}
		}

		internal int Key => key;

		internal int PageIndex => pageIndex;

		internal int Row => row;

		internal int Column => column;

		internal DiskManager(MenuFactory layout, byte row, byte column)
		{
			this.layout = layout;
			pageIndex = layout.visualPage.FreeToolbar;
			this.row = row;
			this.column = column;
			// Row and column come from bytes, so each fits in 8 bits. For example, page 3, row 2,
			// column 5 gives 196608 + 512 + 5 = 197125.
			key = (pageIndex << PageIndexShift) + (row << 8) + column;
		}

		internal void ComputeTileRectangle(int rotation)
		{
			double lLX = pageRectangle.LLX;
			double lLY = pageRectangle.LLY;
			double uRX = pageRectangle.URX;
			double uRY = pageRectangle.URY;
			// A rotation that matches no case leaves tileRectangle equal to the whole page
			// rectangle.
			switch (rotation)
			{
			// With no rotation, columns advance right from LLX and rows advance down from URY. For
			// example, with a pixel width of 1024 and a page 612 wide, column 1 starts at LLX +
			// 306. The far edges are clamped, so a partial last tile stays inside the page.
			case 0:
			case 360:
				lLX = pageRectangle.LLX + (double)(column * 512) / (double)pageBounds[2] * pageRectangle.Width;
				uRX = lLX + 512.0 / (double)pageBounds[2] * pageRectangle.Width;
				if (uRX > pageRectangle.URX)
				{
					uRX = pageRectangle.URX;
				}
				uRY = pageRectangle.URY - (double)(row * 512) / (double)pageBounds[3] * pageRectangle.Height;
				lLY = uRY - 512.0 / (double)pageBounds[3] * pageRectangle.Height;
				if (lLY < pageRectangle.LLY)
				{
					lLY = pageRectangle.LLY;
				}
				break;
			// At 90 degrees, rows run along x and columns run along y, both measured from the
			// lower-left corner.
			case 90:
			case -270:
				lLX = pageRectangle.LLX + (double)(row * 512) / (double)pageBounds[3] * pageRectangle.Width;
				uRX = lLX + 512.0 / (double)pageBounds[3] * pageRectangle.Width;
				if (uRX > pageRectangle.URX)
				{
					uRX = pageRectangle.URX;
				}
				lLY = pageRectangle.LLY + (double)(column * 512) / (double)pageBounds[2] * pageRectangle.Height;
				uRY = lLY + 512.0 / (double)pageBounds[2] * pageRectangle.Height;
				if (uRY > pageRectangle.URY)
				{
					uRY = pageRectangle.URY;
				}
				break;
			// At a half turn, columns count left from URX and rows count up from LLY.
			case 180:
			case -180:
				uRX = pageRectangle.URX - (double)(column * 512) / (double)pageBounds[2] * pageRectangle.Width;
				lLX = uRX - 512.0 / (double)pageBounds[2] * pageRectangle.Width;
				if (lLX < pageRectangle.LLX)
				{
					lLX = pageRectangle.LLX;
				}
				lLY = pageRectangle.LLY + (double)(row * 512) / (double)pageBounds[3] * pageRectangle.Height;
				uRY = lLY + 512.0 / (double)pageBounds[3] * pageRectangle.Height;
				if (uRY > pageRectangle.URY)
				{
					uRY = pageRectangle.URY;
				}
				break;
			// At 270 degrees, columns count down from URY and rows count left from URX.
			case 270:
			case -90:
				uRY = pageRectangle.URY - (double)(column * 512) / (double)pageBounds[2] * pageRectangle.Height;
				lLY = uRY - 512.0 / (double)pageBounds[2] * pageRectangle.Height;
				if (lLY < pageRectangle.LLY)
				{
					lLY = pageRectangle.LLY;
				}
				uRX = pageRectangle.URX - (double)(row * 512) / (double)pageBounds[3] * pageRectangle.Width;
				lLX = uRX - 512.0 / (double)pageBounds[3] * pageRectangle.Width;
				if (lLX < pageRectangle.LLX)
				{
					lLX = pageRectangle.LLX;
				}
				break;
			}
			tileRectangle = new PdfStandardRectangle(lLX, lLY, uRX, uRY);
		}

		public override string ToString()
		{
			return string.Format(OutlineSerializer.GetString(276), pageIndex, row, column);
		}
	}
}
