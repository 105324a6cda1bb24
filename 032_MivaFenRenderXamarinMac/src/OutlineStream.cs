/*
 * Rasterizes outlines into coverage cells, using fixed-point coordinates whose low 8 bits are a
 * fraction of a 256-step cell. EnableView starts a contour and DeleteStub draws a line from the
 * last point. RenderLine cuts each line into per-row pieces, and RenderScanline cuts those into
 * per-cell pieces that add cover and area to the current cell. Cells with any cover or area are
 * chained behind headCell in creation order while their bounds are tracked. ShowPane then buckets
 * the chain into per-row lists sorted by column, which DisconnectSymbol returns, and OrderTemplate
 * resets everything.
 */
using System;
namespace MivaFen.Render.Xamarin.Mac {
	internal class OutlineStream {
		private DockingPaneSerializer currentCell;
		private DockingPaneDictionary cellPool;
		private int lastX;
		private int lastY;
		/// <summary>
		/// Cell bounds are min column (captionInstance), min row (lastFilter), max column
		/// (variable) and max row (namesID); they start at the Int32 extremes so the first cell
		/// sets them.
		/// </summary>
		internal int captionInstance;
		internal int lastFilter;
		internal int variable;
		internal int namesID;
		private bool sorted;
		private DockingPaneSerializer tailCell;
		private DockingPaneSerializer headCell;
		private DockingPaneSerializer[] rows;

		internal OutlineStream(DockingPaneDictionary cellPool) {
			// headCell is a dummy list head whose variable field points at the first recorded
			// cell.
			headCell = new DockingPaneSerializer(32767, 32767, 0, 0);
			this.cellPool = cellPool;
			rows = new DockingPaneSerializer[0];
			OrderTemplate();
		}

		internal bool CleanReference {
			get {
				return sorted;
			}
		}

		internal bool JoinNode {
			get {
				// True once SetCell has started a cell, since only SetCell lowers the minimum
				// column below Int32.MaxValue.
				return !(captionInstance == Int32.MaxValue);
			}
		}

		internal DockingPaneSerializer ConnectOutline {
			get {
				return headCell.variable;
			}
		}

		private void SetCell(int x, int y) {
			// Moving to another cell stores the old one first, while staying put keeps
			// accumulating. Because the sentinel cell sits at 32767,32767, the first call switches
			// for any other coordinates.
			if (currentCell.versionMap != x || currentCell.uriLength != y) {
				AddCurrentCell();
				currentCell = cellPool.AddIcon(x, y, 0, 0);
				if (x < captionInstance)
					captionInstance = x;
				if (x > variable)
					variable = x;
				if (y < lastFilter)
					lastFilter = y;
				if (y > namesID)
					namesID = y;
			}
		}

		private void AddCurrentCell() {
			// Cells with zero cover and area are dropped, and the tail check keeps a cell from
			// being linked twice when this runs again without a cell change, as ShowPane does.
			if (currentCell != tailCell && (currentCell.dataList != 0 || currentCell.rootVersion != 0)) {
				tailCell.variable = currentCell;
				tailCell = currentCell;
			}
		}

