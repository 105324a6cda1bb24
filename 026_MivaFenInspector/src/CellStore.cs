using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The cell store of the scanline rasterizer (PdfRasterizer): collects coverage cells for a path
	/// whose coordinates are fixed point with 8 fractional bits, 256 units per pixel, then buckets
	/// them by row. The renderer's cell store as part 016 holds it (RegistryService), with this
	/// part's cells (Cell: x, y, cover, area; row link left, list link right)
	/// taken from the shared pool (CellPool).
	/// </summary>
	internal class CellStore
	{
		private Cell currentCell;
		private CellPool pool;
		private int currentX;
		private int currentY;
		internal int minX;
		internal int minY;
		internal int maxX;
		internal int maxY;
		private bool sorted;
		private Cell lastCell;
		private Cell head;
		private Cell[] rows;

		internal CellStore(CellPool pool)
		{
			this.head = new Cell(Int16.MaxValue, Int16.MaxValue, 0, 0);
			this.pool = pool;
			this.rows = new Cell[0];

			this.Reset();
		}

		/// <summary>
		/// Whether the cells are sorted into rows; a new subpath then starts a new pass.
		/// </summary>
		internal bool Sorted
		{
			get
			{
				return this.sorted;
			}
		}

		/// <summary>
		/// Whether any cell position was set since the last reset (the bounds are then valid).
		/// </summary>
		internal bool HasCells
		{
			get
			{
				return this.minX != int.MaxValue;
			}
		}

		/// <summary>
		/// The first listed (non-empty) cell; null when there is none.
		/// </summary>
		internal Cell FirstCell
		{
			get
			{
				return this.head.right;
			}
		}

		private void SetCurCell(int x, int y)
		{
			// A new position flushes the current cell first. The same position keeps adding to it.
			if (this.currentCell.x != x || this.currentCell.y != y)
			{
				AddCurCell();
				this.currentCell = this.pool.Enqueue(x, y, 0, 0);

				// The bounds include every position visited, including cells that end up empty.
				if (x < this.minX)
				{
					this.minX = x;
				}
				if (x > this.maxX)
				{
					this.maxX = x;
				}
				if (y < this.minY)
				{
					this.minY = y;
				}
				if (y > this.maxY)
				{
					this.maxY = y;
				}
			}
		}

		private void AddCurCell()
		{
			// Cells whose cover and area are both zero add nothing, so they are left out of the
			// list.
			if (this.currentCell != this.lastCell && (this.currentCell.cover != 0 || this.currentCell.area != 0))
			{
				this.lastCell.right = this.currentCell;
				this.lastCell = this.currentCell;
			}
		}

		/// <summary>
		/// Adds the part of an edge inside cell row ey. x1 and x2 are full fixed-point values. y1
		/// and y2 are offsets within the row, from 0 to 256.
		/// </summary>
		private void RenderHorizontalLine(int ey, int x1, int y1, int x2, int y2)
		{
			int ex1 = x1 >> 8;
			int ex2 = x2 >> 8;
			int fx1 = x1 & 0xFF;
			int fx2 = x2 & 0xFF;

			// A flat piece adds no coverage. It only moves the current cell to the end column.
			if (y1 == y2)
			{
				this.SetCurCell(ex2, ey);
				return;
			}

			int delta;
			// When both ends fall in one cell, the area term is (fx1 + fx2) * dy. For example, fx1
			// = 64, fx2 = 192 and dy = 100 add 100 to the cover and 25600 to the area.
			if (ex1 == ex2)
			{
				delta = y2 - y1;
				this.currentCell.Change(delta, (fx1 + fx2) * delta);
				return;
			}

			// p / dx is the vertical travel until the edge reaches the first cell boundary. For a
			// leftward edge the boundary is at fraction 0, not 256.
			int p = (256 - fx1) * (y2 - y1);
			int first = 256;
			int incr = 1;
			int dx = x2 - x1;
			if (dx < 0)
			{
				p = fx1 * (y2 - y1);
				first = 0;
				incr = -1;
				dx = -dx;
			}

			delta = p / dx;
			int mod = p % dx;
			// C# division truncates toward zero, so a negative remainder is corrected to get floor
			// division. For example, -7 / 2 becomes -4 with remainder 1.
			if (mod < 0)
			{
				delta--;
				mod += dx;
			}

			this.currentCell.Change(delta, (fx1 + first) * delta);

			ex1 += incr;
			this.SetCurCell(ex1, ey);
			y1 += delta;

			if (ex1 != ex2)
			{
				// y1 has already moved by delta, so this is 256 times the whole dy. It is split
				// into a per-cell step lift plus a remainder rem.
				p = 256 * (y2 - y1 + delta);
				int lift = p / dx;
				int rem = p % dx;
				if (rem < 0)
				{
					lift--;
					rem += dx;
				}

				// Starting mod below zero makes the mod >= 0 test fire whenever the remainders add
				// up to one more unit. This spreads the extra units evenly, as in Bresenham
				// stepping.
				mod -= dx;

				while (ex1 != ex2)
				{
					delta = lift;
					mod += rem;
					if (mod >= 0)
					{
						mod -= dx;
						delta++;
					}

					// A cell crossed from edge to edge has 0 + 256 as its fraction sum, so the
					// area is 256 * delta.
					this.currentCell.Change(delta, 256 * delta);
					y1 += delta;
					ex1 += incr;
					this.SetCurCell(ex1, ey);
				}
			}

			// Whatever vertical travel is left goes to the final cell.
			delta = y2 - y1;
			this.currentCell.Change(delta, (fx2 + 256 - first) * delta);
		}

		private void RenderLine(int x1, int y1, int x2, int y2)
		{
			const int dx_limit = 16384 << 8;

			int dx = x2 - x1;

			if (dx >= dx_limit || dx <= -dx_limit)
			{
				int cx = (x1 + x2) >> 1;
				int cy = (y1 + y2) >> 1;
				this.RenderLine(x1, y1, cx, cy);
				this.RenderLine(cx, cy, x2, y2);
				return;
			}

			int dy = y2 - y1;

			int ey1 = y1 >> 8;
			int ey2 = y2 >> 8;

			// fy1 and fy2 are the offsets, 0 to 255, within the start and end rows.
			int fy1 = (y1) & 0xFF;
			int fy2 = (y2) & 0xFF;

			if (ey1 == ey2)
			{
				this.RenderHorizontalLine(ey1, x1, fy1, x2, fy2);
				return;
			}

			int incr = 1;
			int first;
			int delta;

			// A vertical edge stays in column ex. two_fx is (fx1 + fx2) with fx1 equal to fx2, so
			// it uses the same area form as RenderHorizontalLine.
			if (dx == 0)
			{
				int ex = x1 >> 8;
				int two_fx = (x1 - (ex << 8)) << 1;
				first = 256;
				if (dy < 0)
				{
					first = 0;
					incr = -1;
				}

				delta = first - fy1;
				this.currentCell.Change(delta, two_fx * delta);

				ey1 += incr;
				this.SetCurCell(ex, ey1);

				// This is +256 per middle row going down (first = 256) and -256 going up (first =
				// 0).
				delta = first + first - 256;

				int area = two_fx * delta;
				while (ey1 != ey2)
				{
					// Each middle cell was just created by SetCurCell with zero values, so setting
					// them equals adding.
					this.currentCell.Set(delta, area);
					ey1 += incr;
					this.SetCurCell(ex, ey1);
				}

				delta = fy2 - 256 + first;
				this.currentCell.Change(delta, two_fx * delta);

				return;
			}

			// This is the x travel until the edge reaches the first row boundary, as a share of
			// dx.
			int p = (256 - fy1) * dx;
			first = 256;
			if (dy < 0)
			{
				p = fy1 * dx;
				first = 0;
				incr = -1;
				dy = -dy;
			}

			delta = p / dy;
			int mod = p % dy;
			if (mod < 0)
			{
				delta--;
				mod += dy;
			}

			int xFrom = x1 + delta;

			// The first row runs from fy1 to the boundary it leaves by: 256 going down, 0 going
			// up.
			this.RenderHorizontalLine(ey1, x1, fy1, xFrom, first);

			ey1 += incr;
			this.SetCurCell(xFrom >> 8, ey1);

			if (ey1 != ey2)
			{
				// The x step per full row is 256 * dx / dy, spread with lift and rem the same way
				// as in RenderHorizontalLine.
				p = 256 * dx;
				int lift = p / dy;
				int rem = p % dy;
				if (rem < 0)
				{
					lift--;
					rem += dy;
				}
				mod -= dy;

				while (ey1 != ey2)
				{
					delta = lift;
					mod += rem;
					if (mod >= 0)
					{
						mod -= dy;
						delta++;
					}

					int xTo = xFrom + delta;

					// Middle rows are entered at the opposite boundary (256 - first) and left at
					// first.
					this.RenderHorizontalLine(ey1, xFrom, 256 - first, xTo, first);

					xFrom = xTo;

					ey1 += incr;
					this.SetCurCell(xFrom >> 8, ey1);
				}
			}

			this.RenderHorizontalLine(ey1, xFrom, 256 - first, x2, fy2);
		}

		/// <summary>
		/// Starts a subpath at fixed-point x, y. If the cells were already sorted, that pass is
		/// discarded first.
		/// </summary>
		internal void MoveTo(int x, int y)
		{
			if (this.sorted)
			{
				this.Reset();
			}
			this.SetCurCell(x >> 8, y >> 8);
			this.currentX = x;
			this.currentY = y;
		}

		internal void LineTo(int x, int y)
		{
			this.RenderLine(this.currentX, this.currentY, x, y);
			this.currentX = x;
			this.currentY = y;
			// Any new edge makes the sorted rows stale.
			this.sorted = false;
		}

		internal void Reset()
		{
			this.head.right = null;
			this.lastCell = this.head;
			for (int i = 0; i < this.rows.Length; i++)
			{
				this.rows[i] = null;
			}
			this.currentCell = this.pool.Enqueue(Int16.MaxValue, Int16.MaxValue, 0, 0);
			this.currentX = 0;
			this.currentY = 0;
			// The bounds start inverted so the first cell sets all four.
			this.minX = int.MaxValue;
			this.minY = int.MaxValue;
			this.maxX = int.MinValue;
			this.maxY = int.MinValue;
			this.sorted = false;
		}

		/// <summary>
		/// Buckets the listed cells by row, each bucket being an X-ascending list through
		/// left. It does nothing again until new edges arrive.
		/// </summary>
		internal void SortCells()
		{
			if (this.sorted)
			{
				return;
			}

			// Flushes the current cell so the last cell of the path is counted.
			this.AddCurCell();

			if (this.head.right == null)
			{
				return;
			}

			var cellCount = this.maxY - this.minY + 1;

			if (this.rows.Length < cellCount)
			{
				this.rows = new Cell[cellCount];
			}
			Array.Clear(this.rows, 0, this.rows.Length);

			for (Cell cell = this.head.right; cell != null; cell = cell.right)
			{
				// Insertion sort by x; a row's first cell drops the row link of an earlier sort.
				if (this.rows[cell.y - this.minY] == null)
				{
					cell.left = null;
					this.rows[cell.y - this.minY] = cell;
				}
				else
				{
					Cell tester = this.rows[cell.y - this.minY];
					Cell storage = null;

					while (tester != null && tester.x < cell.x)
					{
						storage = tester;
						tester = tester.left;
					}

					if (storage == null)
					{
						cell.left = tester;
						this.rows[cell.y - this.minY] = cell;
					}
					else
					{
						storage.left = cell;
						cell.left = tester;
					}
				}
			}

			this.sorted = true;
		}

		/// <summary>
		/// The cells of absolute row y, x ascending; the rows must be sorted and y between the
		/// first and last row. A row with no cells gives null.
		/// </summary>
		internal Cell GetRow(uint y)
		{
			return this.rows[y - minY];
		}
	}
}
