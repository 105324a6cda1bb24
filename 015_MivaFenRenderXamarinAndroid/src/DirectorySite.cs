/*
 * Rasterizes outlines given in 24.8 fixed point into a list of pixel cells, each holding signed
 * cover and area from the line segments that cross it. FreeDomain moves to a point and
 * RemoveFunction draws a line from the last point into RenderLine, which splits the segment by
 * pixel rows and calls RenderScanline to split each piece by pixel columns. SetCell closes the
 * current cell when the pen enters another cell and tracks the cell bounds. CheckForm then sorts
 * the collected cells into per-row chains ordered by X, which SplitActivator returns by row.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DirectorySite
	{
		private XmlFileConverter        currentCell;            // cell being accumulated
		private ViewStream              cellFactory;            // supplies new cells
		private int                     lastX;                  // last point, X
		private int                     lastY;                  // last point, Y
		internal int                    pathCount;              // minimum cell X
		internal int                    idPosition;             // minimum cell Y

		internal int                    activeOptions;          // maximum cell X
		internal int                    sessionDisposed;        // maximum cell Y
		private bool                    sorted;                 // cells are sorted into rows, the next move starts a new outline

		private XmlFileConverter        tail;                   // cell list tail
		private XmlFileConverter        head;                   // cell list header
		private XmlFileConverter[]      rows;                   // cells sorted by row

		internal DirectorySite(ViewStream cellFactory)
		{
			// Sentinel list head at the out-of-range coordinate 32767; real cells begin at
			// head.activeOptions.
			this.head                   = new XmlFileConverter(32767, 32767, 0, 0);
			this.cellFactory            = cellFactory;
			this.rows                   = new XmlFileConverter[0];

			InsertStub();
		}

		internal bool SortCommand
		{
			get
			{
				return sorted;
			}
		}

		internal bool SelectCondition
		{
			get
			{
				// True only once SetCell has recorded a cell, because InsertStub resets the
				// minimum X to int.MaxValue.
				return pathCount != int.MaxValue;
			}
		}

		internal XmlFileConverter RegisterComponent
		{
			get
			{
				return head.activeOptions;
			}
		}

		/// <summary>
		/// Coordinates here are whole cell indexes; staying in the same cell keeps adding into
		/// currentCell, while moving creates a fresh zero cell from cellFactory.
		/// </summary>
		private void SetCell(int x, int y)
		{
			if (currentCell.handlerID != x || currentCell.wrapperHandle != y)
			{
				AddCurrentCell();

				currentCell      = cellFactory.ReplaceVector(x, y, 0, 0);

				if (x < pathCount)
				{
					pathCount       = x;
				}

				if (x > activeOptions)
				{
					activeOptions   = x;
				}

				if (y < idPosition)
				{
					idPosition      = y;
				}

				if (y > sessionDisposed)
				{
					sessionDisposed = y;
				}
			}
		}

		private void AddCurrentCell()
		{
			// A cell with zero cover and zero area adds nothing to coverage, so it is not linked
			// into the list.
			if (currentCell.fontHeader != 0 || currentCell.previousReason != 0)
			{
				tail.activeOptions      = currentCell;

				tail                    = currentCell;
			}
		}

		/// <summary>
		/// Accumulates one segment inside pixel row ey, where x1 and x2 are 24.8 fixed point and y1
		/// and y2 are the fractional Y within the row (0 to 256). Each cell gets cover dy and area
		/// (entry X fraction + exit X fraction) * dy.
		/// </summary>
		private void RenderScanline(int ey, int x1, int y1, int x2, int y2)
		{
			int         ex1  = x1 >> 8;
			int         ex2  = x2 >> 8;

			int         fx1  = x1 & 0xff;
			int         fx2  = x2 & 0xff;

			// A horizontal step adds no cover, so it only moves to the end cell.
			if (y1 == y2)
			{
				SetCell(ex2, ey);

				return;
			}

			int dy;

			if (ex1 == ex2)
			{
				dy = y2 - y1;

				currentCell.ExtractSelection(dy, (fx1 + fx2) * dy);
			}
			else
			{
				// Moving right, the first cell takes the share of dy needed to reach its right
				// edge, (256 - fx1) * dy / dx; moving left it reaches the left edge, fx1 * dy /
				// |dx|, and accum 0 makes the first area fx1 + 0.
				int	numerator       = (256 - fx1) * (y2 - y1);
				int	accum           = 256;

				int	d1, inc         = 1;

				d1                  = x2 - x1;

				if (d1 < 0)
				{
					numerator       = fx1 * (y2 - y1);
					accum           = 0;
					inc             = -1;
					d1              = -d1;
				}

				dy                  = numerator / d1;

				int	denominator, dxy;

				denominator         = numerator % d1;

				// C# % keeps the sign of the dividend, so a negative remainder is brought into
				// range by lowering the quotient: -7 / 2 gives -3 remainder -1, corrected to -4
				// remainder 1, the floor result.
				if (denominator < 0)
				{
					dy--;
					denominator += d1;
				}

				currentCell.ExtractSelection(dy, (fx1 + accum) * dy);

				ex1 += inc;
				SetCell(ex1, ey);

				y1                  += dy;

				if (ex1 != ex2)
				{
					// Each whole cell crossed receives 256 * dy / dx of vertical change, and the
					// remainder r is carried in denominator so leftover units are handed out one
					// at a time and the shares add up exactly.
					numerator       = 256 * (y2 - y1 + dy);
					dxy             = numerator / d1;
					int r           = numerator % d1;

					if (r < 0)
					{
						dxy--;
						r           += d1;
					}

					denominator     -= d1;

					while (ex1 != ex2)
					{
						dy          = dxy;
						denominator += r;

						if (denominator >= 0)
						{
							denominator -= d1;
							dy++;
						}

						currentCell.ExtractSelection(dy, 256 * dy);

						y1    += dy;

						ex1 += inc;
						SetCell(ex1, ey);
					}
				}

				// The last cell takes whatever dy is left, so rounding never loses or gains cover.
				dy    = y2 - y1;

				currentCell.ExtractSelection(dy, (fx2 + 256 - accum) * dy);
			}
		}

		private void RenderLine(int x1, int y1, int x2, int y2)
		{
			// Segments with |dx| of 0x400000 or more are halved recursively, keeping products such
			// as 256 * dx within int range.
			const int   ONE_HALF = 0x400000;
			int         dx       = x2 - x1;

			if (dx >= ONE_HALF || dx <= -ONE_HALF)
			{
				int     mid_x    = x1 + x2 >> 1;
				int     mid_y    = y1 + y2 >> 1;

				RenderLine(x1, y1, mid_x, mid_y);
				RenderLine(mid_x, mid_y, x2, y2);

				return;
			}

			int         dy  = y2 - y1;

			int         ix1 = y1 >> 8;
			int         ix2 = y2 >> 8;

			int         fx1 = y1 & 0xff;
			int         fx2 = y2 & 0xff;

			if (ix1 == ix2)
			{
				RenderScanline(ix1, x1, fx1, x2, fx2);

				return;
			}

			int         first   = 256;
			int         incr    = 1;
			int         p;

			// A vertical segment has the same X fraction throughout; fx is that fraction doubled,
			// so each cell's area is fx times its cover.
			if (dx == 0)
			{
				int     ix      = x1 >> 8;
				int     fx      = x1 - (ix << 8) << 1;

				first     = 256;

				if (dy < 0)
				{
					first = 0;
					incr  = -1;
				}

				p = first - fx1;

				currentCell.ExtractSelection(p, fx * p);

				ix1 += incr;
				SetCell(ix, ix1);

				// Interior rows are crossed fully: first is 256 going down and 0 going up, giving
				// cover +256 or -256.
				p       = first + first - 256;

				int     q = fx * p;

				while (ix1 != ix2)
				{
					// Each interior cell has just been created by SetCell, so its values are set
					// rather than added.
					currentCell.CheckBookmark(p, q);

					ix1 += incr;
					SetCell(ix, ix1);
				}

				p = fx2 - 256 + first;

				currentCell.ExtractSelection(p, fx * p);

				return;
			}

			int     numerator, denominator;

			numerator = (256 - fx1) * dx;
			first     = 256;

			if (dy < 0)
			{
				numerator = fx1 * dx;
				first     = 0;
				incr      = -1;
				dy        = -dy;
			}

			// p is the X advance, in 1/256 units, from the start point to the row boundary, and
			// point_a is X at that boundary.
			p = numerator / dy;

			denominator = numerator % dy;

			if (denominator < 0)
			{
				p--;
				denominator += dy;
			}

			int     point_a;

			point_a = x1 + p;

			RenderScanline(ix1, x1, fx1, point_a, first);

			ix1 += incr;
			SetCell(point_a >> 8, ix1);

			if (ix1 != ix2)
			{
				numerator = 256 * dx;

				// ex is the X advance per full row, 256 * dx / dy, with remainder r spread through
				// denominator as in RenderScanline.
				int     ex = numerator / dy;
				int     r = numerator % dy;

				if (r < 0)
				{
					ex--;
					r += dy;
				}

				denominator -= dy;

				int     point_b;

				while (ix1 != ix2)
				{
					p = ex;
					denominator += r;
					if (denominator >= 0)
					{
						denominator -= dy;
						p++;
					}

					point_b     = point_a + p;
					// Inside a full row Y runs from one edge to the other, from 256 - first to
					// first.
					RenderScanline(ix1, point_a, 256 - first, point_b, first);
					point_a     = point_b;

					ix1 += incr;
					SetCell(point_a >> 8, ix1);
				}
			}

			RenderScanline(ix1, point_a, 256 - first, x2, fx2);
		}

		/// <summary>
		/// Clears the cell list, the row table and the bounds so new outlines can start; the row
		/// array keeps its size.
		/// </summary>
		internal void InsertStub()
		{
			head.activeOptions      = null;
			tail                    = head;

			System.Array.Clear(rows, 0, rows.Length);

			currentCell             = cellFactory.ReplaceVector(32767, 32767, 0, 0);

			lastX                   = 0;
			lastY                   = 0;

			pathCount   = int.MaxValue;
			idPosition    = int.MaxValue;
			activeOptions     = int.MinValue;
			sessionDisposed = int.MinValue;

			sorted = false;
		}

		internal void FreeDomain(int x, int y)
		{
			// Moving after CheckForm starts over and drops the previously sorted cells.
			if (sorted)
			{
				InsertStub();
			}

			SetCell(x >> 8, y >> 8);

			lastX                   = x;
			lastY                   = y;
		}

		internal void RemoveFunction(int x, int y)
		{
			RenderLine(lastX, lastY, x, y);

			lastX                   = x;
			lastY                   = y;

			sorted = false;
		}


		internal void CheckForm()
		{
			if (sorted)
			{
				return;
			}

			// The cell still open is flushed first, or its contribution would be missing from the
			// rows.
			AddCurrentCell();

			// empty list condition
			if (head.activeOptions == null)
			{
				return;
			}

			// When the Y range runs from below zero to above zero, the method returns here and the
			// cells stay unsorted.
			if (sessionDisposed > 0 && idPosition < 0)
			{
				return;
			}

			// grow table if needed
			int     y_span  = sessionDisposed - idPosition + 1;
			// The row table only grows; a larger array from an earlier pass is reused and indexed
			// from idPosition.
			if (rows.Length < y_span)
			{
				rows   = new XmlFileConverter[y_span];
			}

			{
				XmlFileConverter     p, q;
				XmlFileConverter end = head.activeOptions;

				// sort each one into its own row
				for (p = end; p != null; p = p.activeOptions)
				{
					// Each row keeps a chain through pathCount in ascending X, and a new cell goes
					// before any cell with the same X.
					if (rows[p.wrapperHandle - idPosition] == null)
					{
						rows[p.wrapperHandle - idPosition] = p;
					}
					else
					{
						q = null;
						for (
							end = rows[p.wrapperHandle - idPosition];
							end != null && end.handlerID < p.handlerID;
							end = end.pathCount)
						{
							q = end;
						}
						if (q == null)
						{
							p.pathCount = end;
							rows[p.wrapperHandle - idPosition] = p;
						}
						else
						{
							q.pathCount = p;
							p.pathCount = end;
						}
					}
				}
			}

			sorted = true;
		}

		/// <summary>
		/// Returns the first cell of row y in X order, or null when no cell lies on that row.
		/// </summary>
		internal XmlFileConverter SplitActivator(uint y)
		{
			return rows[(uint)(y - idPosition)];
		}
	}
}
