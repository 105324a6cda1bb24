/*
 * Flattens a cubic Bézier curve into points by recursive midpoint subdivision. The constructor
 * scales the four control points up, subdivides them, and then divides the results back down, so
 * the flatness tests work in scaled units. Points come from a shared pool and are read back in
 * order through FormatAssistant or UnregisterBitmap. Both readers return 1 for the first point, 2
 * for later points and 0 once the list is used up, and EnableQueue rewinds them.
 */
using System.Collections.Generic;

namespace SeldaZo
{
	internal class PartitionTree
	{
		private const double collinearityEpsilon = 1.0000000031710769E-30;

		private double distanceTolerance;

		private double flatnessLimit;

		private int vertexIndex;

		private List<ClientSerializer> vertices;

		private SymbolService vertexPool;

		internal PartitionTree(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, SymbolService pool)
		{
			this.vertices = new List<ClientSerializer>();
			this.vertexPool = pool;
			Initialize(x1, y1, x2, y2, x3, y3, x4, y4, scale);
		}

		internal void ExtractReference()
		{
			vertices.Clear();
			vertexIndex = 0;
		}

		private void Initialize(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale)
		{
			this.vertices.Clear();
			// The tolerances are fixed in scaled units, so a larger scale yields more points for
			// the same curve.
			this.distanceTolerance = 0.25;
			this.flatnessLimit = 4.0;
			IncreaseMenu(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);
			// Every scale other than 0 is divided back out, so the stored points return to the
			// caller's space.
			if (scale != 0.0)
			{
				int index = 0;
				while (index < this.vertices.Count)
				{
					this.vertices[index].activeName = this.vertices[index].activeName / scale;
					this.vertices[index].keywordsDisposed = this.vertices[index].keywordsDisposed / scale;
					index++;
				}
			}
			this.vertexIndex = 0;
		}

		internal void EnableQueue()
		{
			vertexIndex = 0;
		}

		/// <summary>
		/// After the first point is read the cursor is 1, so that call returns 1; every later point
		/// returns 2.
		/// </summary>
		internal int FormatAssistant(ref double x, ref double y)
		{
			if (vertexIndex >= vertices.Count)
			{
				return 0;
			}
			int command = 1;
			ClientSerializer vertex = vertices[vertexIndex++];
			x = vertex.activeName;
			y = vertex.keywordsDisposed;
			if (vertexIndex != 1)
			{
				command = 2;
			}
			return command;
		}

		internal int UnregisterBitmap(ref double x, ref double y, ref int flags)
		{
			if (vertexIndex >= vertices.Count)
			{
				return 0;
			}
			int command = 1;
			ClientSerializer vertex = vertices[vertexIndex++];
			x = vertex.activeName;
			y = vertex.keywordsDisposed;
			flags = vertex.filterID;
			if (vertexIndex != 1)
			{
				command = 2;
			}
			return command;
		}

		internal int PrintBuilder()
		{
			return vertices.Count;
		}

		internal void IncreaseMenu(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			// Both endpoints carry command 0, while the interior points from CleanSymbol carry
			// 0x80.
			this.vertices.Add(this.vertexPool.CloseAssistant(x1, y1, 0));
			CleanSymbol(x1, y1, x2, y2, x3, y3, x4, y4, 0);
			this.vertices.Add(this.vertexPool.CloseAssistant(x4, y4, 0));
		}

		internal void CleanSymbol(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
		{
			// Depth is capped: a call at level 13 returns without adding a point.
			if (level > 12)
			{
				return;
			}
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
			// Midpoints of the control polygon; (x1234, y1234) is the curve point at t = 0.5,
			// which splits the curve into two cubics.
			double x1234 = (x123 + x234) / 2.0;
			double y1234 = (y123 + y234) / 2.0;
			double dx = x4 - x1;
			double dy = y4 - y1;
			// The cross products give each inner control point's distance from the chord
			// multiplied by the chord length.
			double d2 = System.Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
			double d3 = System.Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
			// The case value records which inner points lie off the chord: 2 for the second, 1 for
			// the third, 3 for both, and 0 for neither.
			switch (((d2 > collinearityEpsilon) ? 2 : 0) + ((d3 > collinearityEpsilon) ? 1 : 0))
			{
			case 0:
				// In the near-collinear case, the second differences of the control points are
				// summed; if they are within flatnessLimit, the curve midpoint is emitted.
				if (System.Math.Abs(x1 + x3 - x2 - x2) + System.Math.Abs(y1 + y3 - y2 - y2) + System.Math.Abs(x2 + x4 - x3 - x3) + System.Math.Abs(y2 + y4 - y3 - y3) <= this.flatnessLimit)
				{
					this.vertices.Add(this.vertexPool.CloseAssistant(x1234, y1234, 0x80));
					return;
				}
				break;
			case 1:
				// Dividing both sides by the squared chord length shows this keeps the point's
				// distance within sqrt(0.25) = 0.5 units.
				if (d3 * d3 <= this.distanceTolerance * (dx * dx + dy * dy))
				{
					this.vertices.Add(this.vertexPool.CloseAssistant(x23, y23, 0x80));
					return;
				}
				break;
			case 2:
				if (d2 * d2 <= this.distanceTolerance * (dx * dx + dy * dy))
				{
					this.vertices.Add(this.vertexPool.CloseAssistant(x23, y23, 0x80));
					return;
				}
				break;
			case 3:
				if ((d2 + d3) * (d2 + d3) <= this.distanceTolerance * (dx * dx + dy * dy))
				{
					this.vertices.Add(this.vertexPool.CloseAssistant(x23, y23, 0x80));
					return;
				}
				break;
			}
			// The first half is processed first, so points are appended in curve order.
			CleanSymbol(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
			CleanSymbol(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
		}
	}
}
