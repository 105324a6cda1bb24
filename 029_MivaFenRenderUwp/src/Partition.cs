/*
 * Turns a GraphicPath's operators and coordinates into a flat list of flagged points taken from a
 * ProjectSet pool. Bézier curves are broken into points by one shared flattener at the current
 * tolerance. ConnectOptions maps every point through a matrix first, while QuoteMemory stores
 * coordinates as given. Readers then take the points back one at a time through FormatBitmap, from
 * the position set by ProcessCondition. IncreaseXmlFile empties the list so the same object can
 * build another path.
 */
namespace MivaFen.Render.Uwp
{
	using System.Collections.Generic;

	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;

	internal class Partition : ActivityDictionary
	{
		/// <summary>
		/// Operator codes as stored in GraphicPath.Operators. MoveTo and LineTo consume two
		/// coordinates, CurveTo six, the V and Y forms four, and ClosePath none.
		/// </summary>
		private const int MoveToOperator = 0;
		private const int LineToOperator = 1;
		private const int CurveToOperator = 2;
		private const int CurveToVOperator = 3;
		private const int CurveToYOperator = 4;
		private const int ClosePathOperator = 5;

		/// <summary>
		/// Built once with zero coordinates and reused for every curve; ShowCommand reloads it with
		/// each curve's points, tolerance and segment pool.
		/// </summary>
		private ToolbarHelper curveFlattener;
		private ProjectSet pointPool;
		private double tolerance;
		/// <summary>
		/// Points in build order. The nodes belong to pointPool, which overwrites them in place
		/// once it is rewound, so the list must be read before the pool is reused.
		/// </summary>
		internal List<BookmarkEditor> rootCategory;
		private int readIndex;

		internal Partition(double tolerance, ProjectSet pointPool)
		{
			rootCategory = new List<BookmarkEditor>();

			this.tolerance = tolerance;
			this.pointPool = pointPool;
			curveFlattener = new ToolbarHelper(0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, tolerance, null);
		}

		private int GetPoint(int index, ref double x, ref double y)
		{
			x = rootCategory[index].idInitialized;
			y = rootCategory[index].pathAvailable;
			return rootCategory[index].keywordsToken;
		}

		private int GetPointFlags(int index)
		{
			return rootCategory[index].keywordsToken;
		}

		/// <summary>
		/// Changes the tolerance used for later curves; readIndex and the pool's position are left
		/// unchanged.
		/// </summary>
		internal void IncreaseXmlFile(double tolerance)
		{
			rootCategory.Clear();
			this.tolerance = tolerance;
		}

		/// <summary>
		/// Writes the coordinates of the point at readIndex to x and y, advances, and returns its
		/// flags. Past the end it returns 0 and leaves x and y alone. With three points, four calls
		/// return the flags of points 0, 1 and 2, then 0.
		/// </summary>
		internal override int FormatBitmap(ref double x, ref double y)
		{
			if (readIndex >= rootCategory.Count)
			{
				return 0;
			}
			return GetPoint(readIndex++, ref x, ref y);
		}

		internal void InsertActivity(double x, double y, int flags)
		{
			rootCategory.Add(pointPool.ResolveSymbol(x, y, flags));
		}

		/// <summary>
		/// Flag 1 marks a MoveTo point; FormatMemory gives line points flag 2.
		/// </summary>
		internal void CopyDevice(double x, double y)
		{
			InsertActivity(x, y, 1);
		}

		internal void FormatMemory(double x, double y)
		{
			InsertActivity(x, y, 2);
		}

		/// <summary>
		/// Setting 0 rewinds the reader. An index at or past Count makes the next read return 0,
		/// and a negative index throws from the List indexer.
		/// </summary>
		internal override void ProcessCondition(int index)
		{
			readIndex = index;
		}

		/// <summary>
		/// After PrintActivity, each CopyAction call yields a point with its flags, until
		/// FunctionLoader.RegisterOutline accepts the flags; that final result is not stored.
		/// </summary>
		private void AddCurvePoints(ToolbarHelper flattener, int level = 0, bool mergeFlags = true)
		{
			double x = 0d;
			double y = 0d;
			int flags;
			int extraFlags = 0;
			flattener.PrintActivity();

			while (!FunctionLoader.RegisterOutline(flags = flattener.CopyAction(ref x, ref y, ref extraFlags)))
			{
				// If points already exist, flags picked out by FunctionLoader.IncreaseXmlFile are
				// replaced by 2, the value line points carry; on an empty list the flattener's
				// flags are kept.
				if (FunctionLoader.IncreaseXmlFile(flags) && mergeFlags)
				{
					if (rootCategory.Count > 0)
						flags = 2 | extraFlags;
				}
				InsertActivity(x, y, flags | extraFlags);
			}
		}

