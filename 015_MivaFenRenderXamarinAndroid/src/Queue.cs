/*
 * Accumulates coverage cells for a polygon outline in 24.8 fixed point, where >>8 gives the cell
 * and &255 the fraction. ResolveTreeNode starts a contour and BatchBuildTemplate adds edges.
 * RenderLine splits each edge by rows and RenderHorizontalLine splits it by columns, giving each
 * cell a cover change and an area. Non-empty cells are linked after firstCell; OrderEditor buckets
 * them by row into sortedRows, sorted by x, and InsertClient returns a row's head.
 * queryInitialized, propStoreHeader, childWrapper and childColor hold min x, min y, max x and max
 * y.
 */
namespace MivaFen.Render.Xamarin.Android {
	internal class Queue {
		private TemplateOptions currentCell;
		private XmlFileSite cellPool;
		private int lastX;
		private int lastY;
		internal int queryInitialized;
		internal int propStoreHeader;
		internal int childWrapper;
		internal int childColor;
		private bool sorted;
		private TemplateOptions lastCell;
		private TemplateOptions firstCell;
		private TemplateOptions[] sortedRows;

		internal Queue(XmlFileSite cellPool) {
			firstCell = new TemplateOptions(32767,32767,0,0);
			this.cellPool = cellPool;
			sortedRows = new TemplateOptions[0];
			ExtractBuilder();
		}

		internal bool InsertDatabase => sorted;

		internal bool EnablePackage => !(queryInitialized == int.MaxValue);

		internal TemplateOptions CloneClient => firstCell.childWrapper;

		private void SetCurrentCell(int x, int y) {
			// A new cell is taken only when the position changes. The bounds also include cells
			// that are later dropped as empty.
			if(currentCell.firstWindow != x || currentCell.currentSession != y) {
				AddCurrentCell();
				currentCell = cellPool.SplitDirectory(x,y,0,0);
				if(x < queryInitialized) {
					queryInitialized = x;
				}
				if(x > childWrapper) {
					childWrapper = x;
				}
				if(y < propStoreHeader) {
					propStoreHeader = y;
				}
				if(y > childColor) {
					childColor = y;
				}
			}
		}

		private void AddCurrentCell() {
			if(currentCell.valuesToken != 0 || currentCell.valuesMap != 0) {
				lastCell.childWrapper = currentCell;
				lastCell = currentCell;
			}
		}

		private void RenderHorizontalLine(int ey,int x1,int y1,int x2,int y2) {
			int ex1 = x1 >> 8;
			int ex2 = x2 >> 8;
			int fx1 = x1 & 255;
			int fx2 = x2 & 255;
			if(y1 == y2) {
				SetCurrentCell(ex2,ey);
				return;
			}
			int delta;
			if(ex1 == ex2) {
				delta = y2 - y1;
				// Within one cell the area is (fx1+fx2)*delta; for example fx1=32, fx2=96 and
				// delta=128 give 16384.
				currentCell.DisconnectBookmark(delta,(fx1 + fx2) * delta);
				return;
			}
			int p = (256 - fx1) * (y2 - y1);
			int first = 256;
			int dx;
			int incr = 1;
			dx = x2 - x1;
			if(dx < 0) {
				p = fx1 * (y2 - y1);
				first = 0;
				incr = -1;
				dx = -dx;
			}
			delta = p / dx;
			int lift;
			int mod = p % dx;
			// C# division truncates toward zero, so this converts it to floor and keeps mod in
			// [0,dx): -7/3 becomes -3 with remainder 2.
			if(mod < 0) {
				delta--;
				mod += dx;
			}
			currentCell.DisconnectBookmark(delta,(fx1 + first) * delta);
			ex1 += incr;
			SetCurrentCell(ex1,ey);
			y1 += delta;
			if(ex1 != ex2) {
				// y1 has already moved by delta, so this is 256 times the edge's full height. The
				// error accumulator spreads it over the fully crossed cells without drift.
				p = 256 * (y2 - y1 + delta);
				lift = p / dx;
				int rem = p % dx;
				if(rem < 0) {
					lift--;
					rem += dx;
				}
				mod -= dx;
				while(ex1 != ex2) {
					delta = lift;
					mod += rem;
					if(mod >= 0) {
						mod -= dx;
						delta++;
					}
					currentCell.DisconnectBookmark(delta,256 * delta);
					y1 += delta;
					ex1 += incr;
					SetCurrentCell(ex1,ey);
				}
			}
			delta = y2 - y1;
			currentCell.DisconnectBookmark(delta,(fx2 + 256 - first) * delta);
		}

