/*
 * Identifies one tile of up to 512 by 512 pixels on a rendered page by page, row and column, and
 * finds the part of the page box it covers. The constructor packs the three indexes into one
 * integer key used to look the tile up. ComputeTileBox reads pagePixelBounds and pageBox, which
 * must be set first, and writes tileBox for the given rotation.
 */
using System.Windows;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf {
	internal class AspectSet {
		internal AspectSet(VectorEventArgs owner, byte rowCount, byte columnCount) {
			this.owner = owner;
			this.pageIndex = owner.valuesInitialized.CheckTeltanex;
			this.rowIndex = (int)rowCount;
			this.columnIndex = columnCount;
			// Page index goes in bits 16 and up, row in bits 8 to 15 and column in bits 0 to 7;
			// row and column arrive as bytes, so they never overlap. Page 2, row 3, column 4 gives
			// 131072 + 768 + 4 = 131844.
			this.key = (this.pageIndex << AspectSet.pageShift) + ((int)rowCount << 8) + (int)columnCount;
		}

		internal VectorEventArgs Owner {
			get {
				return this.owner;
			}
			set {
				this.owner = value;
			}
		}

		internal int Key {
			get {
				return this.key;
			}
		}

		internal int PageIndex {
			get {
				return this.pageIndex;
			}
		}

		internal int Row {
			get {
				return this.rowIndex;
			}
		}

		internal int Column {
			get {
				return this.columnIndex;
			}
		}

		/// <summary>
		/// Each 512-pixel step is scaled by page size over the page's pixel size, and the last tile
		/// is clamped to the page edge. For a 612-unit-wide page drawn 1224 pixels wide, column 2
		/// starts at LLX + 512, and its right edge at LLX + 768 is cut back to URX. Any rotation
		/// not listed keeps the full page box.
		/// </summary>
		internal void ComputeTileBox(int rotation) {
			double llx = this.pageBox.LLX;
			double lly = this.pageBox.LLY;
			double urx = this.pageBox.URX;
			double ury = this.pageBox.URY;
			// pagePixelBounds[2] is the pixel width and [3] is the pixel height. At 0 degrees,
			// columns step right from LLX and rows step down from URY; the other cases swap or
			// reverse these directions.
			switch (rotation) {
				case 0:
				case 360:
					llx = this.pageBox.LLX + (double)(this.columnIndex * AspectSet.tileSize) / (double)this.pagePixelBounds[2] * this.pageBox.Width;
					urx = llx + 512.0 / this.pagePixelBounds[2] * this.pageBox.Width;
					if (urx > this.pageBox.URX) {
						urx = this.pageBox.URX;
					}
					ury = this.pageBox.URY - (double)(this.rowIndex * AspectSet.tileSize) / (double)this.pagePixelBounds[3] * this.pageBox.Height;
					lly = ury - 512.0 / this.pagePixelBounds[3] * this.pageBox.Height;
					if (lly < this.pageBox.LLY) {
						lly = this.pageBox.LLY;
					}
					break;
				case -270:
				case 90:
					llx = this.pageBox.LLX + (double)(this.rowIndex * AspectSet.tileSize) / (double)this.pagePixelBounds[3] * this.pageBox.Width;
					urx = llx + 512.0 / this.pagePixelBounds[3] * this.pageBox.Width;
					if (urx > this.pageBox.URX) {
						urx = this.pageBox.URX;
					}
					lly = this.pageBox.LLY + (double)(this.columnIndex * AspectSet.tileSize) / (double)this.pagePixelBounds[2] * this.pageBox.Height;
					ury = lly + 512.0 / this.pagePixelBounds[2] * this.pageBox.Height;
					if (ury > this.pageBox.URY) {
						ury = this.pageBox.URY;
					}
					break;
				case -180:
				case 180:
					urx = this.pageBox.URX - (double)(this.columnIndex * AspectSet.tileSize) / (double)this.pagePixelBounds[2] * this.pageBox.Width;
					llx = urx - 512.0 / this.pagePixelBounds[2] * this.pageBox.Width;
					if (llx < this.pageBox.LLX) {
						llx = this.pageBox.LLX;
					}
					lly = this.pageBox.LLY + (double)(this.rowIndex * AspectSet.tileSize) / (double)this.pagePixelBounds[3] * this.pageBox.Height;
					ury = lly + 512.0 / this.pagePixelBounds[3] * this.pageBox.Height;
					if (ury > this.pageBox.URY) {
						ury = this.pageBox.URY;
					}
					break;
				case -90:
				case 270:
					ury = this.pageBox.URY - (double)(this.columnIndex * AspectSet.tileSize) / (double)this.pagePixelBounds[2] * this.pageBox.Height;
					lly = ury - 512.0 / this.pagePixelBounds[2] * this.pageBox.Height;
					if (lly < this.pageBox.LLY) {
						lly = this.pageBox.LLY;
					}
					urx = this.pageBox.URX - (double)(this.rowIndex * AspectSet.tileSize) / (double)this.pagePixelBounds[3] * this.pageBox.Width;
					llx = urx - 512.0 / this.pagePixelBounds[3] * this.pageBox.Width;
					if (llx < this.pageBox.LLX) {
						llx = this.pageBox.LLX;
					}
					break;
			}
			this.tileBox = new PdfStandardRectangle(llx, lly, urx, ury);
		}

		public override string ToString() {
			return string.Format(ReferenceHelper.ListVector(237), this.pageIndex, this.rowIndex, this.columnIndex);
		}

		internal const int tileSize = 512;

		internal const int pageShift = 16;

		private VectorEventArgs owner;

		private int key;

		private int pageIndex;

		private int rowIndex;

		private int columnIndex;

		/// <summary>
		/// When false, the pixel rectangle includes a one-pixel border on each side, which
		/// ContextList strips.
		/// </summary>
		internal bool withoutBorder;

		internal int pixelLeft;

		internal int pixelTop;

		internal int pixelRight;

		internal int pixelBottom;

		internal int[] pagePixelBounds;

		internal PdfStandardRectangle pageBox;

		internal int pageRotation;

		internal PdfStandardRectangle tileBox;
	}
}
