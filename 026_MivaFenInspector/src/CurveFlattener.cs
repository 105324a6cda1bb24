using System.Collections.Generic;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Flattens one cubic Bézier into a list of points taken from the pool, by recursive midpoint
	/// subdivision (the renderer's curve flattener, as part 016 holds it); AssistantInvoker reloads
	/// it for every curve segment through Init and drains it through Vertex.
	/// </summary>
	internal class CurveFlattener
	{
		/// <summary>
		/// Cross products at or below this are treated as zero, which picks the collinear branch of
		/// the flatness test.
		/// </summary>
		private const double margin = 1.0000000031710769e-30;
		private const double distanceTolerance = 0.25;
		private const double flatnessTolerance = 4d;
		private int index;
		private List<PointNode> points;
		private PointNodePool pool;

		/// <summary>
		/// The only caller builds the flattener before it has a pool (pool null); the curve is
		/// flattened by Init, which gives the pool.
		/// </summary>
		internal CurveFlattener(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, PointNodePool pool)
		{
			this.points = new List<PointNode>();
		}

		/// <summary>
		/// Works on the curve scaled up so the fixed tolerances act at the finer scale; results are
		/// divided back for any scale but 0.
		/// </summary>
		internal void Init(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, PointNodePool pool)
		{
			this.pool = pool;
			this.points.Clear();
			Bezier(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);
			if (scale != 0d)
			{
				for (int i = 0; i < this.points.Count; i++)
				{
					this.points[i].x1 = this.points[i].x1 / scale;
					this.points[i].y1 = this.points[i].y1 / scale;
				}
			}
			this.index = 0;
		}

		internal void Rewind()
		{
			index = 0;
		}

		/// <summary>
		/// Returns 1 for the first point, 2 for each later one and 0 when the list is exhausted;
		/// flags gets the point's own flags (128 for a subdivision point).
		/// </summary>
		internal int Vertex(ref double x, ref double y, ref int flags)
		{
			if (index >= points.Count)
				return 0;
			PointNode point = points[index++];
			x = point.x1;
			y = point.y1;
			flags = point.operatorFlag;
			if (index != 1)
				return 2;
			return 1;
		}

		private void Bezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			// Both end points are always added, so even a curve that stops at once yields at least
			// two points.
			this.points.Add(this.pool.Acquire(x1, y1, 0));
			Subdivide(x1, y1, x2, y2, x3, y3, x4, y4, 0);
			this.points.Add(this.pool.Acquire(x4, y4, 0));
		}

		private void Subdivide(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
		{
			// Subdivision stops after depth 12, so a curve adds at most 4096 inner points.
			if (level > 12)
				return;
			double x12 = (x1 + x2) / 2d,
				y12 = (y1 + y2) / 2d,
				x23 = (x2 + x3) / 2d,
				y23 = (y2 + y3) / 2d,
				x34 = (x3 + x4) / 2d,
				y34 = (y3 + y4) / 2d,
				x123 = (x12 + x23) / 2d,
				y123 = (y12 + y23) / 2d,
				x234 = (x23 + x34) / 2d,
				y234 = (y23 + y34) / 2d,
				x1234 = (x123 + x234) / 2d,
				y1234 = (y123 + y234) / 2d,
				dx = x4 - x1,
				dy = y4 - y1,
				d2 = System.Math.Abs((x2 - x4) * dy - (y2 - y4) * dx),
				d3 = System.Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
			// d2 and d3 are each control point's cross product against the chord; the case number
			// says which of them is non-zero.
			switch ((d2 > margin ? 2 : 0) + (d3 > margin ? 1 : 0))
			{
				case 0:
					if (System.Math.Abs(x1 + x3 - x2 - x2)
						+ System.Math.Abs(y1 + y3 - y2 - y2)
						+ System.Math.Abs(x2 + x4 - x3 - x3)
						+ System.Math.Abs(y2 + y4 - y3 - y3) <= flatnessTolerance)
					{
						this.points.Add(this.pool.Acquire(x1234, y1234, 128));
						return;
					}
					break;
				case 1:
					if (d3 * d3 <= distanceTolerance * (dx * dx + dy * dy))
					{
						this.points.Add(this.pool.Acquire(x23, y23, 128));
						return;
					}
					break;
				case 2:
					if (d2 * d2 <= distanceTolerance * (dx * dx + dy * dy))
					{
						this.points.Add(this.pool.Acquire(x23, y23, 128));
						return;
					}
					break;
				case 3:
					if ((d2 + d3) * (d2 + d3) <= distanceTolerance * (dx * dx + dy * dy))
					{
						this.points.Add(this.pool.Acquire(x23, y23, 128));
						return;
					}
					break;
			}
			// Splits at t = 0.5 by de Casteljau; the halves share x1234, y1234, and the left half
			// is done first so points stay in order along the curve.
			Subdivide(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
			Subdivide(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
		}
	}
}
