/*
 * Flattens one cubic Bezier curve into an ordered list of points by recursive midpoint
 * subdivision, taking each point object from a shared FormResolver pool. The constructor does all
 * the work: it scales the control points, subdivides until every piece is flat, then divides the
 * stored points back by scale. Callers read the points through UncheckPlugin or CloseEditor, which
 * share one read index. IncreaseAspect rewinds that index, and ExtractRegistry empties the list.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DockingPaneSettings
	{
		private const double CollinearityEpsilon = 1.0000000031710769E-30;
		private double distanceToleranceSquare;
		private double flatnessTolerance;
		private int readIndex;
		private List<ImageProvider> points;
		private FormResolver pointPool;

		internal DockingPaneSettings(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, FormResolver pool)
		{
			this.points = new List<ImageProvider>();
			this.pointPool = pool;
			PrintFile(x1, y1, x2, y2, x3, y3, x4, y4, scale);
		}

		internal void ExtractRegistry()
		{
			points.Clear();
			readIndex = 0;
		}

		private void PrintFile(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale)
		{
			this.points.Clear();
			// These tolerances apply in scaled units. With scale 2, a deviation of 0.5 scaled
			// units is 0.25 in the caller's units, so a larger scale produces more points.
			this.distanceToleranceSquare = 0.25;
			this.flatnessTolerance = 4.0;
			ConnectIcon(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);
			if (scale != 1.0 && scale != 0.0)
			{
				int i = 0;
				while (i < this.points.Count)
				{
					this.points[i].handlerDisposed = this.points[i].handlerDisposed / scale;
					this.points[i].logID = this.points[i].logID / scale;
					i++;
				}
			}
			this.readIndex = 0;
		}
		internal void IncreaseAspect()
		{
			readIndex = 0;
		}
		/// <summary>
		/// Returns 0 once every point has been read, 1 for the first point and 2 for each later
		/// one, and writes the point into x and y.
		/// </summary>
		internal int UncheckPlugin(ref double x, ref double y)
		{
			if (readIndex >= points.Count)
			{
				return 0;
			}
			ImageProvider point = points[readIndex++];
			x = point.handlerDisposed;
			y = point.logID;
			if (readIndex != 1)
			{
				return 2;
			}
			return 1;
		}

		/// <summary>
		/// Works like UncheckPlugin but also reports the command: 0 for the two curve endpoints and
		/// 0x80 for points made by subdivision.
		/// </summary>
		internal int CloseEditor(ref double x, ref double y, ref int command)
		{
			if (readIndex >= points.Count)
			{
				return 0;
			}
			ImageProvider point = points[readIndex++];
			x = point.handlerDisposed;
			y = point.logID;
			command = point.variable;
			if (readIndex != 1)
			{
				return 2;
			}
			return 1;
		}

		internal int EnableContext()
		{
			return points.Count;
		}

		internal void ConnectIcon(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			this.points.Add(this.pointPool.FormatMethod(x1, y1, 0));
			ShowDialog(x1, y1, x2, y2, x3, y3, x4, y4, 0);
			this.points.Add(this.pointPool.FormatMethod(x4, y4, 0));
		}

		internal void ShowDialog(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
		{
			if (level <= 12)
			{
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
				double dx = (x4 - x1);
				double dy = (y4 - y1);
				// d2 and d3 are cross products of each inner control point with the chord from
				// (x1,y1) to (x4,y4). Each one equals that point's distance from the chord times
				// the chord length.
				double d2 = System.Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
				double d3 = System.Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
				// Example: for a chord from (0,0) to (10,0) with control points (3,0.2) and
				// (7,0.2), d2 = d3 = 2, which selects the default case. (2+2)^2 = 16 is at most
				// 0.25*100 = 25, so the piece counts as flat and the single point (5,0.2) is
				// added.
				switch (((d2 > DockingPaneSettings.CollinearityEpsilon) ? 2 : 0) + ((d3 > DockingPaneSettings.CollinearityEpsilon) ? 1 : 0))
				{
				case 0:
					if (System.Math.Abs(x1 + x3 - x2 - x2) + System.Math.Abs(y1 + y3 - y2 - y2) + System.Math.Abs(x2 + x4 - x3 - x3) + System.Math.Abs(y2 + y4 - y3 - y3) <= this.flatnessTolerance)
					{
						this.points.Add(this.pointPool.FormatMethod(x1234, y1234, 0x80));
						return;
					}
					break;
				case 1:
					if (d3 * d3 <= this.distanceToleranceSquare * (dx * dx + dy * dy))
					{
						this.points.Add(this.pointPool.FormatMethod(x23, y23, 0x80));
						return;
					}
					break;
				case 2:
					if (d2 * d2 <= this.distanceToleranceSquare * (dx * dx + dy * dy))
					{
						this.points.Add(this.pointPool.FormatMethod(x23, y23, 0x80));
						return;
					}
					break;
				default:
					if ((d2 + d3) * (d2 + d3) <= this.distanceToleranceSquare * (dx * dx + dy * dy))
					{
						this.points.Add(this.pointPool.FormatMethod(x23, y23, 0x80));
						return;
					}
					break;
				}
				// The piece is not flat yet, so recurse on the left half first to keep the points
				// in curve order. A piece deeper than level 12 adds no point.
				ShowDialog(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
				ShowDialog(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
			}
		}
	}
}
