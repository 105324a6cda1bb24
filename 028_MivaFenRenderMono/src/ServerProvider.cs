/*
 * Rasterizes outlines given in fixed-point coordinates with 8 fractional bits into cells holding
 * cover and area, then groups the cells into per-row lists sorted by x. CloneReference moves the
 * pen, and TestAction adds a line. NavigateLine splits each line into rows and DisableDevice
 * splits it into cells. Cells come from the shared AssemblyFactory; edge is the cell being filled,
 * and FindPlugin appends it to the list headed by gap once it holds coverage. ListBuilder sorts
 * the finished cells, and NavigatePage returns each row's list.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class ServerProvider
	{
		private TemplateProvider edge;
		private AssemblyFactory span_pool;
		private int cur_x;
		private int cur_y;
		internal int xmin;
		internal int ymin;
		internal int xmax;
		internal int ymax;
		/// <summary>
		/// True once ListBuilder has built span_y_list; a later CloneReference starts over from an
		/// empty list.
		/// </summary>
		private bool begin_edge_perhaps;
		private TemplateProvider active_list;
		private TemplateProvider gap;
		private TemplateProvider[] span_y_list;

		internal ServerProvider(AssemblyFactory span_pool)
		{
			gap = new TemplateProvider(32767, 32767, 0, 0);
			this.span_pool = span_pool;
			span_y_list = new TemplateProvider[0];
			ExitActivity();
		}

		internal bool CloneTextFile
		{
			get
			{
				return begin_edge_perhaps;
			}
		}

		internal bool ReplaceGroup
		{
			get
			{
				return xmin != 0x7fffffff;
			}
		}

		internal TemplateProvider ResolveActivity
		{
			get
			{
				return gap.optionsLength;
			}
		}

		private void UncheckGroup(int x, int y)
		{
			// A new cell is taken only when the position changes, so consecutive coverage on one
			// cell accumulates; the bounds grow only here.
			if (edge.syncObjectHandle != x || edge.firstNode != y)
			{
				FindPlugin();
				edge = span_pool.Register(x, y, 0, 0);
				if (x < xmin)
				{
					xmin = x;
				}
				if (x > xmax)
				{
					xmax = x;
				}
				if (y < ymin)
				{
					ymin = y;
				}
				if (y > ymax)
				{
					ymax = y;
				}
			}
		}

		private void FindPlugin()
		{
			// Cells with neither cover nor area are left out of the list.
			if (edge.handlerID != 0 || edge.nodeInstance != 0)
			{
				active_list.optionsLength = edge;
				active_list = edge;
			}
		}

		private void DisableDevice(int ey, int x1, int y1, int x2, int y2)
		{
			int ex1 = x1 >> 8;
			int ex2 = x2 >> 8;
			int fx1 = x1 & 0xff;
			int fx2 = x2 & 0xff;
			// A horizontal piece adds no coverage and only moves to the cell of x2.
			if (y1 == y2)
			{
				UncheckGroup(ex2, ey);
				return;
			}
			int delta;
			if (ex1 == ex2)
			{
				delta = y2 - y1;
				// Example: fx1 64 and fx2 192 rising a full 256 adds cover 256 and area
				// (64+192)*256 = 65536.
				edge.UncheckNode(delta, (fx1 + fx2) * delta);
			}
			else
			{
				// Example: x from 64 to 320 over a full row gives dx 256 and p 49152. The first
				// cell gets delta 192 and area (64+256)*192 = 61440, and the last gets delta 64
				// and area 64*64 = 4096.
				int p = (256 - fx1) * (y2 - y1);
				int first = 256;
				int dx;
				int incr = 1;
				dx = x2 - x1;
				if (dx < 0)
				{
					p = fx1 * (y2 - y1);
					first = 0;
					incr = -1;
					dx = -dx;
				}
				delta = p / dx;
				int lift;
				int mod = p % dx;
				// Floor division: y2 - y1 may be negative, so the quotient is moved down and the
				// remainder made non-negative.
				if (mod < 0)
				{
					delta--;
					mod += dx;
				}
				edge.UncheckNode(delta, (fx1 + first) * delta);
				ex1 += incr;
				UncheckGroup(ex1, ey);
				y1 += delta;
				if (ex1 != ex2)
				{
					p = 256 * (y2 - y1 + delta);
					lift = p / dx;
					int rem = p % dx;
					if (rem < 0)
					{
						lift--;
						rem += dx;
					}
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
						edge.UncheckNode(delta, 256 * delta);
						y1 += delta;
						ex1 += incr;
						UncheckGroup(ex1, ey);
					}
				}
				delta = y2 - y1;
				edge.UncheckNode(delta, (fx2 + 256 - first) * delta);
			}
		}

		private void NavigateLine(int x1, int y1, int x2, int y2)
		{
			// Keeping |dx| below 2^22 keeps 256 * dx and the products with fy1 below 2^30, so
			// longer lines are halved recursively.
			int dx_limit = 4194304;
			int dx = x2 - x1;
			int dy;
			int ey1;
			int ey2;
			int fy1;
			int fy2;
			int x_from;
			int x_to;
			int p;
			int rem;
			int lift;
			int mod;
			int delta;
			int first;
			int incr;
			if (dx >= dx_limit || dx <= -dx_limit)
			{
				int cx = (x1 + x2) >> 1;
				int cy = (y1 + y2) >> 1;
				NavigateLine(x1, y1, cx, cy);
				NavigateLine(cx, cy, x2, y2);
				return;
			}
			dy = y2 - y1;
			ey1 = y1 >> 8;
			ey2 = y2 >> 8;
			fy1 = y1 & 0xff;
			fy2 = y2 & 0xff;
			if (ey1 == ey2)
			{
				DisableDevice(ey1, x1, fy1, x2, fy2);
				return;
			}
			incr = 1;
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
				edge.UncheckNode(delta, two_fx * delta);
				ey1 += incr;
				UncheckGroup(ex, ey1);
				// Full rows use ±256. SelectTreeNode can overwrite here because each such cell is
				// freshly taken from the pool with zero totals.
				delta = first + first - 256;
				int area = two_fx * delta;
				while (ey1 != ey2)
				{
					edge.SelectTreeNode(delta, area);
					ey1 += incr;
					UncheckGroup(ex, ey1);
				}
				delta = fy2 - 256 + first;
				edge.UncheckNode(delta, two_fx * delta);
				return;
			}
			p = (256 - fy1) * dx;
			first = 256;
			if (dy < 0)
			{
				p = fy1 * dx;
				first = 0;
				incr = -1;
				dy = -dy;
			}
			delta = p / dy;
			mod = p % dy;
			if (mod < 0)
			{
				delta--;
				mod += dy;
			}
			x_from = x1 + delta;
			// First row: from fy1 to the row boundary first, which is 256 going down or 0 going
			// up.
			DisableDevice(ey1, x1, fy1, x_from, first);
			ey1 += incr;
			UncheckGroup(x_from >> 8, ey1);
			if (ey1 != ey2)
			{
				p = 256 * dx;
				lift = p / dy;
				rem = p % dy;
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
					x_to = x_from + delta;
					DisableDevice(ey1, x_from, 256 - first, x_to, first);
					x_from = x_to;
					ey1 += incr;
					UncheckGroup(x_from >> 8, ey1);
				}
			}
			DisableDevice(ey1, x_from, 256 - first, x2, fy2);
		}

		internal void ExitActivity()
		{
			gap.optionsLength = null;
			active_list = gap;
			Array.Clear(span_y_list, 0, span_y_list.Length);
			edge = span_pool.Register(32767, 32767, 0, 0);
			cur_x = 0;
			cur_y = 0;
			// These sentinels keep ReplaceGroup false until a cell is taken.
			xmin = int.MaxValue;
			ymin = int.MaxValue;
			xmax = int.MinValue;
			ymax = int.MinValue;
			begin_edge_perhaps = false;
		}

		internal void CloneReference(int x, int y)
		{
			if (begin_edge_perhaps)
			{
				ExitActivity();
			}
			UncheckGroup(x >> 8, y >> 8);
			cur_x = x;
			cur_y = y;
		}

		internal void TestAction(int x, int y)
		{
			NavigateLine(cur_x, cur_y, x, y);
			cur_x = x;
			cur_y = y;
			begin_edge_perhaps = false;
		}

		internal void ListBuilder()
		{
			if (begin_edge_perhaps)
			{
				return;
			}
			FindPlugin();
			if (gap.optionsLength == null)
			{
				return;
			}
			// No row table is built when the row count does not fit in an int, and CloneTextFile
			// then stays false.
			if (ymax > 0 && ymin < 0 && ymax >= int.MaxValue + ymin)
			{
				return;
			}
			int count = ymax - ymin + 1;
			if (span_y_list.Length < count)
			{
				span_y_list = new TemplateProvider[count];
			}
			TemplateProvider cell = gap.optionsLength;
			while (cell != null)
			{
				if (span_y_list[cell.firstNode - ymin] == null)
				{
					span_y_list[cell.firstNode - ymin] = cell;
				}
				else
				{
					TemplateProvider previous = null;
					TemplateProvider current = span_y_list[cell.firstNode - ymin];
					// Insertion keeps each row ordered by x; a cell equal in x to existing ones
					// goes before them, and duplicates stay separate.
					while (current != null && current.syncObjectHandle < cell.syncObjectHandle)
					{
						previous = current;
						current = current.nodeID;
					}
					if (previous == null)
					{
						cell.nodeID = current;
						span_y_list[cell.firstNode - ymin] = cell;
					}
					else
					{
						previous.nodeID = cell;
						cell.nodeID = current;
					}
				}
				cell = cell.optionsLength;
			}
			begin_edge_perhaps = true;
		}

		internal TemplateProvider NavigatePage(uint y)
		{
			// y must lie in ymin..ymax; rows with no cells give null.
			return span_y_list[(int)(y - ymin)];
		}
	}
}
