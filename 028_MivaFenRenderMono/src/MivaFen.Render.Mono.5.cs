/*
 * Turns polygon outlines into anti-aliased coverage and writes it to strip surfaces. StreamScope
 * takes move and line calls in 24.8 fixed-point coordinates and splits each edge into pixel cells,
 * each holding a signed cover and area. It chains the non-empty cells in creation order, and after
 * JoinToolbox it groups them into per-row lists sorted by x that EnableMenu hands out. Database is
 * that cell. VectorType, MenuItemStream and ToolbarConverter are ContextLayout targets for int
 * pixels, three-byte pixels and an 8-bit gray mask; they shift coordinates by the surface bounds,
 * then pass each row to the inherited previousOutput or copy covers straight into the mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class VectorType : ContextLayout
    {
        private PdfStripRenderingSurface<int> surface;

        internal VectorType(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void CopyNetwork(ConfigDesigner scanline)
        {
            int y = scanline.DeployControl;
            // Spans are read from nextQuery at indices 1 through the count SelectNode returns, so
            // index 0 is not read here.
            for (int count = scanline.SelectNode(), i = 1 ; i <= count; i++)
            {
                ProjectProvider span = scanline.nextQuery[i];
                // Each span supplies its start x, its length and the offset of its first cover
                // byte in scanline.fontToken; row and column are made relative to the surface
                // bounds.
                previousOutput.ReduceTreeNode(surface.Bitmap[y - surface.Bounds.Y1], span.dataEnabled - surface.Bounds.X1, span.wrapperDisposed, scanline.childMessage, scanline.fontToken, span.wrapperHandle);
            }
        }

        internal override void RegisterTemplate(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			previousOutput.ReduceTreeNode(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1, length, colors, colorOffset, covers, coverOffset);
		}

        internal override void ListRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            int[][] sourceRows = (source as PdfStripRenderingSurface<int>).Bitmap;
            int maskOffset = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // Without a mask, one row of 0xFF covers as wide as the source stands in, and maskStep
            // 0 makes every destination row reuse it from offset 0.
            if (mask == null)
            {
                maskX = 0;
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 0xFF;
                }
            }
            else
            {
                // With a mask, row i of the mask bitmap pairs with destination row i and is read
                // from sourceX.
                maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int i = 0; i < height; i++)
            {
                previousOutput.ReduceTreeNode(surface.Bitmap[i + destY - surface.Bounds.Y1], destX - surface.Bounds.X1, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX, maskRows[i * maskStep], maskOffset);
            }
        }
    }

    internal class MenuItemStream : ContextLayout
	{
		private PdfStripRenderingSurface<byte> surface;

		/// <summary>
		/// Scratch space for RegisterTemplate: four bytes per pixel for at most MaxPixelCount
		/// (65536) pixels, allocated once per instance.
		/// </summary>
		private byte[] colorBuffer;

        private const int MaxPixelCount = 256 * 256;
		
		internal MenuItemStream(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			colorBuffer = new byte[4 * MaxPixelCount];
		}

		internal override void CopyNetwork(ConfigDesigner scanline)
		{
			int y = scanline.DeployControl;
			for (int count = scanline.SelectNode(), i = 1 ; i <= count; i++)
			{
				ProjectProvider span = scanline.nextQuery[i];
				// Destination columns are scaled by 3 because each pixel of this byte surface
				// takes three bytes.
				previousOutput.BatchBuildStub(surface.Bitmap[y - surface.Bounds.Y1], (span.dataEnabled - surface.Bounds.X1) * 3, span.wrapperDisposed, scanline.childMessage, scanline.fontToken, span.wrapperHandle);
			}
		}

		internal override void RegisterTemplate(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			// Each packed int is split with its high byte going to byte 3 and the rest to bytes 0,
			// 1, 2; for example, 0x80FF2010 becomes FF 20 10 80.
			for (int i = 0; i < length; i++)
			{
				colorBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				colorBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				colorBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				colorBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			previousOutput.BatchBuildStub(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, length, colorBuffer, 0, covers, coverOffset);
		}

		internal override void ListRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskOffset = sourceX;
			int maskStep = 0;
			byte[][] maskRows;
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 0xFF;
                }
			}
			else
			{
				maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int i = 0; i < height; i++)
			{
				// Source pixels are four bytes wide here, while destination pixels are three,
				// hence sourceX * 4 against (destX - X1) * 3.
				previousOutput.BatchBuildStub(surface.Bitmap[i + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 3, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[i * maskStep], maskOffset);
			}
		}
	}

    /// <summary>
    /// A rasterizer cell: dataEnabled and wrapperDisposed are its cell x and y, wrapperHandle is
    /// the signed cover and wrapperList is the signed area. variableID chains cells in commit
    /// order, and address links the cells of one row after sorting.
    /// </summary>
    internal class Database
	{
		internal int dataEnabled;

		internal int wrapperDisposed;

		internal int wrapperHandle;

		internal int wrapperList;

		internal Database address;

		internal Database previousOutput;

		internal Database variableID;

		internal Database(int x, int y, int cover, int area)
		{
			dataEnabled = x;
			wrapperDisposed = y;
			wrapperList = area;
			wrapperHandle = cover;
		}

		internal void RegisterTemplate(int x, int y, int cover, int area)
		{
			dataEnabled = x;
			wrapperDisposed = y;
			wrapperList = area;
			wrapperHandle = cover;
		}

		internal void ListRegistry(int x, int y)
		{
			dataEnabled = x;
			wrapperDisposed = y;
		}

		/// <summary>
		/// Overwrites rather than adds; StreamScope calls it only on a cell that SetCurrentCell has
		/// just requested with zero cover and area.
		/// </summary>
		internal void UnregisterView(int cover, int area)
		{
			wrapperList = area;
			wrapperHandle = cover;
		}

		/// <summary>
		/// Accumulates, so several edge pieces that fall in one cell sum their contributions.
		/// </summary>
		internal void AddOptions(int cover, int area)
		{
			wrapperList += area;
			wrapperHandle += cover;
		}
	}

    internal class ToolbarConverter : ContextLayout
	{
		private PdfGray8RenderingSurface surface;

		internal ToolbarConverter(PdfGray8RenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface AddOptions()
		{
			return surface;
		}

		internal override void CopyNetwork(ConfigDesigner scanline)
		{
			int y = scanline.DeployControl;
			for (int count = scanline.SelectNode(), i = 1 ; i <= count; i++)
			{
				ProjectProvider span = scanline.nextQuery[i];
				// Cover bytes are copied unchanged with no blending; since both arrays hold bytes,
				// the BlockCopy count equals the span length in pixels.
				Buffer.BlockCopy(scanline.fontToken, span.wrapperHandle, surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.dataEnabled - surface.Bounds.X1), span.wrapperDisposed);
			}
		}
	}

    /// <summary>
    /// Works in 24.8 fixed point: x &gt;&gt; 8 is the cell and x &amp; 255 the fraction within it,
    /// so 256 units make one pixel.
    /// </summary>
    internal class StreamScope
	{
		private Database currentCell;

		private SelectionFactory cellFactory;

		private int currentX;

		private int currentY;

		/// <summary>
		/// address, previousOutput, variableID and timerList track the minimum x, minimum y,
		/// maximum x and maximum y of the cells entered.
		/// </summary>
		internal int address;

		internal int previousOutput;

		internal int variableID;

		internal int timerList;

		private bool sorted;

		private Database lastCell;

		/// <summary>
		/// Sentinel head of the committed-cell chain; only its variableID link is read.
		/// </summary>
		private Database firstCell;

        private Database[] sortedRows;
		
    	internal StreamScope(SelectionFactory cellFactory)
		{
            firstCell = new Database(32767, 32767, 0, 0);
			this.cellFactory = cellFactory;
			sortedRows = new Database[0];
			SelectMenu();
		}

		internal bool UpdateDialog
		{
			get
			{
				return sorted;
			}
		}

		internal bool ReduceClient
		{
			get
			{
				// True once any cell has been entered, because the minimum x then leaves
				// int.MaxValue.
				return ! (address == int.MaxValue);
			}
		}

		internal Database BuildNetwork
		{
			get
			{
				return firstCell.variableID;
			}
		}

		private void SetCurrentCell(int x, int y)
		{
			// Only a change of cell commits the old one; bounds grow for every cell entered, even
			// one that stays empty, so some sorted rows may be null.
			if (currentCell.dataEnabled != x || currentCell.wrapperDisposed != y)
			{
				AddCurrentCell();
				currentCell = cellFactory.SavePage(x, y, 0, 0);
				if (x < address)
				{
					address = x;
				}
				if (x > variableID)
				{
					variableID = x;
				}
				if (y < previousOutput)
				{
					previousOutput = y;
				}
				if (y > timerList)
				{
					timerList = y;
				}
			}
		}

		private void AddCurrentCell()
		{
			// Empty cells are dropped, and the lastCell check keeps a cell from being linked twice
			// when it is committed again.
			if (currentCell != lastCell && (currentCell.wrapperList != 0 || currentCell.wrapperHandle != 0))
			{
				lastCell.variableID = currentCell;
				lastCell = currentCell;
			}
		}

		/// <summary>
		/// Spreads the vertical change from y1 to y2 (fractions 0 to 256 within row cellY) across
		/// the cells between x1 and x2, giving each cell cover dy and area (entry plus exit x
		/// fraction) times dy.
		/// </summary>
		private void RenderHorizontalLine(int cellY, int x1, int y1, int x2, int y2)
		{
			int cellX1 = x1 >> 8;
			int cellX2 = x2 >> 8;
			int fractionX1 = x1 & 255;
			int fractionX2 = x2 & 255;
			if (y1 == y2)
			{
				SetCurrentCell(cellX2, cellY);
				return;
			}
			int delta;
			if (cellX1 == cellX2)
			{
				delta = y2 - y1;
				currentCell.AddOptions(delta, (fractionX1 + fractionX2) * delta);
				return;
			}
			// p is dy scaled by the x distance to the first cell border: 256 minus the fraction
			// when going right, or the fraction itself when going left, where first becomes 0 and
			// step becomes -1.
			int p = (256 - fractionX1) * (y2 - y1);
			int first = 256;
			int step = 1;
			int dx = x2 - x1;
			if (dx < 0)
			{
				p = fractionX1 * (y2 - y1);
				first = 0;
				step = -1;
				dx = -dx;
			}
			delta = p / dx;
			int lift;
			int remainder = p % dx;
			// Floors the division for negative p so the remainder stays in 0 to dx-1.
			if (remainder < 0)
			{
				delta--;
				remainder += dx;
			}
			currentCell.AddOptions(delta, (fractionX1 + first) * delta);
			cellX1 += step;
			SetCurrentCell(cellX1, cellY);
			y1 += delta;
			if (cellX1 != cellX2)
			{
				// y1 already includes the first delta, so this is 256 times the full dy; lift and
				// modulo give dy per whole cell, and the remainder carries the fractions.
				p = 256 * (y2 - y1 + delta);
				lift = p / dx;
				int modulo = p % dx;
				if (modulo < 0)
				{
					lift--;
					modulo += dx;
				}
				remainder -= dx;
				// Example: x1 = 0x180, x2 = 0x380 and dy = 256 give dx = 512, 64 for the first
				// cell, lift 128 with modulo 0 for cell 2, and 64 left over for the last cell,
				// summing to 256.
				while (cellX1 != cellX2)
				{
					delta = lift;
					remainder += modulo;
					if (remainder >= 0)
					{
						remainder -= dx;
						delta++;
					}
					currentCell.AddOptions(delta, 256 * delta);
					y1 += delta;
					cellX1 += step;
					SetCurrentCell(cellX1, cellY);
				}
			}
			// The last cell takes whatever dy is left, so rounding never loses cover.
			delta = y2 - y1;
			currentCell.AddOptions(delta, (fractionX2 + 256 - first) * delta);
		}

		private void RenderLine(int x1, int y1, int x2, int y2)
		{
			// Lines with |dx| of 4 << 20 (16384 pixels) or more are halved recursively, keeping
			// 256 * dx below 2^30 so the products stay within int range.
			int limit = 4 << 20;
			int dx = x2 - x1;
			if (dx >= limit || dx <= -limit)
			{
				int middleX = (x1 + x2) >> 1;
				int middleY = (y1 + y2) >> 1;
				RenderLine(x1, y1, middleX, middleY);
				RenderLine(middleX, middleY, x2, y2);
				return;
			}
			int nextX, dy = y2 - y1;
			int cellY1 = y1 >> 8;
			int cellY2 = y2 >> 8;
			int fractionY1 = y1 & 255;
			int fractionY2 = y2 & 255;
			if (cellY1 == cellY2)
			{
				RenderHorizontalLine(cellY1, x1, fractionY1, x2, fractionY2);
				return;
			}
			int delta, step = 1;
			int x, first;
			// Vertical line: every cell lies in one column, so area is twice the x fraction times
			// the cover, and whole middle rows get a cover of +256 or -256.
			if (dx == 0)
			{
				int cellX = x1 >> 8;
				int twoFractionX = ((x1 - (cellX << 8)) << 1);
				first = 256;
				if (dy < 0)
				{
					first = 0;
					step = -1;
				}
				delta = first - fractionY1;
				currentCell.AddOptions(delta, twoFractionX * delta);
				cellY1 += step;
				SetCurrentCell(cellX, cellY1);
				delta = first + first - 256;
				int area = twoFractionX * delta;
				while (cellY1 != cellY2)
				{
					currentCell.UnregisterView(delta, area);
					cellY1 += step;
					SetCurrentCell(cellX, cellY1);
				}
				delta = fractionY2 - 256 + first;
				currentCell.AddOptions(delta, twoFractionX * delta);
				return;
			}
			// p / dy is the x travel until the line reaches the first row border, floored for
			// negative dx.
			int p = (256 - fractionY1) * dx;
			first = 256;
			if (dy < 0)
			{
				p = fractionY1 * dx;
				first = 0;
				step = -1;
				dy = -dy;
			}
			delta = p / dy;
			int remainder = p % dy;
			if (remainder < 0)
			{
				delta--;
				remainder += dy;
			}
			x = x1 + delta;
			RenderHorizontalLine(cellY1, x1, fractionY1, x, first);
			cellY1 += step;
			SetCurrentCell(x >> 8, cellY1);
			if (cellY1 != cellY2)
			{
				p = 256 * dx;
				int lift = p / dy;
				int modulo = p % dy;
				if (modulo < 0)
				{
					lift--;
					modulo += dy;
				}
				remainder -= dy;
				while (cellY1 != cellY2)
				{
					delta = lift;
					remainder += modulo;
					if (remainder >= 0)
					{
						remainder -= dy;
						delta++;
					}
					nextX = x + delta;
					// Each whole row is crossed from border to border, entering at 256 - first and
					// leaving at first.
					RenderHorizontalLine(cellY1, x, 256 - first, nextX, first);
					x = nextX;
					cellY1 += step;
					SetCurrentCell(x >> 8, cellY1);
				}
			}
			RenderHorizontalLine(cellY1, x, 256 - first, x2, fractionY2);
		}

		internal void SelectMenu()
		{
			firstCell.variableID = null;
			lastCell = firstCell;
			Array.Clear(sortedRows, 0, sortedRows.Length);
			currentCell = cellFactory.SavePage(32767, 32767, 0, 0);
			currentX = 0;
			currentY = 0;
			address = int.MaxValue;
			previousOutput = int.MaxValue;
			variableID = int.MinValue;
			timerList = int.MinValue;
			sorted = false;
		}

		/// <summary>
		/// Starts a new subpath at the point without adding cover; calling it after JoinToolbox
		/// discards all cells first.
		/// </summary>
		internal void GenerateXmlFile(int x, int y)
		{
			if (sorted)
			{
				SelectMenu();
			}
			SetCurrentCell(x >> 8, y >> 8);
			currentX = x;
			currentY = y;
		}

		internal void SortEditor(int x, int y)
		{
			// Draws from the previous point to this one, so GenerateXmlFile must have set the
			// start point.
			RenderLine(currentX, currentY, x, y);
			currentX = x;
			currentY = y;
			sorted = false;
		}

		internal void JoinToolbox()
		{
			if (sorted)
			{
				return;
			}
			AddCurrentCell();
			if (firstCell.variableID == null)
			{
				return;
			}
			if (timerList > 0 && previousOutput < 0)
			{
				return;
			}
			// Rows span from the minimum to the maximum y inclusive; the array only grows and is
			// cleared before reuse.
			int rowCount = timerList - previousOutput + 1;
			if (sortedRows.Length < rowCount)
			{
				sortedRows = new Database[rowCount];
			}
			Array.Clear(sortedRows, 0, sortedRows.Length);
			// Insertion sort per row through address: a cell goes before the first cell whose x is
			// not less than its own, so x values 5, 2, 5 give 2, then the second 5, then the first
			// 5.
			for (Database previous, current, cell = firstCell.variableID ; cell != null; cell = cell.variableID)
			{
				if (sortedRows[cell.wrapperDisposed - previousOutput] == null)
				{
					cell.address = null;
					sortedRows[cell.wrapperDisposed - previousOutput] = cell;
					continue;
				}
				previous = null;
				current = sortedRows[cell.wrapperDisposed - previousOutput];
				while (current != null && current.dataEnabled < cell.dataEnabled)
				{
					previous = current;
					current = current.address;
				}
				if (previous == null)
				{
					cell.address = current;
					sortedRows[cell.wrapperDisposed - previousOutput] = cell;
				}
				else
				{
					previous.address = cell;
					cell.address = current;
				}
			}
			sorted = true;
		}

		internal Database EnableMenu(uint y)
		{
			// The index is y minus the minimum row, and a row with no committed cell returns null.
			return sortedRows[(int) (y - previousOutput)];
		}
	}
}
