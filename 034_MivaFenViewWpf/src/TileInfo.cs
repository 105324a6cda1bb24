/*
 * Describes one 512-pixel tile of a page: its grid row and column, the pixel rectangle it covers,
 * and the part of the page it shows in page units. Callers fill tileBounds, pageRect and the pixel
 * fields, then ComputeTileRect derives tileRect for a rotation. The key gives TileCache one int
 * per tile.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class TileInfo
	{
		internal const int TileSize = 512;

		internal const int PageShift = 16;

		private PageLayout layout;

		private int key;

		private int pageIndex;

		private int row;

		private int column;

		internal bool withoutBorder;

		internal int pixelLeft;

		internal int pixelTop;

		internal int pixelRight;

		internal int pixelBottom;

		internal int[] tileBounds;

		internal PdfStandardRectangle pageRect;

		internal int rotation;

		internal PdfStandardRectangle tileRect;

		internal TileInfo(PageLayout layout, byte row, byte column)
		{
			this.layout = layout;
			this.pageIndex = layout.visualPage.ShowSymbol;
			this.row = row;
			this.column = column;
			// The key puts ShowSymbol above bit 16, the row in bits 8 to 15 and the column below.
			// Row and column are bytes, so each fits its 8 bits. Example: ShowSymbol 3, row 2,
			// column 5 gives 196608 + 512 + 5 = 197125.
			this.key = (layout.visualPage.ShowSymbol << (TileInfo.PageShift & 31)) + (row << 8) + column;
		}

		internal PageLayout Layout
		{
			get
			{
				return this.layout;
			}
			set
			{
				this.layout = value;
			}
		}

		internal int PageIndex
		{
			get
			{
				return this.pageIndex;
			}
		}

		internal int Column
		{
			get
			{
				return this.column;
			}
		}

		internal int Key
		{
			get
			{
				return this.key;
			}
		}

		internal int Row
		{
			get
			{
				return this.row;
			}
		}

		internal void ComputeTileRect(int rotation)
		{
			double lLX = this.pageRect.LLX;
			double lLY = this.pageRect.LLY;
			double uRX = this.pageRect.URX;
			double uRY = this.pageRect.URY;
			// Each case places the tile by its share of the full pixel size, tileBounds[2] wide
			// and tileBounds[3] high, then clips to pageRect. Any other rotation leaves tileRect
			// equal to pageRect.
			switch (rotation)
			{
				// At 90 degrees, the row runs along page X and is scaled by the pixel height, and
				// the column runs up page Y from the bottom.
				case -270:
				case 90:
				{
					lLX = this.pageRect.LLX + (double)(this.row * 512) / (double)this.tileBounds[3] * this.pageRect.Width;
					uRX = lLX + 512 / (double)this.tileBounds[3] * this.pageRect.Width;
					if (uRX > this.pageRect.URX)
					{
						uRX = this.pageRect.URX;
					}
					lLY = this.pageRect.LLY + (double)(this.column * 512) / (double)this.tileBounds[2] * this.pageRect.Height;
					uRY = lLY + 512 / (double)this.tileBounds[2] * this.pageRect.Height;
					if (uRY <= this.pageRect.URY)
					{
						break;
					}
					uRY = this.pageRect.URY;
					break;
				}
				// Turned half round, columns count from the right edge and rows from the bottom.
				case -180:
				case 180:
				{
					uRX = this.pageRect.URX - (double)(this.column * 512) / (double)this.tileBounds[2] * this.pageRect.Width;
					lLX = uRX - 512 / (double)this.tileBounds[2] * this.pageRect.Width;
					if (lLX < this.pageRect.LLX)
					{
						lLX = this.pageRect.LLX;
					}
					lLY = this.pageRect.LLY + (double)(this.row * 512) / (double)this.tileBounds[3] * this.pageRect.Height;
					uRY = lLY + 512 / (double)this.tileBounds[3] * this.pageRect.Height;
					if (uRY <= this.pageRect.URY)
					{
						break;
					}
					uRY = this.pageRect.URY;
					break;
				}
				// At 270 degrees, columns count down from the top in page Y and rows count from
				// the right in page X.
				case -90:
				case 270:
				{
					uRY = this.pageRect.URY - (double)(this.column * 512) / (double)this.tileBounds[2] * this.pageRect.Height;
					lLY = uRY - 512 / (double)this.tileBounds[2] * this.pageRect.Height;
					if (lLY < this.pageRect.LLY)
					{
						lLY = this.pageRect.LLY;
					}
					uRX = this.pageRect.URX - (double)(this.row * 512) / (double)this.tileBounds[3] * this.pageRect.Width;
					lLX = uRX - 512 / (double)this.tileBounds[3] * this.pageRect.Width;
					if (lLX < this.pageRect.LLX)
					{
						lLX = this.pageRect.LLX;
					}
					break;
				}
				// Unrotated, columns run from the left and rows from the top, so row 0 ends at
				// URY. Example: page width 612, pixel width 1024, column 1 gives lLX = LLX + 512 /
				// 1024 * 612 = LLX + 306.
				case 0:
				case 360:
				{
					lLX = this.pageRect.LLX + (double)(this.column * 512) / (double)this.tileBounds[2] * this.pageRect.Width;
					uRX = lLX + 512 / (double)this.tileBounds[2] * this.pageRect.Width;
					if (uRX > this.pageRect.URX)
					{
						uRX = this.pageRect.URX;
					}
					uRY = this.pageRect.URY - (double)(this.row * 512) / (double)this.tileBounds[3] * this.pageRect.Height;
					lLY = uRY - 512 / (double)this.tileBounds[3] * this.pageRect.Height;
					if (lLY >= this.pageRect.LLY)
					{
						break;
					}
					lLY = this.pageRect.LLY;
					break;
				}
			}
			this.tileRect = new PdfStandardRectangle(lLX, lLY, uRX, uRY);
		}

		public override string ToString()
		{
			// The format string comes from the string table at offset 237 and takes the page
			// index, row and column.
			return string.Format(StringTable.GetString(237), this.pageIndex, this.row, this.column);
		}
	}
}
