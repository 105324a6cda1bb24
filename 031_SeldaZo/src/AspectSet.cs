/*
 * Turns a cubic curve given by four control points into a list of vertices by halving it
 * recursively. PublishConnection scales the points, adds the start point, lets ShowConnection add
 * interior points until each piece is flat enough, and adds the end point. When scale is above 1
 * it then divides the points by scale again. DeployTextFile and InsertPartition read the vertices
 * one at a time through vertexIndex, and FindStub and LoadEditor clear or rewind that cursor.
 * Vertices come from the PaneSettings given to PublishConnection, so vertexFactory must be set
 * before ReplacePlugin runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeldaZo
{
	internal class AspectSet
	{
		private const double CurveCollinearityEpsilon = 1.0000000031710769E-30;
		private double distanceToleranceSquare;
		private double approximationTolerance;

		private int vertexIndex;

		private List<LineToken> points;

		private PaneSettings vertexFactory;

		/// <summary>
		/// Only creates the empty list, because the curve arguments take effect only in
		/// PublishConnection.
		/// </summary>
		internal AspectSet(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, PaneSettings factory)
		{
			points = new List<LineToken>();
		}

		internal void FindStub()
		{
			points.Clear();
			vertexIndex = 0;
		}

		internal void PublishConnection(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, PaneSettings factory)
		{
			vertexFactory = factory;

			points.Clear();

			// Both tolerances apply to the scaled coordinates, so a larger scale yields more
			// vertices for the same curve.
			distanceToleranceSquare = 0.25;
			approximationTolerance = 4;

			ReplacePlugin(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);

			if (scale > 1)
			{
				int i = 0;

				while (i < points.Count)
				{
					points[i].previousName = points[i].previousName / scale;
					points[i].nextLog = points[i].nextLog / scale;

					i++;
				}
			}

			vertexIndex = 0;
		}

		internal void LoadEditor()
		{
			vertexIndex = 0;
		}

		/// <summary>
		/// Returns 0 once every vertex has been read, 1 for the first vertex and 2 for each later
		/// one. The cursor is advanced before the test, so the first call sees 1.
		/// </summary>
		internal int DeployTextFile(ref double x, ref double y)
		{
			if (vertexIndex >= points.Count)
			{
				return 0;
			}

			LineToken vertex = points[vertexIndex++];
			x = vertex.previousName;
			y = vertex.nextLog;

			if (vertexIndex != 1)
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}
		/// <summary>
		/// Also reports each vertex's flag: 0 for the two end points and 128 for points added by
		/// subdivision.
		/// </summary>
		internal int InsertPartition(ref double x, ref double y, ref Int32 flags)
		{
			if (vertexIndex >= points.Count)
			{
				return 0;
			}

			LineToken vertex = points[vertexIndex++];
			x = vertex.previousName;
			y = vertex.nextLog;
			flags = vertex.versionList;

			if (vertexIndex != 1)
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}

		internal int CopyNetwork()
		{
			return points.Count;
		}

		internal void ReplacePlugin(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			points.Add(vertexFactory.EnableControl(x1, y1, 0));
			ShowConnection(x1, y1, x2, y2, x3, y3, x4, y4, 0);
			points.Add(vertexFactory.EnableControl(x4, y4, 0));
		}

		/// <summary>
		/// Recursion stops past level 12, and that branch adds no point. da and db are the
		/// distances of the inner control points from the start-end chord, multiplied by the chord
		/// length. Example: (0,0),(0,10),(10,10),(10,0) gives dx 10, dy 0 and da = db = 100, so
		/// case 3 applies. 200 squared exceeds 0.25 × 100, so the curve is split.
		/// </summary>
		internal void ShowConnection(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
		{
			if (level > 12)
			{
				return;
			}

			double tempX1 = (x1 + x2) / 2;
			double tempY1 = (y1 + y2) / 2;
			double tempX2 = (x2 + x3) / 2;
			double tempY2 = (y2 + y3) / 2;
			double tempX3 = (x3 + x4) / 2;
			double tempY3 = (y3 + y4) / 2;
			double tempX12 = (tempX1 + tempX2) / 2;
			double tempY12 = (tempY1 + tempY2) / 2;
			double tempX23 = (tempX2 + tempX3) / 2;
			double tempY23 = (tempY2 + tempY3) / 2;
			double tempX123 = (tempX12 + tempX23) / 2;
			double tempY123 = (tempY12 + tempY23) / 2;
			double dx = x4 - x1;
			double dy = y4 - y1;
			double da = System.Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
			double db = System.Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);

			// Case 0 means both inner points lie on the chord. It tests second differences against
			// approximationTolerance and emits the curve midpoint, while the other cases emit the
			// midpoint of the inner control points.
			switch (((da > AspectSet.CurveCollinearityEpsilon) ? 2 : 0) + ((db > AspectSet.CurveCollinearityEpsilon) ? 1 : 0))
			{
				case 0:
					{
						if (System.Math.Abs(x1 + x3 - x2 - x2) + System.Math.Abs(y1 + y3 - y2 - y2) + System.Math.Abs(x2 + x4 - x3 - x3) + System.Math.Abs(y2 + y4 - y3 - y3) <= approximationTolerance)
						{
							points.Add(vertexFactory.EnableControl(tempX123, tempY123, 128));
							return;
						}
						break;
					}
				case 1:
					{
						if (db * db <= distanceToleranceSquare * (dx * dx + dy * dy))
						{
							points.Add(vertexFactory.EnableControl(tempX2, tempY2, 128));
							return;
						}
						break;
					}
				case 2:
					{
						if (da * da <= distanceToleranceSquare * (dx * dx + dy * dy))
						{
							points.Add(vertexFactory.EnableControl(tempX2, tempY2, 128));
							return;
						}
						break;
					}
				case 3:
					{
						if ((da + db) * (da + db) <= distanceToleranceSquare * (dx * dx + dy * dy))
						{
							points.Add(vertexFactory.EnableControl(tempX2, tempY2, 128));
							return;
						}
						break;
					}
			}

			// The two halves of a split at the parameter midpoint, recursed in this order so that
			// points are added from start to end.
			ShowConnection(x1, y1, tempX1, tempY1, tempX12, tempY12, tempX123, tempY123, level + 1);
			ShowConnection(tempX123, tempY123, tempX23, tempY23, tempX3, tempY3, x4, y4, level + 1);
		}
	}
}
