/*
 * Describes one tile of a page image at a given zoom level and works out which part of the page
 * that tile covers. The constructor packs zoom index, column and row into one integer. The tile
 * cache and the rendering bookkeeping use that integer as a dictionary key. Callers fill the
 * public render fields (pixel area, page rectangle, offsets) and then call CleanToolbox.
 * CleanToolbox turns the tile's grid position and the page rotation into tileRenderRectangle in
 * page units.
 */
using System;

using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Describes area for tile rendering on bigger image if tile part is visible only.
	/// </summary>
	internal class DomainResolver
	{
		/// <summary>
		/// Edge length of a tile in pixels; CleanToolbox multiplies a grid index by it to get the
		/// tile's pixel offset on the page image.
		/// </summary>
		internal const int tileSizeInPix = 512;
		/// <summary>
		/// Bits the zoom index is shifted left in the cache key, leaving the lower 16 bits for
		/// column and row.
		/// </summary>
		internal const int shiftCount = 16; // 2^16 = 65536

		PathSerializer _tileRect;
		int _tileCacheKey;
		int _column;
		int _row;
		int _zoomIndex;

		internal bool transparentTile;
		internal int renderLeft;
		internal int renderTop;
		internal int renderWidth;
		internal int renderHeight;
		/// <summary>
		/// Page image placement in pixels: [0] and [1] the origin, [2] the width and [3] the
		/// height, as the tile renderer reads them.
		/// </summary>
		internal int[] pageRenderArea;
		internal PdfStandardRectangle renderAreaRectangle;
		internal int imageTileRenderOffset;
		internal PdfStandardRectangle tileRenderRectangle;
		
		/// <summary>
		/// Creates the instance of the TileRenderArea class.
		/// </summary>
		internal DomainResolver(PathSerializer tileRect, byte column, byte row)
		{
			this._tileRect = tileRect;
			this._zoomIndex = tileRect.visualPage.ProcessControl;
			this._column = column;
			this._row = row;
			// Column and row arrive as bytes, so each fits in eight bits and the two fields never
			// overlap; for zoom 2, column 3, row 5 the key is 131072 + 768 + 5 = 131845.
			this._tileCacheKey = (this._zoomIndex << DomainResolver.shiftCount) + (column << 8) + row; // zoom index - column - row
		}

		/// <summary>
		/// Returns TileRect.
		/// </summary>
		internal PathSerializer ResolveImage
		{
			get { return this._tileRect; }
			set { this._tileRect = value; }
		}

		/// <summary>
		/// Returns tile key for caching.
		/// </summary>
		internal int UpdateCommand
		{
			get { return this._tileCacheKey; }
		}

		/// <summary>
		/// Returns tile zoom index.
		/// </summary>
		internal int RemoveOutline
		{
			get { return this._zoomIndex; }
		}

		/// <summary>
		/// Returns tile column position.
		/// </summary>
		internal int GenerateComponent
		{
			get { return this._column; }
		}

		/// <summary>
		/// Returns tile row position.
		/// </summary>
		internal int ExitClient
		{
			get { return this._row; }
		}

		/// <summary>
		/// Caclulates viewer rectangle and page area rectangle to render.
		/// </summary>
		/// <param name="rotation"></param>
		internal void CleanToolbox(int rotation)
		{
			var vLeft = this.renderAreaRectangle.LLX;
			var vTop = this.renderAreaRectangle.URY;
			var vRight = this.renderAreaRectangle.URX;
			var vBottom = this.renderAreaRectangle.LLY;

			// Each rotation maps the grid indices onto a different pair of page edges; for any
			// other rotation value the tile rectangle stays the whole render area.
			switch (rotation)
			{
			case 0:
			case 360:
				// Example: row index 2, page width 1200 px and a render area 0..612 wide give
				// vLeft = 1024 / 1200 * 612 = 522.24 and vRight = 783.36, which the next clamp
				// cuts to 612 for the last, partial tile.
				vLeft = this.renderAreaRectangle.LLX + (this.ExitClient * DomainResolver.tileSizeInPix) / (double)this.pageRenderArea[2] * this.renderAreaRectangle.Width; // left
				vRight = vLeft + DomainResolver.tileSizeInPix / (double)this.pageRenderArea[2] * this.renderAreaRectangle.Width; // right
				if (vRight > this.renderAreaRectangle.URX) vRight = this.renderAreaRectangle.URX;
				
				vTop = this.renderAreaRectangle.URY - (this.GenerateComponent * DomainResolver.tileSizeInPix) / (double)this.pageRenderArea[3] * this.renderAreaRectangle.Height; // top - pageHeight
				vBottom = vTop - DomainResolver.tileSizeInPix / (double)this.pageRenderArea[3] * this.renderAreaRectangle.Height; // bottom
				if (vBottom < this.renderAreaRectangle.LLY) vBottom = this.renderAreaRectangle.LLY;
				break;

			case 90:
			case -270:
				// With a quarter turn the column index steps horizontally from LLX, and the row
				// index climbs upward from LLY instead of falling from URY.
				vLeft = this.renderAreaRectangle.LLX + (this.GenerateComponent * DomainResolver.tileSizeInPix) / (double)this.pageRenderArea[3] * this.renderAreaRectangle.Width; // left - use pageHeight because page rotation here
				vRight = vLeft + DomainResolver.tileSizeInPix / (double)this.pageRenderArea[3] * this.renderAreaRectangle.Width; // right
				if (vRight > this.renderAreaRectangle.URX) vRight = this.renderAreaRectangle.URX;

				vBottom = this.renderAreaRectangle.LLY + (this.ExitClient * DomainResolver.tileSizeInPix) / (double)this.pageRenderArea[2] * this.renderAreaRectangle.Height; // bottom
				vTop = vBottom + DomainResolver.tileSizeInPix / (double)this.pageRenderArea[2] * this.renderAreaRectangle.Height; // top
				if (vTop > this.renderAreaRectangle.URY) vTop = this.renderAreaRectangle.URY;
				break;

			case 180:
			case -180:
				// Half turn: horizontal offsets are measured leftward from URX and vertical ones
				// upward from LLY, each clamped at the opposite edge.
				vRight = this.renderAreaRectangle.URX - (this.ExitClient * DomainResolver.tileSizeInPix) / (double)this.pageRenderArea[2] * this.renderAreaRectangle.Width; // pageWidth
				vLeft = vRight - DomainResolver.tileSizeInPix / (double)this.pageRenderArea[2] * this.renderAreaRectangle.Width;
				if (vLeft < this.renderAreaRectangle.LLX) vLeft = this.renderAreaRectangle.LLX;

				vBottom = this.renderAreaRectangle.LLY + (this.GenerateComponent * DomainResolver.tileSizeInPix) / (double)this.pageRenderArea[3] * this.renderAreaRectangle.Height;
				vTop = vBottom + DomainResolver.tileSizeInPix / (double)this.pageRenderArea[3] * this.renderAreaRectangle.Height;
				if (vTop > this.renderAreaRectangle.URY) vTop = this.renderAreaRectangle.URY;
				break;

			case 270:
			case -90:
				// this.pageRenderArea[2] - pageWidth
				vTop = this.renderAreaRectangle.URY - (this.ExitClient * DomainResolver.tileSizeInPix) / (double)this.pageRenderArea[2] * this.renderAreaRectangle.Height; // top
				vBottom = vTop - DomainResolver.tileSizeInPix / (double)this.pageRenderArea[2] * this.renderAreaRectangle.Height; // bottom
				if (vBottom < this.renderAreaRectangle.LLY) vBottom = this.renderAreaRectangle.LLY;


				// this.pageRenderArea[3] - pageHeight
				vRight = this.renderAreaRectangle.URX - (this.GenerateComponent * DomainResolver.tileSizeInPix) / (double)this.pageRenderArea[3] * this.renderAreaRectangle.Width; // right
				vLeft = vRight - DomainResolver.tileSizeInPix / (double)this.pageRenderArea[3] * this.renderAreaRectangle.Width; // left
				if (vLeft < this.renderAreaRectangle.LLX) vLeft = this.renderAreaRectangle.LLX;
				break;
			}

			// Built in left, bottom, right, top order.
			this.tileRenderRectangle = new PdfStandardRectangle(vLeft, vBottom, vRight, vTop);
		}

		public override string ToString()
		{
			// The format string comes from the resource-backed constant table and receives zoom
			// index, column and row in that order.
			return String.Format(SelectionStack.ListControl(173), this._zoomIndex, this._column, this._row);
		}
	}
}
