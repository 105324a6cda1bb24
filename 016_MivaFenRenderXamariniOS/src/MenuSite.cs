/*
 * Accumulates per-cell cover and area for polygon outlines in 24.8 fixed point, where value >> 8
 * is the cell and value & 255 the subpixel. RenderLine splits each line into cell rows and
 * RenderScanLine splits each row into cells. Cells with nonzero contribution are chained from
 * headCell through firstId, and SplitQueue then buckets them into per-row lists sorted by x and
 * linked through address. The address, childPath, firstId and userDataCount fields hold the min x,
 * min y, max x and max y cell seen.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS
{
	internal class MenuSite
	{
		private BookmarkResolver currentCell;
		private ClientConverter cellFactory;
		private int currentX;
		private int currentY;
		internal int address;
		internal int childPath;
		internal int firstId;
		internal int userDataCount;
		private bool sorted;
		private BookmarkResolver lastCell;
		private BookmarkResolver headCell;
		private BookmarkResolver[] sortedRows;
		internal MenuSite(ClientConverter cellFactory)
		{
			this.headCell = new BookmarkResolver(32767, 32767, 0, 0);
			this.cellFactory = cellFactory;
			this.sortedRows = new BookmarkResolver[0];
			this.CloseMenuItem();
		}
		internal bool JoinToolbar
		{
			get
			{
				return this.sorted;
			}
		}
		internal bool FormatPackage
		{
			get
			{
				return this.address != 2147483647;
			}
		}
		internal BookmarkResolver BatchBuildVector
		{
			get
			{
				return this.headCell.firstId;
			}
		}
		private void SetCurrentCell(int cellX, int cellY)
		{
			// Switching cells commits the old one and widens the bounds; the bounds grow for every
			// cell visited, even ones left with no cover or area.
			if (this.currentCell.wrapperHeader != cellX || this.currentCell.syncObjectCollection != cellY)
			{
				this.AddCurrentCell();
				this.currentCell = this.cellFactory.AttachDevice(cellX, cellY, 0, 0);
				if (cellX < this.address)
				{
					this.address = cellX;
				}
				if (cellX > this.firstId)
				{
					this.firstId = cellX;
				}
				if (cellY < this.childPath)
				{
					this.childPath = cellY;
				}
				if (cellY > this.userDataCount)
				{
					this.userDataCount = cellY;
				}
			}
		}
		private void AddCurrentCell()
		{
			// Empty cells never enter the list, and the lastCell check keeps the cell already at
			// the tail from being linked to itself.
			if (this.currentCell != this.lastCell && (this.currentCell.rootQuery != 0 || this.currentCell.urlCount != 0))
			{
				this.lastCell.firstId = this.currentCell;
				this.lastCell = this.currentCell;
			}
		}
		private void RenderScanLine(int cellY, int x1, int fracY1, int x2, int fracY2)
		{
			int cellX1 = x1 >> 8;
			int cellX2 = x2 >> 8;
			int fracX1 = x1 & 255;
			int fracX2 = x2 & 255;
			if (fracY1 == fracY2)
			{
				this.SetCurrentCell(cellX2, cellY);
				return;
			}
			int delta;
			if (cellX1 == cellX2)
			{
				// When both ends are in one cell, cover is the y change and area is (fracX1 +
				// fracX2) times it, which is twice the mean x times dy.
				delta = fracY2 - fracY1;
				this.currentCell.ExtractTreeNode(delta, (fracX1 + fracX2) * delta);
				return;
			}
			// The segment crosses cells, so p / dx gives the y change up to the first vertical
			// cell border, and the remainder drives a DDA for the rest.
			int p = (256 - fracX1) * (fracY2 - fracY1);
			int first = 256;
			int dx;
			int step = 1;
			dx = x2 - x1;
			if (dx < 0)
			{
				p = fracX1 * (fracY2 - fracY1);
				first = 0;
				step = -1;
				dx = -dx;
			}
			delta = p / dx;
			int lift;
			int remainder = p % dx;
			// C# division truncates toward zero, so a negative remainder is corrected to floor
			// division: p = -7 and dx = 3 give delta -2 and remainder -1, which become -3 and 2.
			if (remainder < 0)
			{
				delta--;
				remainder += dx;
			}
			this.currentCell.ExtractTreeNode(delta, (fracX1 + first) * delta);
			cellX1 += step;
			this.SetCurrentCell(cellX1, cellY);
			fracY1 += delta;
			if (cellX1 != cellX2)
			{
				// Here fracY2 - fracY1 + delta is the segment's whole y change, so each full
				// column adds 256 * dy / dx. Lift and mod are that step and its remainder, and the
				// running remainder adds one extra unit whenever it wraps.
				p = 256 * (fracY2 - fracY1 + delta);
				lift = p / dx;
				int mod = p % dx;
				if (mod < 0)
				{
					lift--;
					mod += dx;
				}
				remainder -= dx;
				while (cellX1 != cellX2)
				{
					delta = lift;
					remainder += mod;
					if (remainder >= 0)
					{
						remainder -= dx;
						delta++;
					}
					this.currentCell.ExtractTreeNode(delta, 256 * delta);
					fracY1 += delta;
					cellX1 += step;
					this.SetCurrentCell(cellX1, cellY);
				}
			}
			delta = fracY2 - fracY1;
			this.currentCell.ExtractTreeNode(delta, (fracX2 + 256 - first) * delta);
		}
		private void RenderLine(int x1, int y1, int x2, int y2)
		{
			// 4194304 is 2^22, so longer lines are halved recursively to keep products such as 256
			// * dx within int.
			int dxLimit = 4194304;
			int dx = x2 - x1;
			if (dx >= dxLimit || dx <= -dxLimit)
			{
				int midX = x1 + x2 >> 1;
				int midY = y1 + y2 >> 1;
				this.RenderLine(x1, y1, midX, midY);
				this.RenderLine(midX, midY, x2, y2);
				return;
			}
			int dy = y2 - y1;
			int cellY1 = y1 >> 8;
			int cellY2 = y2 >> 8;
			int fracY1 = y1 & 255;
			int fracY2 = y2 & 255;
			if (cellY1 == cellY2)
			{
				this.RenderScanLine(cellY1, x1, fracY1, x2, fracY2);
				return;
			}
			int step = 1;
			int area;
			int xFrom;
			int remainder;
			int p;
			int lift;
			int first;
			int delta;
			int xTo;
			if (dx == 0)
			{
				int cellX = x1 >> 8;
				int twoFracX = x1 - (cellX << 8) << 1;
				first = 256;
				if (dy < 0)
				{
					first = 0;
					step = -1;
				}
				delta = first - fracY1;
				this.currentCell.ExtractTreeNode(delta, twoFracX * delta);
				cellY1 += step;
				this.SetCurrentCell(cellX, cellY1);
				delta = first + first - 256;
				area = twoFracX * delta;
				while (cellY1 != cellY2)
				{
					this.currentCell.ClearDockingPane(delta, area);
					cellY1 += step;
					this.SetCurrentCell(cellX, cellY1);
				}
				delta = fracY2 - 256 + first;
				this.currentCell.ExtractTreeNode(delta, twoFracX * delta);
				return;
			}
			// In the general case the first row takes the x change up to its y border, and middle
			// rows step x by 256 * dx / dy with the same floor correction.
			p = (256 - fracY1) * dx;
			first = 256;
			if (dy < 0)
			{
				p = fracY1 * dx;
				first = 0;
				step = -1;
				dy = -dy;
			}
			delta = p / dy;
			remainder = p % dy;
			if (remainder < 0)
			{
				delta--;
				remainder += dy;
			}
			xFrom = x1 + delta;
			this.RenderScanLine(cellY1, x1, fracY1, xFrom, first);
			cellY1 += step;
			this.SetCurrentCell(xFrom >> 8, cellY1);
			if (cellY1 != cellY2)
			{
				p = 256 * dx;
				lift = p / dy;
				int mod = p % dy;
				if (mod < 0)
				{
					lift--;
					mod += dy;
				}
				remainder -= dy;
				while (cellY1 != cellY2)
				{
					delta = lift;
					remainder += mod;
					if (remainder >= 0)
					{
						remainder -= dy;
						delta++;
					}
					xTo = xFrom + delta;
					this.RenderScanLine(cellY1, xFrom, 256 - first, xTo, first);
					xFrom = xTo;
					cellY1 += step;
					this.SetCurrentCell(xFrom >> 8, cellY1);
				}
			}
			this.RenderScanLine(cellY1, xFrom, 256 - first, x2, fracY2);
		}
		internal void CloseMenuItem()
		{
			this.headCell.firstId = null;
			this.lastCell = this.headCell;
			Array.Clear(this.sortedRows, 0, this.sortedRows.Length);
			this.currentCell = this.cellFactory.AttachDevice(32767, 32767, 0, 0);
			this.currentX = 0;
			this.currentY = 0;
			this.address = 2147483647;
			this.childPath = 2147483647;
			this.firstId = -2147483648;
			this.userDataCount = -2147483648;
			this.sorted = false;
		}
		internal void RegisterActivity(int x, int y)
		{
			if (this.sorted)
			{
				this.CloseMenuItem();
			}
			this.SetCurrentCell(x >> 8, y >> 8);
			this.currentX = x;
			this.currentY = y;
		}
		internal void DisconnectClient(int x, int y)
		{
			this.RenderLine(this.currentX, this.currentY, x, y);
			this.currentX = x;
			this.currentY = y;
			this.sorted = false;
		}
		internal void SplitQueue()
		{
			if (this.sorted)
			{
				return;
			}
			this.AddCurrentCell();
			if (this.headCell.firstId == null)
			{
				return;
			}
			// The row count is checked in long arithmetic; if it would overflow int, the cells
			// stay unsorted.
			if ((long)this.userDataCount - this.childPath + 1 > int.MaxValue)
			{
				return;
			}
			int rowCount = this.userDataCount - this.childPath + 1;
			if (this.sortedRows.Length < rowCount)
			{
				this.sortedRows = new BookmarkResolver[rowCount];
			}
			Array.Clear(this.sortedRows, 0, this.sortedRows.Length);
			for (BookmarkResolver cell = this.headCell.firstId; cell != null; cell = cell.firstId)
			{
				// Insertion keeps each row sorted by x, and a cell goes before the first existing
				// cell whose x is greater than or equal to its own.
				if (this.sortedRows[cell.syncObjectCollection - this.childPath] == null)
				{
					cell.address = null;
					this.sortedRows[cell.syncObjectCollection - this.childPath] = cell;
				}
				else
				{
					BookmarkResolver previous = null;
					BookmarkResolver current;
					for (current = this.sortedRows[cell.syncObjectCollection - this.childPath]; current != null && current.wrapperHeader < cell.wrapperHeader; current = current.address)
					{
						previous = current;
					}
					if (previous == null)
					{
						cell.address = current;
						this.sortedRows[cell.syncObjectCollection - this.childPath] = cell;
					}
					else
					{
						previous.address = cell;
						cell.address = current;
					}
				}
			}
			this.sorted = true;
		}
		internal BookmarkResolver SelectDevice(uint cellY)
		{
			// The cast keeps only the low 32 bits of the ulong difference, so the offset stays
			// right across the sign boundary: cellY (uint)(-3) with childPath -5 gives 2.
			return this.sortedRows[(int)((ulong)cellY - (ulong)((long)this.childPath))];
		}
	}
}
