/*
 * Accumulates path edges, given in 24.8 fixed-point coordinates, into one-pixel cells drawn from a
 * DatabaseInfo pool. CleanMethod starts at a point, and ReduceIcon adds a line to the next point.
 * Lines are split by cell row in UncheckPane and then by cell column in SplitXmlFile, and each
 * piece calls TestAction on the current cell with a y change and an area term. Cells are chained
 * through lastWrapper in creation order. ViewLine then relinks them through sessionSet into
 * per-row lists sorted by x, and SortClient returns one row's head.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class SelectionResolver
	{
		#region Fields
		private DatabaseInfo cellPool;

		private int lastX;

		private int lastY;

		/// <summary>
		/// sessionSet, lastWrapper, nodeCache and lineDisposed hold the min x, max x, min y and max
		/// y of the cells visited, in cell units.
		/// </summary>
		internal int sessionSet;

		internal int nodeCache;

		internal int lastWrapper;

		internal int lineDisposed;

		private XmlFileInvoker currentCell;

		private bool isSorted;

		private XmlFileInvoker lastCell;

		private XmlFileInvoker firstCell;

		/// <summary>
		/// Row heads are indexed by cell y minus nodeCache; the array is grown in ViewLine and
		/// cleared in SortResource.
		/// </summary>
		private XmlFileInvoker[] rows;
		#endregion

		internal SelectionResolver(DatabaseInfo cellPool)
		{
			firstCell = new XmlFileInvoker(32767, 32767, 0, 0);

			this.cellPool = cellPool;

			rows = new XmlFileInvoker[0];

			SortResource();
		}


		#region Properties
		internal bool OpenPackage  { get { return isSorted; } }

		/// <summary>
		/// Becomes true once RemoveServer has moved to any new cell, because that lowers sessionSet
		/// from int.MaxValue.
		/// </summary>
		internal bool RebuildIcon { get { return sessionSet != int.MaxValue; } }
		
		internal XmlFileInvoker DisconnectCommand { get { return firstCell.lastWrapper; } }
		#endregion

		#region Private Methods
		private void RemoveServer(int x, int y)
		{
			if (currentCell.versionCache == x && currentCell.currentHandler == y)
				return;

			CloneDomain();
				
			currentCell = cellPool.JoinImage(x, y, 0, 0);

			if (x < sessionSet) 
				sessionSet = x;
			
			if (x > lastWrapper) 
				lastWrapper = x;
			
			if (y < nodeCache) 
				nodeCache = y;
			
			if (y > lineDisposed) 
				lineDisposed = y;
		}

		private void CloneDomain()
		{
			// A cell whose activeTimer and optionsCount are both zero is not linked.
			if (currentCell.optionsCount == 0 && currentCell.activeTimer == 0) 
				return;
			
			lastCell.lastWrapper = currentCell;
				
			lastCell = currentCell;
		}

		private void SplitXmlFile(int ey, int x1, int y1, int x2, int y2)
		{
			int ex1 = x1 >> 8;
			int ex2 = x2 >> 8;
			int fx1 = x1 & 255;
			int fx2 = x2 & 255;
			// y1 and y2 are offsets from 0 to 256 within row ey. In one column, fx1 16, fx2 48, y1
			// 10 and y2 50 give TestAction(40, 64*40 = 2560).
			if (y1 == y2)
			{
				RemoveServer(ex2, ey);
				return;
			}

			int delta;
			if (ex1 == ex2)
			{
				delta = y2 - y1;
				currentCell.TestAction(delta, (fx1 + fx2)*delta);
				return;
			}

			// p is the y change up to the cell's right edge, or up to its left edge when dx is
			// negative (first 0, incr -1).
			int p = (256 - fx1)*(y2 - y1);
			int first = 256;
			int dx;
			int incr = 1;
			dx = x2 - x1;
			if (dx < 0)
			{
				p = fx1*(y2 - y1);
				first = 0;
				incr = -1;
				dx = -dx;
			}
			delta = p/dx;
			int lift;
			int mod = p%dx;
			// C# division truncates toward zero; this adjustment turns it into floor so that mod
			// stays in [0, dx).
			if (mod < 0)
			{
				delta--;
				mod += dx;
			}
			currentCell.TestAction(delta, (fx1 + first)*delta);
			ex1 += incr;
			RemoveServer(ex1, ey);
			y1 += delta;
			if (ex1 != ex2)
			{
				p = 256*(y2 - y1 + delta);
				lift = p/dx;
				int rem = p%dx;
				if (rem < 0)
				{
					lift--;
					rem += dx;
				}
				mod -= dx;
				// Each full column takes lift, plus one whenever the remainder carries. The final
				// piece takes whatever y remains, so the pieces add up to the whole change.
				while (ex1 != ex2)
				{
					delta = lift;
					mod += rem;
					if (mod >= 0)
					{
						mod -= dx;
						delta++;
					}
					currentCell.TestAction(delta, 256*delta);
					y1 += delta;
					ex1 += incr;
					RemoveServer(ex1, ey);
				}
			}
			delta = y2 - y1;
			currentCell.TestAction(delta, (fx2 + 256 - first)*delta);
		}

		private void UncheckPane(int x1, int y1, int x2, int y2)
		{
			// Splitting once |dx| reaches 2^22 keeps products such as 256 * dx within int range,
			// at most 2^30.
			int limit = 1 << 22;

			int dx = x2 - x1;

			int dy, ey1, ey2, fy1, fy2, first, incr, delta;

			// Check if number is bigger than limit. If so, recursive call.
			if (dx >= limit || dx <= -limit)
			{
				int cx = x1 + x2 >> 1;

				int cy = y1 + y2 >> 1;

				UncheckPane(x1, y1, cx, cy);

				UncheckPane(cx, cy, x2, y2);

				return;
			}

			dy = y2 - y1;
			ey1 = y1 >> 8;
			ey2 = y2 >> 8;
			fy1 = y1 & 255;
			fy2 = y2 & 255;

			if (ey1 == ey2)
			{
				SplitXmlFile(ey1, x1, fy1, x2, fy2);
				return;
			}

			incr = 1;
			// Vertical example: x 0x0580 with y from 0x0140 to 0x0320 gives twoFx 256 and deltas
			// 192, 256, 32 in rows 1, 2, 3, which sum to 480.
			if (dx == 0)
			{
				int ex = x1 >> 8;

				int twoFx = x1 - (ex << 8) << 1;

				first = 256;
				if (dy < 0)
				{
					first = 0;
					incr = -1;
				}

				delta = first - fy1;

				currentCell.TestAction(delta, twoFx*delta);

				ey1 += incr;

				RemoveServer(ex, ey1);

				delta = first + first - 256;

				int area = twoFx*delta;

				while (ey1 != ey2)
				{
					currentCell.PrintImage(delta, area);

					ey1 += incr;

					RemoveServer(ex, ey1);
				}

				delta = fy2 - 256 + first;

				currentCell.TestAction(delta, twoFx*delta);

				return;
			}

			int p = (256 - fy1)*dx;
			first = 256;
			if (dy < 0)
			{
				p = fy1*dx;
				first = 0;
				incr = -1;
				dy = -dy;
			}
			delta = p/dy;
			int mod = p%dy;
			if (mod < 0)
			{
				delta--;
				mod += dy;
			}
			// xFrom is where the line leaves row ey1; each later row crossing advances it by lift
			// plus any carry.
			int xFrom = x1 + delta;

			SplitXmlFile(ey1, x1, fy1, xFrom, first);

			ey1 += incr;
			RemoveServer(xFrom >> 8, ey1);
			if (ey1 != ey2)
			{
				p = 256*dx;
				int lift = p/dy;
				int rem = p%dy;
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
					SplitXmlFile(ey1, xFrom, 256 - first, xTo, first);
					xFrom = xTo;
					ey1 += incr;
					RemoveServer(xFrom >> 8, ey1);
				}
			}
			SplitXmlFile(ey1, xFrom, 256 - first, x2, fy2);
		}

		#endregion

		internal void SortResource()
		{
			firstCell.lastWrapper = null;

			lastCell = firstCell;

			System.Array.Clear(rows, 0, rows.Length);

			currentCell = cellPool.JoinImage(32767, 32767, 0, 0);

			lastX = 0;
			lastY = 0;

			sessionSet = int.MaxValue;
			nodeCache = int.MaxValue;
			lastWrapper = int.MinValue;
			lineDisposed = int.MinValue;

			isSorted = false;
		}

		/// <summary>
		/// Starting a new path after sorting first discards all cells and bounds.
		/// </summary>
		internal void CleanMethod(int upCount, int downCount)
		{
			if (isSorted)
				SortResource();

			RemoveServer(upCount >> 8, downCount >> 8);

			lastX = upCount;
			lastY = downCount;
		}

		internal void ReduceIcon(int toUp, int toDown)
		{
			UncheckPane(lastX, lastY, toUp, toDown);

			lastX = toUp;
			lastY = toDown;

			isSorted = false;
		}

		internal void ViewLine()
		{
			if (isSorted) 
				return;
			
			CloneDomain();

			if (firstCell.lastWrapper == null) 
				return;
			
			// When lineDisposed is above zero and nodeCache is below zero, this returns without
			// building rows and leaves isSorted false.
			if (lineDisposed > 0 && nodeCache < 0) 
				return;
			
			int length = lineDisposed - nodeCache + 1;

			if (rows.Length < length) 
				rows = new XmlFileInvoker[length];
			
			XmlFileInvoker prev;

			XmlFileInvoker next;

			XmlFileInvoker node = firstCell.lastWrapper;
			{
				while (node != null)
				{
					if (rows[node.currentHandler - nodeCache] == null)
						rows[node.currentHandler - nodeCache] = node;
				else
					{
						prev = null;
						next = rows[node.currentHandler - nodeCache];
						// Walks to the first cell whose x is not below node's x, so a cell with
						// equal x is inserted ahead of the existing one.
						while (next != null && (next.versionCache < node.versionCache))
						{
							prev = next;
							next = next.sessionSet;
						}
						if (prev == null)
						{
							node.sessionSet = next;
							rows[node.currentHandler - nodeCache] = node;
						}
					else
						{
							prev.sessionSet = node;
							node.sessionSet = next;
						}
					}
					node = node.lastWrapper;
				}
			}
			isSorted = true;
		}

		internal XmlFileInvoker SortClient(uint y)
		{
			return rows[y - nodeCache];
		}
	}
}
