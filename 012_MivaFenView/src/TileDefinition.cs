/*
 * Identifies one fixed-size square cell of a rendered page by page ID, row and column, and records
 * where that cell sits in page pixels and in page space. Callers fill in the pixel bounds and page
 * data. ComputeTileBox then turns the row and column into a rectangle on the page box, taking page
 * rotation into account. The packed ID is the key for both the tile cache and the running
 * renderers.
 */
using MivaFen.Graphics;

namespace MivaFen.View
{
	internal class TileDefinition
	{	
		internal const int TileSize = 512;
		internal const int PageIDOffset = 16;

		private PdfViewerVisualPage viewerPage;
		private int id;
		private int pageID;
		private int row;
		private int column;

		internal bool IsAuroraTile;

		// pixel coords
		internal int X1;
		internal int Y1;
		internal int X2;
		internal int Y2;

		/// <summary>
		/// Holds the x offset, y offset, width and height of the page image in pixels, matching how
		/// TileRenderer builds its bounding box from it.
		/// </summary>
		internal int[] PageImageBounds;
		internal PdfStandardRectangle PageBox;
		internal int PageRotation;

		internal PdfStandardRectangle TileBox;

		internal TileDefinition(PdfViewerVisualPage viewerPage, byte row, byte column)
		{
			this.viewerPage = viewerPage;
			this.pageID = viewerPage.VisualPage.PageID;
			this.row = row;
			this.column = column;

			// The page ID sits in the high bits, and row and column take a byte each: page 3, row
			// 2, column 5 gives 196608 + 512 + 5 = 197125. Distinct cells get distinct IDs while
			// the page ID stays below 32768.
			this.id = (this.pageID << TileDefinition.PageIDOffset) + (this.row << 8) + this.column;  
		}	

		internal PdfViewerVisualPage ViewerPage
		{
			get
			{
				return this.viewerPage;
			}
			set
			{
				this.viewerPage = value;
			}
		}

		internal int ID
		{
			get
			{		
				return this.id;
			}
		}
		
		internal int PageID
		{
			get
			{
				return this.pageID;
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

		internal void ComputeTileBox(int pageRotation)
		{
			// Any rotation not handled below keeps these starting values, so the tile box becomes
			// the whole page box.
			double llx = this.PageBox.LLX;
			double lly = this.PageBox.LLY;
			double urx = this.PageBox.URX;
			double ury = this.PageBox.URY;

			switch (pageRotation)
			{
				case 0:
				{									
					// Each cell spans TileSize pixels scaled into page units and is clipped at the
					// page edge. With page box 0,0,612,792 rendered at 1224 by 1584 pixels, column
					// 1 covers x 256 to 512 and row 1 covers y 280 to 536, counting rows down from
					// the top.
					llx = this.PageBox.LLX + (double)(this.column * TileDefinition.TileSize) / this.PageImageBounds[2] * this.PageBox.Width;
					urx = llx + (TileDefinition.TileSize / (double)this.PageImageBounds[2] * this.PageBox.Width);
					if (urx > this.PageBox.URX)
					{
						urx = this.PageBox.URX;
					}

					ury = this.PageBox.URY - (double)(this.row * TileDefinition.TileSize) / this.PageImageBounds[3] * this.PageBox.Height;
					lly = ury - (TileDefinition.TileSize / (double)this.PageImageBounds[3] * this.PageBox.Height);
					if (lly < this.PageBox.LLY)
					{
						lly = this.PageBox.LLY;
					}

					break;
				}
				case 360:
				{				
					llx = this.PageBox.LLX + (double)(this.column * TileDefinition.TileSize) / this.PageImageBounds[2] * this.PageBox.Width;
					urx = llx + (TileDefinition.TileSize / (double)this.PageImageBounds[2] * this.PageBox.Width);
					if (urx > this.PageBox.URX)
					{
						urx = this.PageBox.URX;
					}

					ury = this.PageBox.URY - (double)(this.row * TileDefinition.TileSize) / this.PageImageBounds[3] * this.PageBox.Height;
					lly = ury - (TileDefinition.TileSize / (double)this.PageImageBounds[3] * this.PageBox.Height);
					if (lly < this.PageBox.LLY)
					{
						lly = this.PageBox.LLY;
					}

					break;
				}
				case 90:
				case -270:
				{				
					// On a quarter turn, the row steps along x by the image height and the column
					// steps upward along y by the image width.
					llx = this.PageBox.LLX + (double)(this.row * TileDefinition.TileSize) / this.PageImageBounds[3] * this.PageBox.Width;
					urx = llx + (TileDefinition.TileSize / (double)this.PageImageBounds[3] * this.PageBox.Width);
					if (urx > this.PageBox.URX)
					{
						urx = this.PageBox.URX;
					}

					lly = this.PageBox.LLY + (double)(this.column * TileDefinition.TileSize) / this.PageImageBounds[2] * this.PageBox.Height;
					ury = lly + (TileDefinition.TileSize / (double)this.PageImageBounds[2] * this.PageBox.Height);
					if (ury > this.PageBox.URY)
					{
						ury = this.PageBox.URY;
					}

					break;
				}
				case 180:
				case -180:
				{
					// A half turn measures columns leftward from the right edge and rows upward
					// from the bottom.
					urx = this.PageBox.URX - (double)(this.column * TileDefinition.TileSize) / this.PageImageBounds[2] * this.PageBox.Width;
					llx = urx - (TileDefinition.TileSize / (double)this.PageImageBounds[2] * this.PageBox.Width);
					if (llx < this.PageBox.LLX)
					{
						llx = this.PageBox.LLX;
					}

					lly = this.PageBox.LLY + (double)(this.row * TileDefinition.TileSize) / this.PageImageBounds[3] * this.PageBox.Height;
					ury = lly + TileDefinition.TileSize / (double)this.PageImageBounds[3] * this.PageBox.Height;
					if (ury > this.PageBox.URY)
					{
						ury = this.PageBox.URY;
					}

					break;
				}
				case 270:
				case -90:
				{				
					// A three-quarter turn measures columns downward from the top and rows
					// leftward from the right edge.
					ury = this.PageBox.URY - (double)(this.column * TileDefinition.TileSize) / this.PageImageBounds[2] * this.PageBox.Height;
					lly = ury - (TileDefinition.TileSize / (double)this.PageImageBounds[2] * this.PageBox.Height);
					if (lly < this.PageBox.LLY)
					{
						lly = this.PageBox.LLY;
					}

					urx = this.PageBox.URX - (double)(this.row * TileDefinition.TileSize) / this.PageImageBounds[3] * this.PageBox.Width;
					llx = urx - (TileDefinition.TileSize / (double)this.PageImageBounds[3] * this.PageBox.Width);
					if (llx < this.PageBox.LLX)
					{
						llx = this.PageBox.LLX;
					}

					break;
				}
			}

			this.TileBox = new PdfStandardRectangle(llx, lly, urx, ury);
		}

		public override string ToString()
		{			
			return string.Format("Tile Page {0}; Row: {1}; Column: {2}", this.pageID, this.row, this.column);
		}
	}
}
