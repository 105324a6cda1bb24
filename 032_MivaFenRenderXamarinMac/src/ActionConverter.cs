/*
 * Turns a cubic Bézier curve, given as four control points, into a list of polyline points by
 * recursive midpoint (de Casteljau) subdivision. The constructor multiplies the coordinates by
 * scale, subdivides, and divides the points back only when scale exceeds 1. The endpoints are
 * added with flag 0 and each interior point with flag 128, in left-to-right order. Callers then
 * read the points one at a time through a shared cursor: SelectAspect rewinds it, and TestVector
 * empties the list.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActionConverter
	{
		/// <summary>
		/// A control point whose cross product with the chord is at or below this value counts as
		/// lying on the chord line.
		/// </summary>
		private const double Epsilon = 1e-30f;
		/// <summary>
		/// A call at depth 13 returns without adding a point, so subdivision never goes deeper than
		/// 12 levels.
		/// </summary>
		private const int MaxSubdivisionDepth = 12;

		private double distanceTolerance;
		private double collinearTolerance;

		private int currentIndex;
		private List<ToolboxTable> points;
		private IconScope pointFactory;

		internal ActionConverter(double x1, double y1, double x2, double y2, double x3,
			double y3, double x4, double y4, double scale, IconScope factory)
		{
			this.points = new List<ToolboxTable>();
			this.pointFactory = factory;
			DetachFunction(x1, y1, x2, y2, x3, y3, x4, y4, scale);
		}

		internal void TestVector()
		{
			points.Clear();
			currentIndex = 0;
		}

		private void DetachFunction(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale)
		{
			this.points.Clear();
			// This is compared against squared distances, so it allows a control point up to 0.5
			// scaled units from the chord.
			this.distanceTolerance = 1.0 / 4.0;
			this.collinearTolerance = 2.0 * 2.0;

			ReducePackage(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);

			// Points are divided back only for scale above 1, so the tolerances act in scaled
			// units; for scale 1 or less the points stay in scaled coordinates.
			if (scale > 1)
			{
				for (int j = 0; j < this.points.Count; j++)
				{
					this.points[j].activeWindow = this.points[j].activeWindow / scale;
					this.points[j].optionsAvailable = this.points[j].optionsAvailable / scale;
				}
			}

			currentIndex = 0;
		}

		internal void SelectAspect()
		{
			currentIndex = 0;
		}

		/// <summary>
		/// Returns 1 for the first point, 2 for each later point and 0 once the list is exhausted,
		/// leaving x and y unchanged on 0.
		/// </summary>
		internal int TestOutline(ref double x, ref double y)
		{
			if (currentIndex >= points.Count)
			{
				return 0;
			}

			ToolboxTable action = points[currentIndex++];
			x = action.activeWindow;
			y = action.optionsAvailable;

			if (currentIndex != 1)
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// Works like TestOutline but also returns the point's flag, which is 0 for an endpoint and
		/// 128 for a subdivision point.
		/// </summary>
		internal int RebuildForm(ref double x, ref double y, ref int type)
		{
			if (currentIndex >= points.Count)
			{
				return 0;
			}

			ToolboxTable action = points[currentIndex++];
			x = action.activeWindow;
			y = action.optionsAvailable;
			type = action.handler;

			if (currentIndex != 1)
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}

		internal int DisposePage()
		{
			return points.Count;
		}

		internal void ReducePackage(double x1, double y1, double x2, double y2, double x3,
			double y3, double x4, double y4)
		{
			// Both endpoints are added here, so the recursion only ever adds interior points
			// between them.
			this.points.Add(this.pointFactory.ConnectXmlFile(x1, y1, 0));
			GenerateSelection(x1, y1, x2, y2, x3, y3, x4, y4, 0);
			this.points.Add(this.pointFactory.ConnectXmlFile(x4, y4, 0));
		}

		internal void GenerateSelection(double x1, double y1, double x2, double y2, double x3,
			double y3, double x4, double y4, int depth)
		{
			if (depth > ActionConverter.MaxSubdivisionDepth)
			{
				return;
			}

			double centerXLeft = (x1 + x2) / 2.0;
			double centerYLeft = (y1 + y2) / 2.0;
			double centerXRight = (x2 + x3) / 2.0;
			double centerYRight = (y2 + y3) / 2.0;
			double centerXTop = (x3 + x4) / 2.0;
			double centerYTop = (y3 + y4) / 2.0;

			double centerXA = (centerXLeft + centerXRight) / 2.0;
			double centerYA = (centerYLeft + centerYRight) / 2.0;
			double centerXB = (centerXRight + centerXTop) / 2.0;
			double centerYB = (centerYRight + centerYTop) / 2.0;
			double centerXC = (centerXA + centerXB) / 2.0;
			double centerYC = (centerYA + centerYB) / 2.0;

			// The chord runs from the first point to the last; d1 and d2 are the cross products of
			// control points 2 and 3 with it, which equal distance times chord length.
			double dx = x4 - x1;
			double dy = y4 - y1;

			double d1 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
			double d2 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);

			// Bit 2 marks control point 2 as off the chord and bit 1 marks control point 3, which
			// gives cases 0 to 3.
			int f = (d1 > ActionConverter.Epsilon ? 2 : 0) + (d2 > ActionConverter.Epsilon ? 1 : 0);


			switch (f)
			{
				case 0:
					// When both control points lie on the chord line, flatness is judged by the
					// sum of absolute second differences of the control points instead.
					if (Math.Abs(x1 + x3 - x2 - x2) + Math
						    .Abs(y1 + y3 - y2 - y2) + Math
						    .Abs(x2 + x4 - x3 - x3) + Math
						    .Abs(y2 + y4 - y3 - y3) <= this.collinearTolerance)
					{
						this.points.Add(this.pointFactory.ConnectXmlFile(centerXC, centerYC, 128));
						return;
					}

					break;
				case 1:
					// Squaring both sides avoids a square root. For example, with chord
					// (0,0)-(10,0) and y3 = 0.4, d2 = 4, and 16 ≤ 0.25·100 = 25, so the segment is
					// accepted.
					if (d2 * d2 <= this.distanceTolerance * (dx * dx + dy * dy))
					{
						this.points.Add(this.pointFactory.ConnectXmlFile(centerXRight, centerYRight, 128));
						return;
					}

					break;
				case 2:
					if (d1 * d1 <= this.distanceTolerance * (dx * dx + dy * dy))
					{
						this.points.Add(this.pointFactory.ConnectXmlFile(centerXRight, centerYRight, 128));
						return;
					}

					break;
				case 3:
					if ((d1 + d2) * (d1 + d2) <= this.distanceTolerance * (dx * dx + dy * dy))
					{
						this.points.Add(this.pointFactory.ConnectXmlFile(centerXRight, centerYRight, 128));
						return;
					}

					break;
			}

			// The left half is recursed into first, so the points are appended in curve order.
			GenerateSelection(x1, y1, centerXLeft, centerYLeft, centerXA, centerYA, centerXC, centerYC, depth + 1);
			GenerateSelection(centerXC, centerYC, centerXB, centerYB, centerXTop, centerYTop, x4, y4, depth + 1);
		}
	}
}
