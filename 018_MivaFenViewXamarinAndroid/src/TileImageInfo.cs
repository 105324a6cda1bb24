/*
 * Describes one tile of a page: its layout, row and column, pixel bounds, and the page area it
 * covers. Key packs the page index, row and column into one integer. ComputeTileBox maps the
 * tile's grid position into page units for a rotation, using PixelBounds[2] as the pixel extent
 * along columns and PixelBounds[3] along rows.
 */
using System;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android 
{
	internal class TileImageInfo
	{
		internal const int TileSize = 512;

		internal const int PageIndexShift = 16;

		private PageLayout pageLayout;

		private int key;

		private int pageIndex;

		private int row;

		private int column;

		internal bool IsVisible;

		internal int Left;

		internal int Top;

		internal int Right;

		internal int Bottom;

		internal int[] PixelBounds;

		internal PdfStandardRectangle PageBox;

		internal int Status;

		internal PdfStandardRectangle TileBox;

		internal TileImageInfo(PageLayout pageLayout, byte row, byte column)
		{
			this.pageLayout = pageLayout;
			pageIndex = pageLayout.VisualPage.CleanAssembly;
			this.row = row;
			this.column = column;
			// The page index sits in bits 16 and up, the row in bits 8-15 and the column in bits
			// 0-7; row and column are bytes, so they cannot spill into each other. Example: page
			// 3, row 2, column 5 gives 196608 + 512 + 5 = 197125.
			key = (pageIndex << PageIndexShift) + (row << 8) + column;
		}

		internal PageLayout PageLayout
		{
			get
			{
				return pageLayout;
			}
			set
			{
				pageLayout = value;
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

		/// <summary>
		/// Each tile covers 512 image pixels, mapped proportionally into PageBox and clipped at its
		/// edge. Example at rotation 0: PageBox is 612 wide and PixelBounds[2] = 1224, so column 1
		/// gives llx = 512/1224*612 = 256 and urx = 512, while rows count down from URY. Any other
		/// rotation leaves TileBox equal to PageBox.
		/// </summary>
		internal void ComputeTileBox(int rotation)
		{
			double llx = PageBox.LLX;
			double lly = PageBox.LLY;
			double urx = PageBox.URX;
			double ury = PageBox.URY;
			switch (rotation)
			{
			// Here rows advance along x from LLX and columns along y from LLY, the reverse of the
			// unrotated axes.
			case 90:
			case -270:
			{
				llx = PageBox.LLX + (double)(row * TileSize) / (double)PixelBounds[3] * PageBox.Width;
				urx = llx + 512.0 / (double)PixelBounds[3] * PageBox.Width;
				if (urx > PageBox.URX)
				{
					urx = PageBox.URX;
				}
				lly = PageBox.LLY + (double)(column * TileSize) / (double)PixelBounds[2] * PageBox.Height;
				ury = lly + 512.0 / (double)PixelBounds[2] * PageBox.Height;
				if (ury > PageBox.URY)
				{
					ury = PageBox.URY;
				}
				break;
			}
			case 180:
			case -180:
			{
				urx = PageBox.URX - (double)(column * TileSize) / (double)PixelBounds[2] * PageBox.Width;
				llx = urx - 512.0 / (double)PixelBounds[2] * PageBox.Width;
				if (llx < PageBox.LLX)
				{
					llx = PageBox.LLX;
				}
				lly = PageBox.LLY + (double)(row * TileSize) / (double)PixelBounds[3] * PageBox.Height;
				ury = lly + 512.0 / (double)PixelBounds[3] * PageBox.Height;
				if (ury > PageBox.URY)
				{
					ury = PageBox.URY;
				}
				break;
			}
			case 270:
			case -90:
			{
				ury = PageBox.URY - (double)(column * TileSize) / (double)PixelBounds[2] * PageBox.Height;
				lly = ury - 512.0 / (double)PixelBounds[2] * PageBox.Height;
				if (lly < PageBox.LLY)
				{
					lly = PageBox.LLY;
				}
				urx = PageBox.URX - (double)(row * TileSize) / (double)PixelBounds[3] * PageBox.Width;
				llx = urx - 512.0 / (double)PixelBounds[3] * PageBox.Width;
				if (llx < PageBox.LLX)
				{
					llx = PageBox.LLX;
				}
				break;
			}
			case 0:
			case 360:
			{
				llx = PageBox.LLX + (double)(column * TileSize) / (double)PixelBounds[2] * PageBox.Width;
				urx = llx + 512.0 / (double)PixelBounds[2] * PageBox.Width;
				if (urx > PageBox.URX)
				{
					urx = PageBox.URX;
				}
				ury = PageBox.URY - (double)(row * TileSize) / (double)PixelBounds[3] * PageBox.Height;
				lly = ury - 512.0 / (double)PixelBounds[3] * PageBox.Height;
				if (lly < PageBox.LLY)
				{
					lly = PageBox.LLY;
				}
				break;
			}
			}
			TileBox = new PdfStandardRectangle(llx, lly, urx, ury);
		}

		public override string ToString()
		{
			return String.Format(ResourceStrings.GetString(276), pageIndex, row, column);
		}
	}
}