		/// <summary>
		/// x1 and x2 are full fixed-point x, and y1 and y2 are fractions 0..256 within row ey. With
		/// x1=100, x2=600, y1=0, y2=200, cell 0 gets cover 62 and area 356*62, cell 1 gets 102 and
		/// 256*102, and cell 2 gets the remaining 36 and 88*36, so the cover totals 200.
		/// </summary>
		private void RenderScanline(int ey, int x1, int y1, int x2, int y2) {
			int ex1 = x1 >> 8;
			int ex2 = x2 >> 8;
			int fx1 = x1 & 0xff;
			int fx2 = x2 & 0xff;
			// A horizontal piece adds no cover and only moves the current cell to the end column.
			if (y1 == y2) {
				SetCell(ex2, ey);
				return;
			}
			int delta;
			if (ex1 == ex2) {
				delta = y2 - y1;
				currentCell.UncheckView(delta, (fx1 + fx2) * delta);
				return;
			}
			// p is the y-run to the first cell boundary times dx, so p / dx is the y step to reach
			// it. The step is floored, with mod kept non-negative, so the remainder stepping below
			// works for either direction.
			int p = (256 - fx1) * (y2 - y1);
			int first = 256;
			int incr = 1;
			int dx = x2 - x1;
			if (dx < 0) {
				p = fx1 * (y2 - y1);
				first = 0;
				incr = -1;
				dx = -dx;
			}
			delta = p / dx;
			int mod = p % dx;
			if (mod < 0) {
				delta--;
				mod += dx;
			}
			currentCell.UncheckView(delta, (fx1 + first) * delta);
			ex1 += incr;
			SetCell(ex1, ey);
			y1 += delta;
			if (ex1 != ex2) {
				// y1 was already advanced by delta, so y2 - y1 + delta is the piece's whole y-run;
				// lift and rem are the step and remainder per full cell.
				p = 256 * (y2 - y1 + delta);
				int lift = p / dx;
				int rem = p % dx;
				if (rem < 0) {
					lift--;
					rem += dx;
				}
				mod -= dx;
				// mod starts at remainder minus dx, so adding rem and testing mod >= 0 adds one
				// extra unit whenever the carried fractions reach a whole step.
				while (ex1 != ex2) {
					delta = lift;
					mod += rem;
					if (mod >= 0) {
						mod -= dx;
						delta++;
					}
					currentCell.UncheckView(delta, 256 * delta);
					y1 += delta;
					ex1 += incr;
					SetCell(ex1, ey);
				}
			}
			// The last cell takes whatever y-run is left, so the cover added across the piece sums
			// exactly to y2 - y1.
			delta = y2 - y1;
			currentCell.UncheckView(delta, (fx2 + 256 - first) * delta);
		}

		private void RenderLine(int x1, int y1, int x2, int y2) {
			int dxLimit = 4 * 1024 * 1024;
			int dx = x2 - x1;
			// Lines spanning 4*1024*1024 units or more in x are halved at the midpoint
			// recursively, which keeps products such as 256 * dx below 2^30.
			if (dx >= dxLimit || dx <= -dxLimit) {
				int cx = (x1 + x2) >> 1;
				int cy = (y1 + y2) >> 1;
				RenderLine(x1, y1, cx, cy);
				RenderLine(cx, cy, x2, y2);
				return;
			}
			int dy = y2 - y1;
			int ey1 = y1 >> 8;
			int ey2 = y2 >> 8;
			int fy1 = y1 & 0xff;
			int fy2 = y2 & 0xff;
			if (ey1 == ey2) {
				RenderScanline(ey1, x1, fy1, x2, fy2);
				return;
			}
			int first;
			int delta;
			int incr = 1;
			// For a vertical line, twoFx is twice the x fraction. first is 256 going down and 0
			// going up, so each full middle row gets cover +256 or -256.
			if (dx == 0) {
				int ex = x1 >> 8;
				int twoFx = x1 - (ex << 8) << 1;
				first = 256;
				if (dy < 0) {
					first = 0;
					incr = -1;
				}
				delta = first - fy1;
				currentCell.UncheckView(delta, twoFx * delta);
				ey1 += incr;
				SetCell(ex, ey1);
				delta = first + first - 256;
				int area = twoFx * delta;
				while (ey1 != ey2) {
					currentCell.ListAssistant(delta, area);
					ey1 += incr;
					SetCell(ex, ey1);
				}
				delta = fy2 - 256 + first;
				currentCell.UncheckView(delta, twoFx * delta);
				return;
			}
			// For a sloped line, xFrom is where the line crosses the first row boundary. Middle
			// rows then step x by lift plus a carried remainder, and each row piece runs from 256
			// - first to first within its row.
			int p = (256 - fy1) * dx;
			first = 256;
			if (dy < 0) {
				p = fy1 * dx;
				first = 0;
				incr = -1;
				dy = -dy;
			}
			delta = p / dy;
			int mod = p % dy;
			if (mod < 0) {
				delta--;
				mod += dy;
			}
			int xFrom = x1 + delta;
			RenderScanline(ey1, x1, fy1, xFrom, first);
			ey1 += incr;
			SetCell(xFrom >> 8, ey1);
			if (ey1 != ey2) {
				p = 256 * dx;
				int lift = p / dy;
				int rem = p % dy;
				if (rem < 0) {
					lift--;
					rem += dy;
				}
				mod -= dy;
				while (ey1 != ey2) {
					delta = lift;
					mod += rem;
					if (mod >= 0) {
						mod -= dy;
						delta++;
					}
					int xTo = xFrom + delta;
					RenderScanline(ey1, xFrom, 256 - first, xTo, first);
					xFrom = xTo;
					ey1 += incr;
					SetCell(xFrom >> 8, ey1);
				}
			}
			RenderScanline(ey1, xFrom, 256 - first, x2, fy2);
		}

