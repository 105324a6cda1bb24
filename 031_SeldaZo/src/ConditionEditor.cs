using MivaFen.Graphics;

namespace SeldaZo
{
	/// <summary>
	/// Flattens one cubic curve into pooled points by recursive midpoint subdivision. The points
	/// are read back with JoinGroup or NavigateSelection.
	/// </summary>
	internal class ConditionEditor
	{
		/// <summary>
		/// A cross product at or below this value counts as zero, meaning the control point lies on
		/// the baseline.
		/// </summary>
		private const double my_flatness = 1e-30f;
		private double flatnessTolerance;
		private double lengthTolerance;
		private int nextId;
		private System.Collections.Generic.List<LineType> points = new System.Collections.Generic.List<LineType>();
		private ReferenceInfo pointPool;

		internal ConditionEditor(double startX, double startY, double control1X, double control1Y, double control2X, double control2Y,
			double endX, double endY, double scale, ReferenceInfo pool)
		{
		}

		internal void NavigateDialog()
		{
			points.Clear();
			nextId = 0;
		}

		internal void ChangeDialog(double startX, double startY, double control1X, double control1Y, double control2X, double control2Y,
			double endX, double endY, double scale, ReferenceInfo pool)
		{
			this.pointPool = pool;
			this.points.Clear();
			// These tolerances are fixed here and apply to scaled coordinates. With scale 10, a
			// curve spanning 5 units is subdivided as if it spanned 50.
			this.flatnessTolerance = 0.25;
			this.lengthTolerance = 4.0;
			RemoveTreeNode(startX * scale, startY * scale, control1X * scale, control1Y * scale,
				control2X * scale, control2Y * scale, endX * scale, endY * scale);
			// Points are divided back whenever scale is nonzero.
			if (scale != 0)
			{
				for (int i = 0; i < this.points.Count; i++)
				{
					this.points[i].firstFont = this.points[i].firstFont / scale;
					this.points[i].categoryMap = this.points[i].categoryMap / scale;
				}
			}
			nextId = 0;
		}

		internal void TestGroup()
		{
			nextId = 0;
		}

		internal int NavigateSelection(ref double x, ref double y)
		{
			if (nextId >= points.Count)
				return 0;
			LineType p = points[nextId++];
			x = p.firstFont;
			y = p.categoryMap;
			return (nextId == 1 ? 1 : 2);
		}

		internal int JoinGroup(ref double x, ref double y, ref int type)
		{
			if (nextId >= points.Count)
				return 0;
			LineType p = points[nextId++];
			x = p.firstFont;
			y = p.categoryMap;
			type = p.fontInstance;
			return (nextId == 1 ? 1 : 2);
		}

		internal int GenerateRegistry()
		{
			return points.Count;
		}

		internal void RemoveTreeNode(double x1, double y1, double x2, double y2, double x3, double y3,
			double x4, double y4)
		{
			// The list starts with the start point and ends with the end point, both of type 0.
			// Points added by subdivision carry type 128.
			this.points.Add(this.pointPool.HideAddin(x1, y1, 0));
			CheckBookmark(x1, y1, x2, y2, x3, y3, x4, y4, 0);
			this.points.Add(this.pointPool.HideAddin(x4, y4, 0));
		}

		internal void CheckBookmark(double x1, double y1, double x2, double y2, double x3, double y3,
			double x4, double y4, int depth)
		{
			// Stopping past depth 12 caps the subdivision points for one curve at 4096.
			if (depth > 12)
			{
				return;
			}
			double p12x = (x1 + x2) / 2;
			double p12y = (y1 + y2) / 2;
			double p3x = (x2 + x3) / 2;
			double p3y = (y2 + y3) / 2;
			double p4x = (x3 + x4) / 2;
			double p4y = (y3 + y4) / 2;
			double p123x = (p12x + p3x) / 2;
			double p123y = (p12y + p3y) / 2;
			double p234x = (p3x + p4x) / 2;
			double p234y = (p3y + p4y) / 2;
			double p1234x = (p123x + p234x) / 2;
			double p1234y = (p123y + p234y) / 2;
			//Heuristics to calculate the flatness:
			// - Normally, flatness is the sum of the distances of p2 and p3 to the baseline p1-p4.
			// - This value is too pessimistic for curves that are normal, i.e. without inflections and cusps.
			// - We take it as the maximum of the distances of p2 and p3 instead.
			// - Alternative: compute the largest diameter and take its half. Issue: expensive.
			// - But: this is not enough, as curves with inflections can be wrongly considered flat.
			// - Therefore, in a second step, we compute a (normalized) vector product p1-p4 x p1-p3.
			// - This yields an indicator of deviation from the baseline (the direction has to be flipped for p2 and p3)
			// - We add the absolute values of the two vector products.
			// - An inflection yields a negative value for one of the products, and positive for the other, such that the sum would become (near) 0
			// - The positive vector product might overestimate the flatness by now, i.e. yield a too high value.
			// - However, bad estimations are consumed at the top recursion level only, i.e. for the largest segments.
			// - At the lowest levels, the bad estimation hardly contributes to the sum.
			double dpx = x4 - x1;
			double dpy = y4 - y1;
			// Each product equals a control point's distance from the line p1-p4 times the chord
			// length. For p1=(0,0), p4=(10,0) and p2=(3,1), prod2 is 10, so 100 exceeds 0.25 times
			// 100 and the piece is split.
			double prod2 = System.Math.Abs((x2 - x4) * dpy - (y2 - y4) * dpx);
			double prod3 = System.Math.Abs((x3 - x4) * dpy - (y3 - y4) * dpx);
			switch ((prod2 > my_flatness ? 2 : 0) + (prod3 > my_flatness ? 1 : 0))
			{
				// The test sums the control polygon's second differences, so evenly spaced
				// collinear points give 0.
				case 0:
					// the segments are collinear, p2 and p3 do not add to flatness, flatness is equal to the length p1-p4
					if (System.Math.Abs(x1 + x3 - x2 - x2) + System.Math.Abs(y1 + y3 - y2 - y2) + System.Math.Abs(x2 + x4 - x3 - x3) + System.Math.Abs(y2 + y4 - y3 - y3) <= this.lengthTolerance)
					{
						// make sure that recursion ends with very small values
						points.Add(pointPool.HideAddin(p1234x, p1234y, 128));
						return;
					}
					break;

				case 1:
					// Once the chord length is divided out, this accepts a distance up to 0.5,
					// since 0.5 squared is 0.25.
					if (prod3 * prod3 <= this.flatnessTolerance * (dpx * dpx + dpy * dpy))
					{
						points.Add(pointPool.HideAddin(p3x, p3y, 128));
						return;
					}
					break;
				case 2:
					if (prod2 * prod2 <= this.flatnessTolerance * (dpx * dpx + dpy * dpy))
					{
						points.Add(pointPool.HideAddin(p3x, p3y, 128));
						return;
					}
					break;
				case 3:
					// When both control points are off the baseline, their distances are summed
					// before the same test.
					if ((prod2 + prod3) * (prod2 + prod3) <= this.flatnessTolerance * (dpx * dpx + dpy * dpy))
					{
						points.Add(pointPool.HideAddin(p3x, p3y, 128));
						return;
					}
					break;
			}
			// recurse to the first segment
			CheckBookmark(x1, y1, p12x, p12y, p123x, p123y, p1234x, p1234y, depth + 1);
			// recurse to the second segment
			CheckBookmark(p1234x, p1234y, p234x, p234y, p4x, p4y, x4, y4, depth + 1);
		}
	}
}
