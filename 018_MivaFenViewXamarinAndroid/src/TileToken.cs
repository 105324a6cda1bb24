/*
 * Identifies one 512-pixel tile of a visual page by row, column and a rotation value taken from
 * the page. It packs these into a hash code that keys the bitmap cache and the renderer table.
 * Callers fill the pixel bounds, clipData, clipArea and rotation. CloneLine then derives
 * renderArea, the part of clipArea in page units that this tile covers. ToString formats the three
 * values through a format string read from TemplateLayout.
 */
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	class TileToken
	{
		internal const int tilePixelSize = 512;

		internal const int rowShiftSize = 16;

		private StubTree square;

		private int colIndex;

		private int rowIndex;

		private int rotationBit;

		private int tileHashCode;

		internal bool recalculateArea;

		internal int fromPixelX;

		internal int fromPixelY;

		internal int toPixelX;

		internal int toPixelY;

		internal int[] clipData;

		internal PdfStandardRectangle clipArea;

		internal int rotation;

		internal PdfStandardRectangle renderArea;

		internal TileToken(StubTree square, byte rowIndex, byte colIndex)
		{
			// from-to index is based on 512 x 512 pixels aligned grid on page and by pixels

			this.square = square;

			this.colIndex = colIndex;
			this.rowIndex = rowIndex;

			this.rotationBit = square.visualPage.CheckDatabase;

			// Example: rotation 2, row 3, column 5 give (2 << 16) + (3 << 8) + 5 = 131845. Byte
			// indices keep row and column from overlapping.
			this.tileHashCode = (this.rotationBit << TileToken.rowShiftSize) + (rowIndex << 8) + colIndex;
		}

		internal StubTree ClearMenuItem
		{
			get
			{
				return this.square;
			}
			set
			{
				this.square = value;
			}
		}

		internal int AddAspect
		{
			get
			{
				return this.tileHashCode;
			}
		}

		internal int ShowMenu
		{
			get
			{
				return this.rotationBit;
			}
		}

		internal int EditNetwork
		{
			get
			{
				return this.rowIndex;
			}
		}

		internal int ListServer
		{
			get
			{
				return this.colIndex;
			}
		}

		// calculates the tile area on page based on the clip area
		internal void CloneLine(int rotation)
		{
			double x0 = this.clipArea.LLX;
			double y0 = this.clipArea.LLY;
			double x1 = this.clipArea.URX;
			double y1 = this.clipArea.URY;

			// clipData[2] and clipData[3] are the clip region's pixel width and height, matching
			// the bounding box XmlFileProvider builds. Any rotation not listed leaves renderArea
			// equal to clipArea.
			switch (rotation)
			{
				case 0:
				case 360:

					// Example: clipData[2] 1200, LLX 0, Width 600. Column 1 spans 256 to 512, and
					// column 2 starts at 512 and is clamped to 600.
					x0 = this.clipArea.LLX + ((this.colIndex * TileToken.tilePixelSize) / (double)this.clipData[2]) * this.clipArea.Width;
					x1 = x0 + ((double)TileToken.tilePixelSize / (double)this.clipData[2]) * this.clipArea.Width;

					if (x1 > this.clipArea.URX)
					{
						x1 = this.clipArea.URX;
					}

					// Rows count down from the top edge, so row 0 ends at URY.
					y1 = this.clipArea.URY - ((this.rowIndex * TileToken.tilePixelSize) / (double)this.clipData[3]) * this.clipArea.Height;
					y0 = y1 - ((double)TileToken.tilePixelSize / (double)this.clipData[3]) * this.clipArea.Height;

					if (y0 < this.clipArea.LLY)
					{
						y0 = this.clipArea.LLY;
					}
					break;
				case 90:
				case -270:

					// At 90 degrees rows advance along x and columns advance up from LLY.
					x0 = this.clipArea.LLX + ((this.rowIndex * TileToken.tilePixelSize) / (double)this.clipData[3]) * this.clipArea.Width;
					x1 = x0 + ((double)TileToken.tilePixelSize / (double)this.clipData[3]) * this.clipArea.Width;

					if (x1 > this.clipArea.URX)
					{
						x1 = this.clipArea.URX;
					}

					y0 = this.clipArea.LLY + ((this.colIndex * TileToken.tilePixelSize) / (double)this.clipData[2]) * this.clipArea.Height;
					y1 = y0 + ((double)TileToken.tilePixelSize / (double)this.clipData[2]) * this.clipArea.Height;

					if (y1 > this.clipArea.URY)
					{
						y1 = this.clipArea.URY;
					}
					break;
				case 180:
				case -180:

					// At 180 degrees columns advance leftward from URX and rows advance upward
					// from LLY.
					x1 = this.clipArea.URX - ((this.colIndex * TileToken.tilePixelSize) / (double)this.clipData[2]) * this.clipArea.Width;
					x0 = x1 - ((double)TileToken.tilePixelSize / (double)this.clipData[2]) * this.clipArea.Width;

					if (x0 < this.clipArea.LLX)
					{
						x0 = this.clipArea.LLX;
					}

					y0 = this.clipArea.LLY + ((this.rowIndex * TileToken.tilePixelSize) / (double)this.clipData[3]) * this.clipArea.Height;
					y1 = y0 + ((double)TileToken.tilePixelSize / (double)this.clipData[3]) * this.clipArea.Height;

					if (y1 > this.clipArea.URY)
					{
						y1 = this.clipArea.URY;
					}
					break;
				case 270:
				case -90:

					// At 270 degrees columns advance down from URY and rows advance leftward from
					// URX.
					y1 = this.clipArea.URY - ((this.colIndex * TileToken.tilePixelSize) / (double)this.clipData[2]) * this.clipArea.Height;
					y0 = y1 - ((double)TileToken.tilePixelSize / (double)this.clipData[2]) * this.clipArea.Height;

					if (y0 < this.clipArea.LLY)
					{
						y0 = this.clipArea.LLY;
					}

					x1 = this.clipArea.URX - ((this.rowIndex * TileToken.tilePixelSize) / (double)this.clipData[3]) * this.clipArea.Width;
					x0 = x1 - ((double)TileToken.tilePixelSize / (double)this.clipData[3]) * this.clipArea.Width;

					if (x0 < this.clipArea.LLX)
					{
						x0 = this.clipArea.LLX;
					}
					break;
			}

			this.renderArea = new PdfStandardRectangle(x0, y0, x1, y1);
		}

		public override string ToString()
		{
			return string.Format(TemplateLayout.ListMethod(276), this.rotationBit, this.rowIndex, this.colIndex);
		}
	}
}