		private void RenderLine(int x1,int y1,int x2,int y2) {
			int dxLimit = 4194304;
			int dx = x2 - x1;
			int dy;
			int ey1;
			int ey2;
			int fy1;
			int fy2;
			int xFrom;
			int xTo;
			int p;
			int rem;
			int mod;
			int lift;
			int delta;
			int first;
			int incr;
			// Edges 16384 pixels wide or more are halved, which keeps products such as 256*dx
			// below 2^30 and within int range.
			if(dx >= dxLimit || dx <= -dxLimit) {
				int cx = x1 + x2 >> 1;
				int cy = y1 + y2 >> 1;
				RenderLine(x1,y1,cx,cy);
				RenderLine(cx,cy,x2,y2);
				return;
			}
			dy = y2 - y1;
			ey1 = y1 >> 8;
			ey2 = y2 >> 8;
			fy1 = y1 & 255;
			fy2 = y2 & 255;
			if(ey1 == ey2) {
				RenderHorizontalLine(ey1,x1,fy1,x2,fy2);
				return;
			}
			incr = 1;
			if(dx == 0) {
				int ex = x1 >> 8;
				// For a vertical edge, twoFx is twice the x fraction. Going down from y=0x120 to
				// 0x340 in one column gives deltas of 224, 256 and 64, which sum to 544.
				int twoFx = x1 - (ex << 8) << 1;
				first = 256;
				if(dy < 0) {
					first = 0;
					incr = -1;
				}
				delta = first - fy1;
				currentCell.DisconnectBookmark(delta,twoFx * delta);
				ey1 += incr;
				SetCurrentCell(ex,ey1);
				delta = first + first - 256;
				int area = twoFx * delta;
				while(ey1 != ey2) {
					currentCell.HidePackage(delta,area);
					ey1 += incr;
					SetCurrentCell(ex,ey1);
				}
				delta = fy2 - 256 + first;
				currentCell.DisconnectBookmark(delta,twoFx * delta);
				return;
			}
			p = (256 - fy1) * dx;
			first = 256;
			if(dy < 0) {
				p = fy1 * dx;
				first = 0;
				incr = -1;
				dy = -dy;
			}
			delta = p / dy;
			mod = p % dy;
			if(mod < 0) {
				delta--;
				mod += dy;
			}
			// xFrom is the x where the edge crosses the first row boundary. Each row's piece
			// enters at 256-first and leaves at first.
			xFrom = x1 + delta;
			RenderHorizontalLine(ey1,x1,fy1,xFrom,first);
			ey1 += incr;
			SetCurrentCell(xFrom >> 8,ey1);
			if(ey1 != ey2) {
				p = 256 * dx;
				lift = p / dy;
				rem = p % dy;
				if(rem < 0) {
					lift--;
					rem += dy;
				}
				mod -= dy;
				while(ey1 != ey2) {
					delta = lift;
					mod += rem;
					if(mod >= 0) {
						mod -= dy;
						delta++;
					}
					xTo = xFrom + delta;
					RenderHorizontalLine(ey1,xFrom,256 - first,xTo,first);
					xFrom = xTo;
					ey1 += incr;
					SetCurrentCell(xFrom >> 8,ey1);
				}
			}
			RenderHorizontalLine(ey1,xFrom,256 - first,x2,fy2);
		}

		internal void ExtractBuilder() {
			firstCell.childWrapper = null;
			lastCell = firstCell;
			System.Array.Clear(sortedRows,0,sortedRows.Length);
			currentCell = cellPool.SplitDirectory(32767,32767,0,0);
			lastX = 0;
			lastY = 0;
			// Extreme bounds let the first visited cell set all four values, and the 32767 cell
			// makes the first SetCurrentCell move.
			queryInitialized = int.MaxValue;
			propStoreHeader = int.MaxValue;
			childWrapper = int.MinValue;
			childColor = int.MinValue;
			sorted = false;
		}

		internal void ResolveTreeNode(int x,int y) {
			// Moving after a sort starts a fresh outline and discards the previous cells.
			if(sorted) {
				ExtractBuilder();
			}
			SetCurrentCell(x >> 8,y >> 8);
			lastX = x;
			lastY = y;
		}

		internal void BatchBuildTemplate(int x,int y) {
			RenderLine(lastX,lastY,x,y);
			lastX = x;
			lastY = y;
			sorted = false;
		}

		internal void OrderEditor() {
			if(sorted) {
				return;
			}
			AddCurrentCell();
			if(firstCell.childWrapper == null) {
				return;
			}
			int rowCount = childColor - propStoreHeader + 1;
			if(sortedRows.Length < rowCount) {
				sortedRows = new TemplateOptions[rowCount];
			}
			{
				TemplateOptions cell;
				TemplateOptions previous;
				TemplateOptions node = firstCell.childWrapper;
				for(; node != null;node = node.childWrapper) {
					if(sortedRows[node.currentSession - propStoreHeader] == null) {
						sortedRows[node.currentSession - propStoreHeader] = node;
					}
					else {
						previous = null;
						cell = sortedRows[node.currentSession - propStoreHeader];
						// The walk passes cells with a smaller x and stops at an equal x, so a new
						// cell goes before existing cells with the same x.
						for(; cell != null && cell.firstWindow < node.firstWindow;cell = cell.queryInitialized) {
							previous = cell;
						}
						if(previous == null) {
							node.queryInitialized = cell;
							sortedRows[node.currentSession - propStoreHeader] = node;
						}
						else {
							previous.queryInitialized = node;
							node.queryInitialized = cell;
						}
					}
				}
			}
			sorted = true;
		}

		/// <summary>
		/// y must be a cell row between min y and max y, and OrderEditor must have run.
		/// </summary>
		internal TemplateOptions InsertClient(uint y) {
			return sortedRows[(int)(y - propStoreHeader)];
		}
	}
}