		/// <summary>
		/// Appends a point at (0, 0) with flag value 79 only when the last point's flags pass
		/// FunctionLoader.EditOptions; an empty list gets nothing.
		/// </summary>
		internal void ResolveControl()
		{
			if (rootCategory.Count > 0)
			{
				if (FunctionLoader.EditOptions(GetPointFlags(rootCategory.Count - 1)))
				{
					InsertActivity(0d, 0d, 79);
				}
			}
		}

		/// <summary>
		/// Walks the operators from OperatorsStart, reading coordinates from PointsStart in step. x
		/// and y hold the current point, already mapped and starting at (0, 0), which becomes each
		/// curve's start. An unknown operator code consumes no coordinates.
		/// </summary>
		internal void ConnectOptions(GraphicPath path, PdfMatrix matrix, bool closePath, PartitionSet segmentPool)
		{
			double x = 0d;
			double y = 0d;
			double x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;

			while (operatorIndex < (path.OperatorsStart + path.OperatorsCount))
			{
				switch (path.Operators[operatorIndex])
				{
					case MoveToOperator:

						x = path.Points[pointIndex++];
						y = path.Points[pointIndex++];

						matrix.TransformPoint(ref x, ref y);

						CopyDevice(x, y);

						break;

					case LineToOperator:

						x = path.Points[pointIndex++];
						y = path.Points[pointIndex++];

						matrix.TransformPoint(ref x, ref y);

						FormatMemory(x, y);

						break;

					case CurveToOperator:

						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];

						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);

						curveFlattener.ShowCommand(x, y, x1, y1, x2, y2, x3, y3, tolerance, segmentPool);
						AddCurvePoints(curveFlattener);
						// The curve's end becomes the current point, so MoveTo (10, 20) followed
						// by a curve ending at (30, 40) makes the next curve start at (30, 40).
						x = x3;
						y = y3;
						break;

					case CurveToVOperator:

						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];

						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);

						// The V form reuses the current point as the first control point.
						curveFlattener.ShowCommand(x, y, x, y, x2, y2, x3, y3, tolerance, segmentPool);
						AddCurvePoints(curveFlattener);
						x = x3;
						y = y3;
						break;

					case CurveToYOperator:

						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];

						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x3, ref y3);

						// The Y form repeats the end point as the second control point.
						curveFlattener.ShowCommand(x, y, x1, y1, x3, y3, x3, y3, tolerance, segmentPool);
						AddCurvePoints(curveFlattener);
						x = x3;
						y = y3;
						break;

					case ClosePathOperator:

						ResolveControl();
						break;
				}
				operatorIndex++;
			}
			// Closes the last figure the same way an explicit ClosePath operator does.
			if (closePath)
			{
				ResolveControl();
			}
		}

		/// <summary>
		/// Same walk as ConnectOptions, but the coordinates are stored unmapped, so the current
		/// point stays in path space.
		/// </summary>
		internal void QuoteMemory(GraphicPath path, bool closePath, PartitionSet segmentPool)
		{
			double x = 0d;
			double y = 0d;
			double x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;

			while (operatorIndex < (path.OperatorsStart + path.OperatorsCount))
			{
				switch (path.Operators[operatorIndex])
				{
					case MoveToOperator:

						x = path.Points[pointIndex++];
						y = path.Points[pointIndex++];
						CopyDevice(x, y);
						break;

					case LineToOperator:

						x = path.Points[pointIndex++];
						y = path.Points[pointIndex++];

						FormatMemory(x, y);
						break;

					case CurveToOperator:

						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];

						curveFlattener.ShowCommand(x, y, x1, y1, x2, y2, x3, y3, tolerance, segmentPool);
						AddCurvePoints(curveFlattener);
						x = x3;
						y = y3;
						break;

					case CurveToVOperator:

						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];

						curveFlattener.ShowCommand(x, y, x, y, x2, y2, x3, y3, tolerance, segmentPool);
						AddCurvePoints(curveFlattener);
						x = x3;
						y = y3;
						break;

					case CurveToYOperator:

						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];

						curveFlattener.ShowCommand(x, y, x1, y1, x3, y3, x3, y3, tolerance, segmentPool);
						AddCurvePoints(curveFlattener);
						x = x3;
						y = y3;
						break;

					case ClosePathOperator:

						ResolveControl();
						break;
				}
				operatorIndex++;
			}
			if (closePath)
			{
				ResolveControl();
			}
		}
	}
}
