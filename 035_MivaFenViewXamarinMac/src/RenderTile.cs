/*
 * Describes one square tile of up to 512 pixels cut from a laid-out page, together with the
 * page-space rectangle the tile covers. The constructor packs page index, row and column into Key.
 * Callers fill the pixel bounds, Bounds, PageRectangle and Rotation, and ComputeTileRectangle then
 * turns the tile's row and column into TileRectangle for that rotation. TileRenderWorker reads
 * these fields to render the tile.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class RenderTile
	{
		internal const int TileSize = 512;

		/// <summary>
		/// Key holds the page index from bit 16 up, the row in bits 8 to 15 and the column in bits
		/// 0 to 7. Because row and column are bytes, the fields cannot overlap.
		/// </summary>
		internal const int PageIndexShift = 16;

		private PageLayout layout;

		private int key;

		private int pageIndex;

		private int row;

		private int column;

		internal bool ExactBounds;

		internal int Left;

		internal int Top;

		internal int Right;

		internal int Bottom;

		/// <summary>
		/// Bounds[0] and Bounds[1] are a pixel origin, and Bounds[2] and Bounds[3] a pixel width
		/// and height. TileRenderWorker builds its bounding box from them, and ComputeTileRectangle
		/// divides by the last two.
		/// </summary>
		internal int[] Bounds;

		internal PdfStandardRectangle PageRectangle;

		internal int Rotation;

		internal PdfStandardRectangle TileRectangle;

		internal PageLayout Layout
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

		internal int Key
		{
			get
			{
				return key;
			}
		}

		internal int PageIndex
		{
			get
			{
				return pageIndex;
			}
		}

		internal int Row
		{
			get
			{
				return row;
			}
		}

		internal int Column
		{
			get
			{
				return column;
			}
		}

		internal RenderTile(PageLayout layout, byte row, byte column)
		{
			this.layout = layout;
			// The page index is taken from the visual page's FreePane value.
			pageIndex = layout.VisualPage.FreePane;
			this.row = row;
			this.column = column;
			// Example: page 3, row 2 and column 5 give 196608 + 512 + 5 = 197125.
			key = (pageIndex << PageIndexShift) + (row << 8) + column;
		}

		internal void ComputeTileRectangle(int rotation)
		{
			double left = PageRectangle.LLX;
			double bottom = PageRectangle.LLY;
			double right = PageRectangle.URX;
			double top = PageRectangle.URY;
			// Rotation decides which pixel axis runs along which page axis. A value outside the
			// listed cases leaves TileRectangle equal to PageRectangle.
			switch (rotation)
			{
			case -270:
			case 90:
				// At 90 degrees, rows advance along page x and columns along page y, so the row
				// step uses the height Bounds[3] and the column step uses the width Bounds[2].
				left = PageRectangle.LLX + (double)(row * TileSize) / (double)Bounds[3] * PageRectangle.Width;
				right = left + 512.0 / (double)Bounds[3] * PageRectangle.Width;
				if (right > PageRectangle.URX)
				{
					right = PageRectangle.URX;
				}
				bottom = PageRectangle.LLY + (double)(column * TileSize) / (double)Bounds[2] * PageRectangle.Height;
				top = bottom + 512.0 / (double)Bounds[2] * PageRectangle.Height;
				if (top > PageRectangle.URY)
				{
					top = PageRectangle.URY;
				}
				break;
			case -180:
			case 180:
				// At 180 degrees, columns step left from URX and rows step up from LLY, each
				// clipped at the page edge.
				right = PageRectangle.URX - (double)(column * TileSize) / (double)Bounds[2] * PageRectangle.Width;
				left = right - 512.0 / (double)Bounds[2] * PageRectangle.Width;
				if (left < PageRectangle.LLX)
				{
					left = PageRectangle.LLX;
				}
				bottom = PageRectangle.LLY + (double)(row * TileSize) / (double)Bounds[3] * PageRectangle.Height;
				top = bottom + 512.0 / (double)Bounds[3] * PageRectangle.Height;
				if (top > PageRectangle.URY)
				{
					top = PageRectangle.URY;
				}
				break;
			case -90:
			case 270:
				// At 270 degrees, columns step down from URY and rows step left from URX.
				top = PageRectangle.URY - (double)(column * TileSize) / (double)Bounds[2] * PageRectangle.Height;
				bottom = top - 512.0 / (double)Bounds[2] * PageRectangle.Height;
				if (bottom < PageRectangle.LLY)
				{
					bottom = PageRectangle.LLY;
				}
				right = PageRectangle.URX - (double)(row * TileSize) / (double)Bounds[3] * PageRectangle.Width;
				left = right - 512.0 / (double)Bounds[3] * PageRectangle.Width;
				if (left < PageRectangle.LLX)
				{
					left = PageRectangle.LLX;
				}
				break;
			case 0:
			case 360:
				// Unrotated, columns step right from LLX and rows step down from URY. Each tile
				// covers the page share of 512 pixels and is clipped at the far edge. Example:
				// Bounds[2] 1024, page width 612 and column 1 give left = LLX + 306 and right =
				// LLX + 612.
				left = PageRectangle.LLX + (double)(column * TileSize) / (double)Bounds[2] * PageRectangle.Width;
				right = left + 512.0 / (double)Bounds[2] * PageRectangle.Width;
				if (right > PageRectangle.URX)
				{
					right = PageRectangle.URX;
				}
				top = PageRectangle.URY - (double)(row * TileSize) / (double)Bounds[3] * PageRectangle.Height;
				bottom = top - 512.0 / (double)Bounds[3] * PageRectangle.Height;
				if (bottom < PageRectangle.LLY)
				{
					bottom = PageRectangle.LLY;
				}
				break;
			}
			TileRectangle = new PdfStandardRectangle(left, bottom, right, top);
		}

		public override string ToString()
		{
			// Formats page index, row and column with a format string read from the embedded
			// resource table.
			return string.Format(ResourceStrings.GetString(173), pageIndex, row, column);
		}
	}
}
