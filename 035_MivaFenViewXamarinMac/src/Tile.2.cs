/*
 * Identifies one 512-pixel square of a rendered page and computes the part of the page box it
 * covers. The constructor packs page index, row and column into an integer key, which the bitmap
 * cache and the render task table both use. Callers then fill the pixel and page fields before
 * ComputeTileBox maps row and column back to page coordinates for a given rotation.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class Tile
	{
		internal const int TileSize = 512;
		internal const int PageIndexShift = 16;
		private PageInfo page;

		private int key;
		private int pageIndex;
		private int row;
		private int column;
		internal bool Borderless;
		internal int Left;
		internal int Top;
		internal int Right;
		internal int Bottom;
		/// <summary>
		/// Indices 0 and 1 hold the page's pixel origin and indices 2 and 3 its full pixel width
		/// and height, as ComputeTileBox and the render task read them.
		/// </summary>
		internal int[] PixelBounds;
		internal PdfStandardRectangle PageBox;
		internal int Rotation;
		internal PdfStandardRectangle TileBox;

		internal Tile(PageInfo page, Byte row, Byte column)
		{
			this.page = page;

			// The page index is taken from VisualPage.ChangeCondition.
			this.pageIndex = page.VisualPage.ChangeCondition;
			this.row = row;
			this.column = column;
			
			// Row and column arrive as bytes, so each fits its 8 bits; example: page 3, row 2,
			// column 5 gives 3*65536 + 2*256 + 5 = 197125.
			this.key = (pageIndex << PageIndexShift) + (row << 8) + column;
		}

		/// <summary>
		/// Replacing the page does not recompute the key or page index, which stay those of the
		/// constructor's page.
		/// </summary>
		internal PageInfo Page
		{
			get { return this.page; }
			set { this.page = value; }
		}

		internal int Key
		{
			get { return this.key; }
		}

		internal int PageIndex
		{
			get { return this.pageIndex; }
		}

		internal int Row
		{
			get { return this.row; }
		}

		internal int Column
		{
			get { return this.column; }
		}

		internal void ComputeTileBox(int rotation)
		{
			double lLX = this.PageBox.LLX;
			double lLY = this.PageBox.LLY;
			double uRX = this.PageBox.URX;
			double uRY = this.PageBox.URY;
			
			// Rotations not listed here leave the tile box equal to the full page box, since all
			// four corners start from PageBox.
			switch (rotation)
			{
				case 0:
				case 360:
					// Unrotated, columns run right from LLX and rows down from URY; example:
					// PixelBounds[2]=1224 and box width 612 put column 1 at 512/1224*612 = 256
					// units right of LLX, spanning 256 units and clamped at URX.
					lLX = this.PageBox.LLX + (double)(this.column * TileSize) / (double)this.PixelBounds[2] * this.PageBox.Width;
					uRX = lLX + 512.0 / (double)this.PixelBounds[2] * this.PageBox.Width;

					if (uRX > this.PageBox.URX)
					{
						uRX = this.PageBox.URX;
					}

					uRY = this.PageBox.URY - (double)(this.row * TileSize) / (double)this.PixelBounds[3] * this.PageBox.Height;
					lLY = uRY - 512.0 / (double)this.PixelBounds[3] * this.PageBox.Height;

					if (lLY < this.PageBox.LLY)
					{
						lLY = this.PageBox.LLY;
					}
					break;

				case 90:
				case -270:
					// At 90 degrees rows step along the page's x axis from LLX, scaled by pixel
					// height, and columns step up the y axis from LLY, scaled by pixel width.
					lLX = this.PageBox.LLX + (double)(this.row * TileSize) / (double)this.PixelBounds[3] * this.PageBox.Width;
					uRX = lLX + 512.0 / (double)this.PixelBounds[3] * this.PageBox.Width;

					if (uRX > this.PageBox.URX)
					{
						uRX = this.PageBox.URX;
					}

					lLY = this.PageBox.LLY + (double)(this.column * TileSize) / (double)this.PixelBounds[2] * this.PageBox.Height;
					uRY = lLY + 512.0 / (double)this.PixelBounds[2] * this.PageBox.Height;

					if (uRY > this.PageBox.URY)
					{
						uRY = this.PageBox.URY;
					}
					break;

				case 180:
				case -180:
					// At 180 degrees columns step leftward from URX and rows step upward from LLY,
					// each clamped at the opposite edge.
					uRX = this.PageBox.URX - (double)(this.column * TileSize) / (double)this.PixelBounds[2] * this.PageBox.Width;
					lLX = uRX - 512.0 / (double)this.PixelBounds[2] * this.PageBox.Width;

					if (lLX < this.PageBox.LLX)
					{
						lLX = this.PageBox.LLX;
					}

					lLY = this.PageBox.LLY + (double)(this.row * TileSize) / (double)this.PixelBounds[3] * this.PageBox.Height;
					uRY = lLY + 512.0 / (double)this.PixelBounds[3] * this.PageBox.Height;
					
					if (uRY > this.PageBox.URY)
					{
						uRY = this.PageBox.URY;
					}
					break;

				case 270:
				case -90:
					// At 270 degrees columns step down from URY and rows step leftward from URX,
					// each clamped at the box's lower or left edge.
					uRY = this.PageBox.URY - (double)(this.column * TileSize) / (double)this.PixelBounds[2] * this.PageBox.Height;
					lLY = uRY - 512.0 / (double)this.PixelBounds[2] * this.PageBox.Height;

					if (lLY < this.PageBox.LLY)
					{
						lLY = this.PageBox.LLY;
					}

					uRX = this.PageBox.URX - (double)(this.row * TileSize) / (double)this.PixelBounds[3] * this.PageBox.Width;
					lLX = uRX - 512.0 / (double)this.PixelBounds[3] * this.PageBox.Width;

					if (lLX < this.PageBox.LLX)
					{
						lLX = this.PageBox.LLX;
					}
					break;
			}

			this.TileBox = new MivaFen.Graphics.PdfStandardRectangle(lLX, lLY, uRX, uRY);
		}

		public override string ToString()
		{
			return string.Format("position {0}, {1}, {2}", this.pageIndex, this.row, this.column);
		}
	}
}