		internal void OrderTemplate() {
			headCell.variable = null;
			tailCell = headCell;
			System.Array.Clear(rows, 0, rows.Length);
			currentCell = cellPool.AddIcon(32767, 32767, 0, 0);
			lastX = 0;
			lastY = 0;
			captionInstance = Int32.MaxValue;
			lastFilter = Int32.MaxValue;
			variable = Int32.MinValue;
			namesID = Int32.MinValue;
			sorted = false;
		}

		/// <summary>
		/// Starting a contour after ShowPane discards every recorded cell, so sorted rows stay
		/// valid only until the next EnableView.
		/// </summary>
		internal void EnableView(int x, int y) {
			if (sorted)
				OrderTemplate();
			SetCell(x >> 8, y >> 8);
			lastX = x;
			lastY = y;
		}

		internal void DeleteStub(int x, int y) {
			RenderLine(lastX, lastY, x, y);
			lastX = x;
			lastY = y;
			// A new line invalidates the sort, so the next ShowPane rebuilds the rows.
			sorted = false;
		}

		internal void ShowPane() {
			if (sorted)
				return;
			AddCurrentCell();
			if (headCell.variable == null)
				return;
			// Rows are indexed by cell row minus lastFilter; the array only grows and is cleared
			// on every rebuild.
			int rowCount = namesID - lastFilter + 1;
			if (rows.Length < rowCount)
				rows = new DockingPaneSerializer[rowCount];
			System.Array.Clear(rows, 0, rows.Length);
			{
				DockingPaneSerializer cell, previous;
				DockingPaneSerializer current = headCell.variable;
				for (; current != null; current = current.variable) {
					current.captionInstance = null;
					if (rows[current.uriLength - lastFilter] == null) {
						rows[current.uriLength - lastFilter] = current;
					}
					else {
						previous = null;
						cell = rows[current.uriLength - lastFilter];
						// The walk stops at the first cell whose column is not smaller. Rows
						// therefore stay in ascending column order, and a new cell goes before
						// existing cells with the same column.
						for (; cell != null && cell.versionMap < current.versionMap; cell = cell.captionInstance) {
							previous = cell;
						}
						if (previous == null) {
							current.captionInstance = cell;
							rows[current.uriLength - lastFilter] = current;
						}
						else {
							previous.captionInstance = current;
							current.captionInstance = cell;
						}
					}
				}
			}
			sorted = true;
		}

		/// <summary>
		/// ShowPane must have run, and y must lie between lastFilter and namesID. Returns the head
		/// of that row's captionInstance-linked list, or null if the row has no cells.
		/// </summary>
		internal DockingPaneSerializer DisconnectSymbol(uint y) {
			return rows[(int)(y - lastFilter)];
		}
	}
}
