/*
 * Collects a path as a flat list of ConfigLoader points taken from pointPool and lets a reader
 * walk that list. FormatDisk and ListClient read a GraphicPath's operators and coordinates, with
 * FormatDisk first mapping each point through a PdfMatrix. They add line points directly and
 * flatten curves through curveFlattener into the same list. PublishDatabase sets the read position
 * and SaveTreeNode returns one point per call. ExtractConfig empties the list between paths. The
 * points belong to pointPool, so they can be overwritten when that pool is rewound.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	class MethodService : IconSite
	{
		/// <summary>
		/// One flattener reused for every curve; ProcessResource reloads it before each use.
		/// </summary>
		private DiskLayout curveFlattener;

		private ControlType pointPool;

		private double tolerance;

		/// <summary>
		/// Points in path order, each carrying its command.
		/// </summary>
		internal List<ConfigLoader> variableLength;

		/// <summary>
		/// Position of the next point SaveTreeNode returns. PublishDatabase sets it and
		/// SaveTreeNode advances it.
		/// </summary>
		private int readIndex;

		internal MethodService (double tolerance, ControlType pointPool)
		{
			this.variableLength = new List<ConfigLoader> ();
			this.tolerance = tolerance;
			this.pointPool = pointPool;
			this.curveFlattener = new DiskLayout (0, 0, 0, 0, 0, 0, 0, 0, tolerance, null);
		}

		private int GetPoint (int index, ref double x, ref double y)
		{
			x = this.variableLength [index].wrapperSet;
			y = this.variableLength [index].queryID;
			return this.variableLength [index].reasonSet;
		}

		private int GetCommand (int index)
		{
			return this.variableLength [index].reasonSet;
		}

		/// <summary>
		/// Empties the point list and takes a new tolerance; readIndex is left untouched.
		/// </summary>
		internal void ExtractConfig (double tolerance)
		{
			this.variableLength.Clear ();
			this.tolerance = tolerance;
		}

		internal override int SaveTreeNode (ref double x, ref double y)
		{
			// Once every point has been read, this returns 0 and leaves x and y unchanged.
			if (this.readIndex >= this.variableLength.Count) {
				return 0;
			}
			return this.GetPoint (this.readIndex++, ref x, ref y);
		}

		internal void NavigateMemory (double x, double y, int command)
		{
			// Stores the pool's own object, not a copy.
			this.variableLength.Add (this.pointPool.SortTeltanex (x, y, command));
		}

		internal void IncreaseControl (double x, double y)
		{
			this.NavigateMemory (x, y, 1);
		}

		internal void OrderOptions (double x, double y)
		{
			this.NavigateMemory (x, y, 2);
		}

		internal override void PublishDatabase (int index)
		{
			this.readIndex = index;
		}

		/// <summary>
		/// Reads every vertex of a loaded curve after DetachPane and appends it with its flags.
		/// When joinToPrevious is set and points already exist, a vertex whose command
		/// ToolboxInfo.NavigateMemory accepts is given command 2 | flags, the same command
		/// OrderOptions uses. The curve's first point therefore joins the points already in the
		/// list; in an empty list it keeps its own command.
		/// </summary>
		private void AddFlattenedCurve (DiskLayout curve, int pathId = 0, bool joinToPrevious = true)
		{
			double x = 0, y = 0;
			int command; int flags = 0;
			curve.DetachPane ();
			while ( !ToolboxInfo.ExtractConfig (command = curve.ReplaceMenuItem (ref x, ref y, ref flags))) {
				if (ToolboxInfo.NavigateMemory (command) && joinToPrevious) {
					if (this.variableLength.Count > 0) {
						command = (2 | flags);
					}
				}
				this.NavigateMemory (x, y, command | flags);
			}
		}

		internal void ResolveConfig ()
		{
			if (this.variableLength.Count > 0) {
				// Appends a point (0, 0) with command 79 only when ToolboxInfo.DisconnectView
				// accepts the last point's command. An empty list is left as it is.
				if (ToolboxInfo.DisconnectView (this.GetCommand (this.variableLength.Count - 1))) {
					this.NavigateMemory (0, 0, 79);
				}
			}
		}

		/// <summary>
		/// Adds path's operators starting at OperatorsStart, reading coordinates from Points
		/// starting at PointsStart and moving each one through matrix. Operators 0 and 1 read one
		/// point each, 2 reads three (two controls and an end), 3 and 4 read two each, and 5 reads
		/// none.
		/// </summary>
		internal void FormatDisk (GraphicPath path, PdfMatrix matrix, bool close, ControlStream curvePool)
		{
			double currentX = 0, currentY = 0;
			double control1X, control1Y, control2X, control2Y, endX, endY;
			int pointIndex = path.PointsStart;
			for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++) {
				switch (path.Operators [operatorIndex]) {
				case (0):
					currentX = path.Points [pointIndex++];
					currentY = path.Points [pointIndex++];
					// currentX and currentY keep the already-transformed point, so a following
					// curve starts from it without transforming it a second time.
					matrix.TransformPoint (ref currentX, ref currentY);
					this.IncreaseControl (currentX, currentY);
					continue;
				case (1):
					currentX = path.Points [pointIndex++];
					currentY = path.Points [pointIndex++];
					matrix.TransformPoint (ref currentX, ref currentY);
					this.OrderOptions (currentX, currentY);
					continue;
				case (2):
					control1X = path.Points [pointIndex++];
					control1Y = path.Points [pointIndex++];
					control2X = path.Points [pointIndex++];
					control2Y = path.Points [pointIndex++];
					endX = path.Points [pointIndex++];
					endY = path.Points [pointIndex++];
					matrix.TransformPoint (ref control1X, ref control1Y);
					matrix.TransformPoint (ref control2X, ref control2Y);
					matrix.TransformPoint (ref endX, ref endY);
					this.curveFlattener.ProcessResource (currentX, currentY, control1X, control1Y, control2X, control2Y, endX, endY, this.tolerance, curvePool);
					this.AddFlattenedCurve (this.curveFlattener, 0);
					currentX = endX;
					currentY = endY;
					continue;
				case (3):
					control2X = path.Points [pointIndex++];
					control2Y = path.Points [pointIndex++];
					endX = path.Points [pointIndex++];
					endY = path.Points [pointIndex++];
					matrix.TransformPoint (ref control2X, ref control2Y);
					matrix.TransformPoint (ref endX, ref endY);
					// Operator 3 uses the current point as the first control point.
					this.curveFlattener.ProcessResource (currentX, currentY, currentX, currentY, control2X, control2Y, endX, endY, this.tolerance, curvePool);
					this.AddFlattenedCurve (this.curveFlattener, 0);
					currentX = endX;
					currentY = endY;
					continue;
				case (4):
					control1X = path.Points [pointIndex++];
					control1Y = path.Points [pointIndex++];
					endX = path.Points [pointIndex++];
					endY = path.Points [pointIndex++];
					matrix.TransformPoint (ref control1X, ref control1Y);
					matrix.TransformPoint (ref endX, ref endY);
					// Operator 4 repeats the end point as the second control point.
					this.curveFlattener.ProcessResource (currentX, currentY, control1X, control1Y, endX, endY, endX, endY, this.tolerance, curvePool);
					this.AddFlattenedCurve (this.curveFlattener, 0);
					currentX = endX;
					currentY = endY;
					continue;
				case (5):
					this.ResolveConfig ();
					continue;
				}
			}
			// close has the same effect as a final operator 5.
			if (close)
				this.ResolveConfig ();
		}

		/// <summary>
		/// Same walk as FormatDisk, but coordinates are used as stored, with no matrix.
		/// </summary>
		internal void ListClient (GraphicPath path, bool close, ControlStream curvePool)
		{
			double currentX = 0, currentY = 0;
			double control1X, control1Y, control2X, control2Y, endX, endY;
			int pointIndex = path.PointsStart;
			for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex ++) {
				switch (path.Operators [operatorIndex]) {
				case (0):
					currentX = path.Points [pointIndex++];
					currentY = path.Points [pointIndex++];
					this.IncreaseControl (currentX, currentY);
					break;
				case (1):
					currentX = path.Points [pointIndex++];
					currentY = path.Points [pointIndex++];
					this.OrderOptions (currentX, currentY);
					break;
				case (2):
					control1X = path.Points [pointIndex++];
					control1Y = path.Points [pointIndex++];
					control2X = path.Points [pointIndex++];
					control2Y = path.Points [pointIndex++];
					endX = path.Points [pointIndex++];
					endY = path.Points [pointIndex++];
					this.curveFlattener.ProcessResource (currentX, currentY, control1X, control1Y, control2X, control2Y, endX, endY, this.tolerance, curvePool);
					this.AddFlattenedCurve (this.curveFlattener, 0);
					currentX = endX;
					currentY = endY;
					break;
				case (3):
					control2X = path.Points [pointIndex++];
					control2Y = path.Points [pointIndex++];
					endX = path.Points [pointIndex++];
					endY = path.Points [pointIndex++];
					this.curveFlattener.ProcessResource (currentX, currentY, currentX, currentY, control2X, control2Y, endX, endY, this.tolerance, curvePool);
					this.AddFlattenedCurve (this.curveFlattener, 0);
					currentX = endX;
					currentY = endY;
					break;
				case (4):
					control1X = path.Points [pointIndex++];
					control1Y = path.Points [pointIndex++];
					endX = path.Points [pointIndex++];
					endY = path.Points [pointIndex++];
					this.curveFlattener.ProcessResource (currentX, currentY, control1X, control1Y, endX, endY, endX, endY, this.tolerance, curvePool);
					this.AddFlattenedCurve (this.curveFlattener, 0);
					currentX = endX;
					currentY = endY;
					break;
				case (5):
					this.ResolveConfig ();
					break;
				}
			}
			if (close)
				this.ResolveConfig ();
		}
	}
}
