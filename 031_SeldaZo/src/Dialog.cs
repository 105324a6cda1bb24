/*
 * Flattens a cubic Bezier curve into points by recursive midpoint subdivision, then hands the
 * points out one by one. DetachTeltanex sets the point pool and tolerances and builds the list.
 * InsertAction or OrderVector then read the list through a shared cursor, which DeployCommand
 * rewinds.
 */
using System.Collections.Generic;
namespace SeldaZo {
	class Dialog {
		const double Epsilon = 1e-30f;
		double distanceTolerance;
		double flatnessTolerance;
		int position;
		List<ConnectionEventArgs> points;
		DeviceCollection pointPool;
		/// <summary>
		/// Only allocates the list. DetachTeltanex must run before any points are generated,
		/// because it sets the pool.
		/// </summary>
		internal Dialog(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, DeviceCollection pool) {
			points = new List<ConnectionEventArgs>();
		}
		internal void ListVector() {
			points.Clear();
			position = 0;
		}
		internal void DetachTeltanex(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, DeviceCollection pool) {
			pointPool = pool;
			points.Clear();
			distanceTolerance = 0.25;
			flatnessTolerance = 4;
			GenerateView(x1 * scale, y1 * scale, x2 * scale,
				y2 * scale, x3 * scale, y3 * scale, x4 * scale,
				y4 * scale);
			// Subdividing at the scaled size makes the fixed tolerances finer in the caller's
			// units. The points are divided back afterwards.
			if(scale > 1) {
				for(int i = 0; i < points.Count; i++) {
					points[i].queryToken = points[i].queryToken / scale;
					points[i].dataInitialized = points[i].dataInitialized / scale;
				}
			}
			position = 0;
		}
		internal void DeployCommand() {
			position = 0;
		}
		/// <summary>
		/// Returns 1 for the first point, 2 for each later point and 0 at the end.
		/// </summary>
		internal int InsertAction(ref double x, ref double y) {
			if(position >= points.Count)
				return 0;
			ConnectionEventArgs data = points[position++];
			x = data.queryToken;
			y = data.dataInitialized;
			return position == 1 ? 1 : 2;
		}
		internal int OrderVector(ref double x, ref double y, ref int command) {
			if(position >= points.Count)
				return 0;
			ConnectionEventArgs data = points[position++];
			x = data.queryToken;
			y = data.dataInitialized;
			command = data.currentNames;
			return position == 1 ? 1 : 2;
		}
		internal int SplitView() {
			return points.Count;
		}
		internal void GenerateView(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4) {
			points.Add(pointPool.FindCondition(x1, y1, 0));
			ListPath(x1, y1, x2, y2, x3, y3, x4, y4, 0);
			points.Add(pointPool.FindCondition(x4, y4, 0));
		}
		internal void ListPath(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level) {
			// Approximation recursion deep enough
			if(level > 12)
				return;
			// Splits the curve at t = 0.5. Center is the curve point there, and left and right are
			// the new inner control points.
			double mx = (x1 + x2) / 2;
			double my = (y1 + y2) / 2;
			double dx = (x2 + x3) / 2;
			double dy = (y2 + y3) / 2;
			double ex = (x3 + x4) / 2;
			double ey = (y3 + y4) / 2;
			double leftX = (mx + dx) / 2;
			double leftY = (my + dy) / 2;
			double rightX = (dx + ex) / 2;
			double rightY = (dy + ey) / 2;
			double centerX = (leftX + rightX) / 2;
			double centerY = (leftY + rightY) / 2;
			// d2 and d3 are each control point's distance from the chord, multiplied by the chord
			// length.
			double ax = x4 - x1;
			double ay = y4 - y1;
			double d2 = System.Math.Abs((x2 - x4) * ay - (y2 - y4) * ax);
			double d3 = System.Math.Abs((x3 - x4) * ay - (y3 - y4) * ax);
			// The key adds 2 when the first control point is off the chord and 1 when the second
			// is. When both lie on the chord, flatness is judged by the summed second differences
			// instead.
			switch((d2 > Epsilon ? 2 : 0) + (d3 > Epsilon ? 1 : 0)) {
				case 0: if(System.Math.Abs(x1 + x3 - x2 - x2) + System.Math.Abs(y1 + y3 - y2 - y2) + System.Math.Abs(x2 + x4 - x3 - x3) + System.Math.Abs(y2 + y4 - y3 - y3) <= flatnessTolerance) {
					points.Add(pointPool.FindCondition(centerX, centerY, 128));
					return;
				}
				break;
				case 1: if(d3 * d3 <= distanceTolerance * (ax * ax + ay * ay)) {
					points.Add(pointPool.FindCondition(dx, dy, 128));
					return;
				}
				break;
				// Keeps a control point within 0.5 units of the chord. For example, chord
				// (0,0)-(10,0) with a control point at (3,0.4) gives d2 = 4, and 16 <= 0.25 * 100.
				case 2: if(d2 * d2 <= distanceTolerance * (ax * ax + ay * ay)) {
					points.Add(pointPool.FindCondition(dx, dy, 128));
					return;
				}
				break;
				default: if((d2 + d3) * (d2 + d3) <= distanceTolerance * (ax * ax + ay * ay)) {
					points.Add(pointPool.FindCondition(dx, dy, 128));
					return;
				}
				break;
			}
			ListPath(x1, y1, mx, my, leftX, leftY, centerX, centerY, level + 1);
			ListPath(centerX, centerY, rightX, rightY, ex, ey, x4, y4, level + 1);
		}
	}
}
