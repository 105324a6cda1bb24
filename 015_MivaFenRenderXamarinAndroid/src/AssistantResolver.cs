/*
 * Flattens a cubic curve into a polyline by recursive midpoint subdivision and hands the points
 * out one by one. TogglePane sets the point factory, scales the control points, subdivides and
 * divides the results back by the scale. HidePackage or DisconnectBookmark then return 1 for the
 * first point, 2 for later ones and 0 when none are left, and OpenTextFile rewinds the read
 * position.
 */
namespace MivaFen.Render.Xamarin.Android {
	using System;

	internal class AssistantResolver {
		private const double CollinearityEpsilon = 1.0000000031710769E-30;
		private double distanceToleranceSquare;
		private double manhattanTolerance;
		private int readIndex;
		private System.Collections.Generic.List<MethodHelper> points;
		private SolutionScope pointFactory;

		internal AssistantResolver(double x1,double y1,double x2,double y2,double x3,double y3,double x4,double y4,double scale,SolutionScope pointFactory) {
			points = new System.Collections.Generic.List<MethodHelper>();
		}

		internal void GenerateResource() {
			points.Clear();
			readIndex = 0;
		}

		/// <summary>
		/// Call this before reading, since it supplies pointFactory. The tolerances apply in scaled
		/// units, so a larger scale yields more points.
		/// </summary>
		internal void TogglePane(double x1,double y1,double x2,double y2,double x3,double y3,double x4,double y4,double scale,SolutionScope pointFactory) {
			this.pointFactory = pointFactory;
			points.Clear();
			distanceToleranceSquare = 0.25;
			manhattanTolerance = 4;
			InsertDatabase(x1 * scale,y1 * scale,x2 * scale,y2 * scale,x3 * scale,y3 * scale,x4 * scale,y4 * scale);
			// Skipping scale 0 avoids a division by zero, and scale 1 needs no pass.
			if(scale != 1 && scale != 0) {
				int i = 0;
				while(i < points.Count) {
					points[i].firstWindow = points[i].firstWindow / scale;
					points[i].currentSession = points[i].currentSession / scale;
					i++;
				}
			}
			readIndex = 0;
		}

		internal void OpenTextFile() {
			readIndex = 0;
		}

		internal int HidePackage(ref double x,ref double y) {
			if(readIndex >= points.Count) {
				return 0;
			}
			MethodHelper point = points[readIndex++];
			x = point.firstWindow;
			y = point.currentSession;
			if(readIndex != 1) {
				return 2;
			}
			return 1;
		}

		internal int DisconnectBookmark(ref double x,ref double y,ref int command) {
			if(readIndex >= points.Count) {
				return 0;
			}
			MethodHelper point = points[readIndex++];
			x = point.firstWindow;
			y = point.currentSession;
			command = point.valuesMap;
			if(readIndex != 1) {
				return 2;
			}
			return 1;
		}

		internal int PrintFile() {
			return points.Count;
		}

		internal void InsertDatabase(double x1,double y1,double x2,double y2,double x3,double y3,double x4,double y4) {
			points.Add(pointFactory.SplitDirectory(x1,y1,0));
			EnablePackage(x1,y1,x2,y2,x3,y3,x4,y4,0);
			points.Add(pointFactory.SplitDirectory(x4,y4,0));
		}

		/// <summary>
		/// Recursion stops past level 12. d2 and d3 are each inner control point's distance from
		/// the chord times the chord length. The switch value gets 2 when the second point is off
		/// the chord and 1 when the third is.
		/// </summary>
		internal void EnablePackage(double x1,double y1,double x2,double y2,double x3,double y3,double x4,double y4,int level) {
			if(level > 12) {
				return;
			}
			double x12 = (x1 + x2) / 2;
			double y12 = (y1 + y2) / 2;
			double x23 = (x2 + x3) / 2;
			double y23 = (y2 + y3) / 2;
			double x34 = (x3 + x4) / 2;
			double y34 = (y3 + y4) / 2;
			double x123 = (x12 + x23) / 2;
			double y123 = (y12 + y23) / 2;
			double x234 = (x23 + x34) / 2;
			double y234 = (y23 + y34) / 2;
			double x1234 = (x123 + x234) / 2;
			double y1234 = (y123 + y234) / 2;
			double dx = x4 - x1;
			double dy = y4 - y1;
			double d2 = System.Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
			double d3 = System.Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
			switch((d2 > CollinearityEpsilon ? 2 : 0) + (d3 > CollinearityEpsilon ? 1 : 0)) {
			case 0:
				// In the collinear case the curve is accepted when the summed second differences
				// are within 4; (0,0),(1,0),(2,0),(3,0) gives 0.
				if(System.Math.Abs(x1 + x3 - x2 - x2) + System.Math.Abs(y1 + y3 - y2 - y2) + System.Math.Abs(x2 + x4 - x3 - x3) + System.Math.Abs(y2 + y4 - y3 - y3) <= manhattanTolerance) {
					points.Add(pointFactory.SplitDirectory(x1234,y1234,128));
					return;
				}
				break;
			case 1:
				if(d3 * d3 <= distanceToleranceSquare * (dx * dx + dy * dy)) {
					points.Add(pointFactory.SplitDirectory(x23,y23,128));
					return;
				}
				break;
			case 2:
				if(d2 * d2 <= distanceToleranceSquare * (dx * dx + dy * dy)) {
					points.Add(pointFactory.SplitDirectory(x23,y23,128));
					return;
				}
				break;
			case 3:
				// With chord (0,0)-(10,0) and controls (3,0.2),(7,0.2), d2 and d3 are both 2 and
				// 16 <= 0.25*100, so only (5,0.2) is emitted. At height 0.4 the test is 64 > 25
				// and the curve splits.
				if((d2 + d3) * (d2 + d3) <= distanceToleranceSquare * (dx * dx + dy * dy)) {
					points.Add(pointFactory.SplitDirectory(x23,y23,128));
					return;
				}
				break;
			}
			// Doing the left half first keeps the emitted points in curve order.
			EnablePackage(x1,y1,x12,y12,x123,y123,x1234,y1234,level + 1);
			EnablePackage(x1234,y1234,x234,y234,x34,y34,x4,y4,level + 1);
		}
	}
}
