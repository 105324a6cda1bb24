/*
 * Flattens a cubic Bezier curve into a list of points by recursive midpoint subdivision.
 * DeleteView scales the four control points and runs SelectComponent to collect the start point,
 * interior points and end point. It then scales the results back and rewinds, after which
 * UnregisterView or ConnectRegistry returns the points one per call. All points come from the
 * ClientFactory given to DeleteView, so they stay valid only until that factory is rewound.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class SelectionConverter
	{
		private const double CollinearityEpsilon = 1.0000000031710769e-30;

		private double distanceToleranceSquare;

		private double distanceToleranceManhattan;

		private int vertexIndex;

		private List<ControlDictionary> points;

		private ClientFactory pointFactory;

		internal SelectionConverter(
			double x1,
			double y1,
			double x2,
			double y2,
			double x3,
			double y3,
			double x4,
			double y4,
			double	scale,
			ClientFactory factory)
		{
			this.points = new List<ControlDictionary>();
		}

		internal void ShowDisk()
		{
			this.points.Clear();
			this.vertexIndex = 0;
		}

		internal void DeleteView(
			double x1,
			double y1,
			double x2,
			double y2,
			double x3,
			double y3,
			double x4,
			double y4,
			double scale,
			ClientFactory factory)
		{
			this.pointFactory = factory;
			this.points.Clear();

			// The tolerances apply to scaled coordinates, so a larger scale gives a finer curve.
			// With scale 4, cases 1 to 3 allow 0.5 / 4 = 0.125 source units of deviation.
			this.distanceToleranceSquare = 0.25;
			this.distanceToleranceManhattan = 4;
			
			this.SelectComponent(		x1*scale,   
										y1*scale,
										x2*scale,
										y2*scale,
										x3*scale,
										y3*scale,
										x4*scale,
										y4*scale);
			
			// A scale of 1 or 0 skips the divide; the points are then already in their final
			// units.
			if (scale != 1 && scale != 0) 
			{
				int i = 0;
				while (i < this.points.Count) 
				{
					this.points[i].fontHeader = this.points[i].fontHeader / scale;
					this.points[i].reasonPosition = this.points[i].reasonPosition / scale;
					i++;
				}
			}
			this.vertexIndex = 0;
		}

		internal void UncheckPartition()
		{
			this.vertexIndex = 0;
		}

		internal int UnregisterView(ref double x, ref double y)
		{
			if (this.vertexIndex >= this.points.Count)
			{
				return 0;
			}
			ControlDictionary point = this.points[this.vertexIndex++];
			x = point.fontHeader;
			y = point.reasonPosition;
			// The first point of the curve is returned as 1 and every later one as 2; 0 means no
			// points are left.
			if (this.vertexIndex != 1)
			{
				return 2;
			}
			return 1;
		}

		internal int ConnectRegistry(ref double x, ref double y, ref int command)
		{
			if (this.vertexIndex >= this.points.Count)
			{
				return 0;
			}
			ControlDictionary point = this.points[this.vertexIndex++];
			x = point.fontHeader;
			y = point.reasonPosition;
			// command receives the point's stored bits: 0 for the two end points and 128 for
			// subdivision points.
			command = point.messageToken;
			if (this.vertexIndex != 1)
			{
				return 2;
			}
			return 1;
		}

		internal int BatchBuildTemplate()
		{
			return this.points.Count;
		}

		internal void SelectComponent(
			double x1,
			double y1,
			double x2,
			double y2,
			double x3,
			double y3,
			double x4,
			double y4)
		{
			this.points.Add(this.pointFactory.SplitAddin(x1, y1, 0));
			this.ExitDomain(x1, y1, x2, y2, x3, y3, x4, y4, 0);
			this.points.Add(this.pointFactory.SplitAddin(x4, y4, 0));
		}

		internal void ExitDomain(
			double x1,
			double y1,
			double x2,
			double y2,
			double x3,
			double y3,
			double x4,
			double y4,
			int level)
		{
			// Depth is capped so that a call at level 13 adds nothing; a curve therefore gets at
			// most 4096 interior points.
			if (level > 12)
			{
				return;
			}
			// This is a de Casteljau split at t = 0.5: x1234, y1234 is the curve's midpoint, and
			// the two halves are recursed below.
			double x12 = (x1 + x2) / 2.0;
			double y12 = (y1 + y2) / 2.0;
			double x23 = (x2 + x3) / 2.0;
			double y23 = (y2 + y3) / 2.0;
			double x34 = (x3 + x4) / 2.0;
			double y34 = (y3 + y4) / 2.0;
			double x123 = (x12 + x23) / 2.0;
			double y123 = (y12 + y23) / 2.0;
			double x234 = (x23 + x34) / 2.0;
			double y234 = (y23 + y34) / 2.0;
			double x1234 = (x123 + x234) / 2.0;
			double y1234 = (y123 + y234) / 2.0;
			double dx = x4 - x1;
			double dy = y4 - y1;
			// d2 and d3 are the distances of the control points from the chord, multiplied by the
			// chord's length. Both are 0 when the end points coincide, which selects case 0.
			double d2 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
			double d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
			switch ((d2 > CollinearityEpsilon ? 2 : 0) + ((d3 > CollinearityEpsilon) ? 1 : 0))
			{
			case 0:
				// In the collinear case, the summed second differences of the control polygon must
				// be within distanceToleranceManhattan before the curve midpoint is taken.
				if (Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) + Math.Abs(x2 + x4 - x3 - x3) + Math.Abs(y2 + y4 - y3 - y3) <= this.distanceToleranceManhattan)
				{
					this.points.Add(this.pointFactory.SplitAddin(x1234, y1234, 128));
					return;
				}
				break;

			case 1:
				if (d3*d3 <= this.distanceToleranceSquare*(dx*dx + dy*dy))
				{
					this.points.Add(this.pointFactory.SplitAddin(x23, y23, 128));
					return;
				}
				break;

			case 2:
				// Example: a chord from (0,0) to (10,0) gives d2 = 10 * |y2|, so the test passes
				// when |y2| <= 0.5.
				if (d2*d2 <= this.distanceToleranceSquare*(dx*dx + dy*dy))
				{
					this.points.Add(this.pointFactory.SplitAddin(x23, y23, 128));
					return;
				}
				break;

			case 3:
				if ((d2 + d3)*(d2 + d3) <= this.distanceToleranceSquare*(dx*dx + dy*dy))
				{
					this.points.Add(this.pointFactory.SplitAddin(x23, y23, 128));
					return;
				}
				break;
			}
			this.ExitDomain(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
			this.ExitDomain(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
		}
	}
}
