/*
 * Turns a GraphicPath's operator and coordinate arrays into a flat list of flagged points,
 * optionally passing each coordinate through a PdfMatrix. Moves and lines add one point each; each
 * bezier segment is loaded into one reusable ReferenceHelper and its flattened points are drained
 * into the list. Every point object comes from the shared FormLoader pool, and the base-class
 * overrides read the list back through a cursor.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class PartitionLayout : SymbolHelper
	{
		//path operators
		const int MoveToOperator = 0;
		/// <summary>
		/// Codes from path.Operators; each fixes how many doubles BuildPath reads: 2 for move and
		/// line, 6 for a full bezier, 4 for the shortened ones.
		/// </summary>
		const int LineToOperator = 1;
		const int BezierToOperator = 2;
		const int BezierToCurrentOperator = 3;
		const int BezierToDuplicateOperator = 4;
		const int ClosePathOperator = 5;

		//point flags
		const int MoveToFlag = 1;
		const int LineToFlag = 2;
		const int ClosePathFlags = 79;

		ReferenceHelper m_Bezier;

		int m_CurrentPointIndex;

		double m_LineWidth;

		/// <summary>
		/// Source of every point object; if the pool is rewound, nodes still referenced from
		/// m_PolyPoints get overwritten.
		/// </summary>
		FormLoader m_Points;

		internal List<DatabaseToken> m_PolyPoints;

		internal PartitionLayout(double lineWidth, FormLoader points)
		{
			m_PolyPoints = new List<DatabaseToken>();
			m_LineWidth = lineWidth;
			m_Points = points;
			m_Bezier = new ReferenceHelper(0, 0, 0, 0, 0, 0, 0, 0, lineWidth, null);
		}

		/// <summary>
		/// Copies the coordinates of entry index into the ref arguments and returns its flag; index
		/// must lie inside the list.
		/// </summary>
		private int Clone(int index, ref double pointX, ref double pointY)
		{
			pointX = m_PolyPoints[index].m_PointX;
			pointY = m_PolyPoints[index].m_PointY;
			return m_PolyPoints[index].index;
		}

		private int Clone(int item)
		{
			return m_PolyPoints[item].index;
		}

		/// <summary>
		/// Empties the list and sets the width for later curves; the read cursor, the pool and
		/// m_Bezier keep their state.
		/// </summary>
		internal  void Clear(double lineWidth)
		{
			m_PolyPoints.Clear();
			m_LineWidth = lineWidth;
		}

		/// <summary>
		/// Returns the next point's flag and advances the cursor; past the end it returns 0 and
		/// leaves the arguments untouched.
		/// </summary>
		internal override int FindXmlFile(ref double pointX, ref double pointY)
		{
			if (m_CurrentPointIndex < m_PolyPoints.Count)
			{
				return Clone(m_CurrentPointIndex++, ref pointX, ref pointY);
			}
			return 0;
		}

		internal void Move(double x, double y, int operatorFlag)
		{
			m_PolyPoints.Add(m_Points.OrderPane(x, y, operatorFlag));
		}

		internal void MoveTo(double x, double y)
		{
			Move(x, y, MoveToFlag);
		}

		internal void LineTo(double x, double y)
		{
			Move(x, y, LineToFlag);
		}

		/// <summary>
		/// Positions the read cursor without bounds checks; a value at or past the end makes
		/// FindXmlFile return 0 at once.
		/// </summary>
		internal override void CheckGroup(int index)
		{
			m_CurrentPointIndex = index;
		}

		/// <summary>
		/// Appends the flattened points of a prepared bezier, ORing cornerPointFlags, which
		/// AddPlugin may update by ref, into each stored flag.
		/// </summary>
		private void CreateIterator(ReferenceHelper bezier, int cornerPointFlags = 0, bool removeGapPoint = true)
		{
			double currentX;
			double currentY;
			int pointFlag = 0;

			//Flattening bezier curve.
			bezier.CopyDeployment();

			currentX = 0;
			currentY = 0;

			// The flag that makes DisconnectMenuItem return true ends the loop and is never
			// stored.
			while (!DockingPaneQueue.DisconnectMenuItem(pointFlag = bezier.AddPlugin(ref currentX, ref currentY, ref cornerPointFlags)))
			{
				//if there is preceding point to instance and operator is move the replace the move operator with line operator.
				if (DockingPaneQueue.DeleteVector(pointFlag) && removeGapPoint)
				{
					// Only applies when points already exist: a flag for which DeleteVector
					// returns true becomes a line point joining the curve to earlier output, while
					// on an empty list it is kept.
					if (m_PolyPoints.Count > 0)
					{
						pointFlag = LineToFlag | cornerPointFlags;
					}
				}

				Move(currentX, currentY, pointFlag | cornerPointFlags);
			}
		}

		/// <summary>
		/// Does nothing on an empty list; otherwise, when DisconnectQueue accepts the last point's
		/// flag, appends a (0,0) marker whose flag records the closure.
		/// </summary>
		internal void ClosePath()
		{
			if (m_PolyPoints.Count > 0)
			{
				if (DockingPaneQueue.DisconnectQueue(Clone(m_PolyPoints.Count - 1)))
				{
					Move(0, 0, ClosePathFlags);
				}
			}
		}

		//This method adds bezier lines and transforms point using the transform matrix passed to it.
		internal void BuildPath(GraphicPath path, PdfMatrix transform, bool disableFlattening, AddinQueue bezierPoints)
		{
			// The current point starts at the origin, so a curve that comes before any move begins
			// at (0,0).
			double currentPointX = 0;
			double currentPointY = 0;
			double x3, y3, x2, y2, x1, y1;
			int pathPointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;

			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case MoveToOperator:
						currentPointX = path.Points[pathPointIndex++];
						currentPointY = path.Points[pathPointIndex++];
						// Points are transformed before storing, and the transformed value becomes
						// the current point that later curves start from.
						transform.TransformPoint(ref currentPointX, ref currentPointY);
						MoveTo(currentPointX, currentPointY);
						break;

					case LineToOperator:
						currentPointX = path.Points[pathPointIndex++];
						currentPointY = path.Points[pathPointIndex++];
						transform.TransformPoint(ref currentPointX, ref currentPointY);
						LineTo(currentPointX, currentPointY);
						break;

					case BezierToOperator:

						x1 = path.Points[pathPointIndex++];
						y1 = path.Points[pathPointIndex++];
						x2 = path.Points[pathPointIndex++];
						y2 = path.Points[pathPointIndex++];
						x3 = path.Points[pathPointIndex++];
						y3 = path.Points[pathPointIndex++];

						//transform bezier points.
						transform.TransformPoint(ref x1, ref y1);
						transform.TransformPoint(ref x2, ref y2);
						transform.TransformPoint(ref x3, ref y3);

						m_Bezier.FormatDomain(currentPointX, currentPointY, x1, y1, x2, y2, x3, y3, m_LineWidth, bezierPoints);
						CreateIterator(m_Bezier);

						currentPointX = x3;
						currentPointY = y3;
						break;

					case BezierToCurrentOperator:

						x2 = path.Points[pathPointIndex++];
						y2 = path.Points[pathPointIndex++];
						x3 = path.Points[pathPointIndex++];
						y3 = path.Points[pathPointIndex++];

						//transform bezier points.
						transform.TransformPoint(ref x2, ref y2);
						transform.TransformPoint(ref x3, ref y3);

						// The first control point equals the current point: from (10,10) with read
						// values (20,0,30,10), controls are (10,10) and (20,0), ending at (30,10).
						m_Bezier.FormatDomain(currentPointX, currentPointY, currentPointX, currentPointY, x2, y2, x3, y3, m_LineWidth, bezierPoints);
						CreateIterator(m_Bezier);

						currentPointX = x3;
						currentPointY = y3;
						break;

					case BezierToDuplicateOperator:

						x1 = path.Points[pathPointIndex++];
						y1 = path.Points[pathPointIndex++];
						x3 = path.Points[pathPointIndex++];
						y3 = path.Points[pathPointIndex++];

						//transform bezier points.
						transform.TransformPoint(ref x1, ref y1);
						transform.TransformPoint(ref x3, ref y3);

						// The second control point repeats the end point, so only x1,y1 shapes the
						// curve.
						m_Bezier.FormatDomain(currentPointX, currentPointY, x1, y1, x3, y3, x3, y3, m_LineWidth, bezierPoints);
						CreateIterator(m_Bezier);

						currentPointX = x3;
						currentPointY = y3;
						break;

					case ClosePathOperator:
						ClosePath();
						break;
				}
				operatorIndex++;
			}
			//for safe.
			if (disableFlattening)
			{
				// When disableFlattening is true, a closing marker is attempted even if the path
				// had no close operator.
				ClosePath();
			}
		}

		/// <summary>
		/// Same walk as the overload above but without a transform; coordinates are stored exactly
		/// as read.
		/// </summary>
		internal void BuildPath(GraphicPath path, bool disableFlattening, AddinQueue bezierPoints)
		{
			double currentPointX = 0;
			double currentPointY = 0;
			double x3, y3, x2, y2, x1, y1;
			int pathPointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;

			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case MoveToOperator:
						currentPointX = path.Points[pathPointIndex++];
						currentPointY = path.Points[pathPointIndex++];
						MoveTo(currentPointX, currentPointY);
						break;

					case LineToOperator:
						currentPointX = path.Points[pathPointIndex++];
						currentPointY = path.Points[pathPointIndex++];
						LineTo(currentPointX, currentPointY);
						break;

					case BezierToOperator:

						x1 = path.Points[pathPointIndex++];
						y1 = path.Points[pathPointIndex++];
						x2 = path.Points[pathPointIndex++];
						y2 = path.Points[pathPointIndex++];
						x3 = path.Points[pathPointIndex++];
						y3 = path.Points[pathPointIndex++];

						m_Bezier.FormatDomain(currentPointX, currentPointY, x1, y1, x2, y2, x3, y3, m_LineWidth, bezierPoints);
						CreateIterator(m_Bezier);

						currentPointX = x3;
						currentPointY = y3;
						break;

					case BezierToCurrentOperator:

						x2 = path.Points[pathPointIndex++];
						y2 = path.Points[pathPointIndex++];
						x3 = path.Points[pathPointIndex++];
						y3 = path.Points[pathPointIndex++];

						m_Bezier.FormatDomain(currentPointX, currentPointY, currentPointX, currentPointY, x2, y2, x3, y3, m_LineWidth, bezierPoints);
						CreateIterator(m_Bezier);

						currentPointX = x3;
						currentPointY = y3;
						break;

					case BezierToDuplicateOperator:

						x1 = path.Points[pathPointIndex++];
						y1 = path.Points[pathPointIndex++];
						x3 = path.Points[pathPointIndex++];
						y3 = path.Points[pathPointIndex++];

						m_Bezier.FormatDomain(currentPointX, currentPointY, x1, y1, x3, y3, x3, y3, m_LineWidth, bezierPoints);
						CreateIterator(m_Bezier);

						currentPointX = x3;
						currentPointY = y3;
						break;

					case ClosePathOperator:
						ClosePath();
						break;
				}
				operatorIndex++;
			}
			//for safe.
			if (disableFlattening)
			{
				ClosePath();
			}
		}
	}
}
