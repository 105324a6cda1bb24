/*
 * Flattens one cubic Bézier curve into a list of points by recursive midpoint subdivision, and
 * then replays them. BuildPlugin must run first, since it sets the backend that creates each point
 * and sets the tolerances; it scales the control points, subdivides, and divides the results back.
 * The stored flag is 0 for the two end points and 128 for points added between them.
 * AllocateToolbox and ProcessMemory step through the list, returning 1 for the first point, 2 for
 * later ones and 0 once the list is used up, and OpenVector rewinds.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class VectorSerializer
	{
		const double tolerance = 1E-30f;

		double distanceTolerance;
		double flatnessTolerance;
		int curveIndex;
		List<ProcessDictionary> curves;
		DomainStream backend;

		internal VectorSerializer(double ax, double ay, double bx, double by,
			double cx, double cy, double dx, double dy,
			double scale,
			DomainStream backend)
		{
			// The constructor only creates the empty list; its arguments are not stored.
			this.curves = new List<ProcessDictionary>();
		}

		internal void DisconnectForm()
		{
			curves.Clear();
			curveIndex = 0;
		}

		internal void BuildPlugin(double ax, double ay, double bx, double by,
			double cx, double cy, double dx, double dy,
			double scale,
			DomainStream backend)
		{
			this.backend = backend;
			curves.Clear();
			this.distanceTolerance = 0.25;
			this.flatnessTolerance = 4;

			UnregisterStub(ax * scale, ay * scale,
				bx * scale, by * scale,
				cx * scale, cy * scale,
				dx * scale, dy * scale);

			// Set the correct scale for each end point
			if (scale != 0 && scale != 1)
			{
				for (int i = 0; i < curves.Count; i++)
				{
					curves[i].nodePosition = curves[i].nodePosition / scale;
					curves[i].childLog = curves[i].childLog / scale;
				}
			}

			curveIndex = 0;
		}

		internal void OpenVector()
		{
			curveIndex = 0;
		}

		internal int AllocateToolbox(ref double x, ref double y)
		{
			if (curveIndex >= curves.Count)
			{
				return 0;
			}
			ProcessDictionary p = curves[curveIndex++];
			x = p.nodePosition;
			y = p.childLog;
			return curveIndex == 1 ? 1 : 2;
		}

		internal int ProcessMemory(ref double x, ref double y, ref int ending)
		{
			if (curveIndex >= curves.Count)
			{
				return 0;
			}
			ProcessDictionary p = curves[curveIndex++];
			x = p.nodePosition;
			y = p.childLog;
			ending = p.childMessage;
			return curveIndex == 1 ? 1 : 2;
		}

		internal int DisableMethod()
		{
			return curves.Count;
		}

		internal void UnregisterStub(double ax, double ay,
			double bx, double by,
			double cx, double cy,
			double dx, double dy)
		{
			// The start point is added before subdivision and the end point after, so the list
			// runs from a to d in order.
			this.curves.Add(backend.RemoveCondition(ax, ay, 0));
			RegisterToolbar(ax, ay, bx, by, cx, cy, dx, dy, 0);
			curves.Add(this.backend.RemoveCondition(dx, dy, 0));
		}

		internal void RegisterToolbar(double ax, double ay,
			double bx, double by,
			double cx, double cy,
			double dx, double dy,
			int level)
		{
			// Level 12 is the deepest level that still runs; a call at level 13 adds nothing.
			if (level > 12)
				return;

			double abx = (ax + bx) / 2;
			double aby = (ay + by) / 2;
			double bcx = (bx + cx) / 2;
			double bcy = (by + cy) / 2;
			double cdx = (cx + dx) / 2;
			double cdy = (cy + dy) / 2;
			double abcx = (abx + bcx) / 2;
			double abcy = (aby + bcy) / 2;
			double bcdx = (bcx + cdx) / 2;
			double bcdy = (bcy + cdy) / 2;
			double midX = (abcx + bcdx) / 2;
			double midY = (abcy + bcdy) / 2;

			double chordX = dx - ax;
			double chordY = dy - ay;
			// Cross products with the chord: each equals the point's distance from line a–d times
			// the chord length.
			double distB = Math.Abs((bx - dx) * chordY - (by - dy) * chordX);
			double distC = Math.Abs((cx - dx) * chordY - (cy - dy) * chordX);
			// The case adds 2 when b is off the chord and 1 when c is.
			switch ((distB > tolerance ? 2 : 0) + (distC > tolerance ? 1 : 0))
			{
				case 0:
					// All four points lie on one line, and the curve counts as flat once the
					// summed second differences are at most 4.
					if (Math.Abs(ax + cx - bx - bx) + Math.Abs(ay + cy - by - by) +
						Math.Abs(bx + dx - cx - cx) + Math.Abs(by + dy - cy - cy) <= this.flatnessTolerance)
					{
						curves.Add(this.backend.RemoveCondition(midX, midY, 128));
						return;
					}
					break;
				case 1:
					// distC² ≤ 0.25 · chord² means c lies within 0.5 units of the chord, since
					// both sides carry the chord length squared.
					if (distC * distC <= this.distanceTolerance * (chordX * chordX + chordY * chordY))
					{
						curves.Add(this.backend.RemoveCondition(bcx, bcy, 128));
						return;
					}
					break;
				case 2:
					if (distB * distB <= this.distanceTolerance * (chordX * chordX + chordY * chordY))
					{
						curves.Add(this.backend.RemoveCondition(bcx, bcy, 128));
						return;
					}
					break;
				case 3:
					if ((distB + distC) * (distB + distC) <= this.distanceTolerance * (chordX * chordX + chordY * chordY))
					{
						curves.Add(this.backend.RemoveCondition(bcx, bcy, 128));
						return;
					}
					break;
			}

			// Otherwise split at the curve midpoint and flatten the first half before the second,
			// which keeps the points in order.
			RegisterToolbar(ax, ay, abx, aby, abcx, abcy, midX, midY, level + 1);
			RegisterToolbar(midX, midY, bcdx, bcdy, cdx, cdy, dx, dy, level + 1);
		}
	}
}
