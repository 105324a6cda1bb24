using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace SeldaZo
{
	/// <summary>
	/// This class collects the points of a path while it is being
	/// rendered.  Curves are broken down into line segments before
	/// their points are stored.
	/// </summary>
	internal class PartitionQueue : AssemblyToken
	{
		/// <summary>
		/// The kinds built here are 1, 2 and 79. Curves may also OR extra flag bits into a kind,
		/// and DisposeActivity reads bit 128.
		/// </summary>
		private const int MoveToKind = 1;
		private const int LineToKind = 2;
		private const int ClosingKind = 79;

		ProcessContext context;
		double dash;

		/// <summary>
		/// The points collected so far.
		/// </summary>
		internal List<StreamList> points;

		/// <summary>
		/// This is the read cursor for CheckServer(ref, ref). Clearing the points with ListDevice
		/// leaves it where it was.
		/// </summary>
		int pointIndex;


		/// <summary>
		/// Construct a new polygon; the dash value is the tolerance
		/// used when curves are broken down into line segments.
		/// </summary>
		internal PartitionQueue(double offset, ProcessContext context)
		{
			// The dash value is passed to every DialogQueue created for this path.
			this.points = new List<StreamList>();
			this.dash = offset;
			this.context = context;
		}

		/// <summary>
		/// Get a point from the array of points.
		/// </summary>
		/// <param name="icon">the index of the point desired.</param>
		/// <param name="x">the x value of the point.</param>
		/// <param name="y">the y value of the point.</param>
		/// <returns>the kind of the point.</returns>
		int CheckServer(int icon, ref double x, ref double y)
		{
			x = this.points[icon].currentUri;
			y = this.points[icon].valuesLength;
			return this.points[icon].activeVersion;
		}

		/// <summary>
		/// Get the kind of a point from the array of points.
		/// </summary>
		/// <param name="icon">the index of the point desired.</param>
		/// <returns>the kind of the point.</returns>
		int FreeProcess(int icon)
		{
			return this.points[icon].activeVersion;
		}

		/// <summary>
		/// Get the high flag of the kind of a point.
 		/// </summary>
		/// <param name="icon">the index of the point desired.</param>
		/// <returns>the flag bit of the point kind.</returns>
		int DisposeActivity(int icon)
		{
			return this.points[icon].activeVersion & 128;
		}

		/// <summary>
		/// Remove all points from this polygon.
		/// </summary>
		internal void ListDevice(double dash)
		{
			// Both the points and the tolerance are reset, so the object can be reused for the
			// next path.
			this.points.Clear();
			this.dash = dash;
		}

		/// <summary>
		/// Get the next point from the polygon.
		/// </summary>
		/// <param name="x">the x value of the point.</param>
		/// <param name="y">this y value of the point.</param>
		/// <returns>the kind of the point, or 0 when there are no more points.</returns>
		internal override int CheckServer(ref double x, ref double y)
		{
			// Once all points have been read, this returns 0 and leaves x and y untouched.
			if (this.pointIndex >= this.points.Count)
			{
				return 0;
			}
			return this.CheckServer(this.pointIndex++, ref x, ref y);
		}

		/// <summary>
		/// Get the next to last point from the polygon
		/// </summary>
		/// <param name="x">the x value of the point.</param>
		/// <param name="y">this y value of the point.</param>
		/// <returns>the kind of the point, or 0 when there is no such point.</returns>
		internal int InsertMethod(ref double x, ref double y)
		{
			// With fewer than two points, this returns 0 and x and y keep their previous values.
			if (this.points.Count > 1)
			{
				return this.CheckServer(this.points.Count - 2, ref x, ref y);
			}
			return 0;
		}

		/// <summary>
		/// Get the last point from the polygon
		/// </summary>
		/// <param name="x">the x value of the point.</param>
		/// <param name="y">this y value of the point.</param>
		/// <returns>the kind of the point, or 0 when there is no such point.</returns>
		internal int SelectDeployment(ref double x, ref double y)
		{
			if (this.points.Count > 0)
			{
				return this.CheckServer(this.points.Count - 1, ref x, ref y);
			}
			return 0;
		}


		/// <summary>
		/// Add the given arguments as a new point in the polygon.
		/// </summary>
		/// <param name="x">the x value of the point.</param>
		/// <param name="y">this y value of the point.</param>
		/// <param name="type">a value describing the point kind.</param>
		internal void ListDeployment(double x, double y, int type)
		{
			this.points.Add(this.context.DisconnectTemplate(x, y, type));
		}

		/// <summary>
		/// Add the given arguments as a new starting point in the polygon.
		/// </summary>
		/// <param name="x">the x value of the point.</param>
		/// <param name="y">this y value of the point.</param>
		internal void RebuildPlugin(double x, double y)
		{
			this.ListDeployment(x, y, MoveToKind);
		}

		/// <summary>
		/// Add the given arguments as a new line point in the polygon.
		/// </summary>
		/// <param name="x">the x value of the point.</param>
		/// <param name="y">this y value of the point.</param>
		internal void SearchNetwork(double x, double y)
		{
			this.ListDeployment(x, y, LineToKind);
		}

		/// <summary>
		/// Set the index of the next point to retrieve.
		/// </summary>
		internal override void AttachSolution(int index2)
		{
			this.pointIndex = index2;
		}

		/// <summary>
		/// Add the points of a flattened curve to the polygon.
		/// </summary>
		/// <param name="curve">The curve to flatten.</param>
		/// <param name="reserved">Not used.</param>
		/// <param name="connect">true to turn the starting point of the curve into a line point
		/// when the polygon already has points.</param>
		private void ToggleDevice(DialogQueue curve, int reserved = 0, bool connect = true)
		{
			double x = 0;
			double y = 0;
			int kind;
			int additionalFlags = 0;

			curve.SaveDomain();

			// Reads flattened points until WindowScope.ListDevice is true for the kind returned.
			while (!WindowScope.ListDevice(kind = curve.AttachSolution(ref x, ref y, ref additionalFlags)))
			{
				// Both operands are always evaluated because & does not short-circuit. A matching
				// kind becomes a line point, but only when points already exist. Otherwise the
				// curve would open a new figure instead of continuing the current one.
				if (WindowScope.InsertMethod(kind) & connect)
				{
					if (this.points.Count > 0)
					{
						// additionalFlags is ORed in again below, which leaves the value
						// unchanged.
						kind = LineToKind | additionalFlags;
					}
				}
				this.ListDeployment(x, y, kind | additionalFlags);
			}
		}


		/// <summary>
		/// Close the path.
		/// </summary>
		internal void JoinMethod()
		{
			if (this.points.Count > 0)
			{
				// The closing point is added only when WindowScope.FreeProcess accepts the last
				// point's kind. An empty polygon gets no closing point.
				if (WindowScope.FreeProcess(this.FreeProcess(this.points.Count - 1)))
				{
					this.ListDeployment(0.0, 0.0, ClosingKind);
				}
			}
		}

		/// <summary>
		/// Create a polygon from the given GraphicPath and matrix.
		/// </summary>
		/// <param name="geometryItem">the first item of the path.</param>
		/// <param name="gpMatrix">the matrix applied to the points.</param>
		/// <param name="closeFigure">true to close the path at the end.</param>
		/// <param name="flatness">passed on to the curve flattening.</param>
		internal void UnregisterDirectory(GraphicPathItem geometryItem, PdfMatrix gpMatrix, bool closeFigure, DriveFactory flatness)
		{
			double x = 0;
			double y = 0;

			GraphicPathItem item;

			// Walks the linked items through Next until it reaches null. A null first item adds
			// nothing.
			for (; geometryItem != null; geometryItem = item)
			{
				switch (geometryItem.ItemCommand)
				{
					case PathCommand.MoveTo:
						// x and y hold the current point after the matrix is applied, because the
						// next curve starts from it. If a curve comes before any MoveTo, it starts
						// from (0, 0).
						x = (double)geometryItem.Points[0];
						y = (double)geometryItem.Points[1];
						gpMatrix.TransformPoint(ref x, ref y);
						this.RebuildPlugin(x, y);
						break;
					case PathCommand.LineTo:
						x = (double)geometryItem.Points[0];
						y = (double)geometryItem.Points[1];
						gpMatrix.TransformPoint(ref x, ref y);
						this.SearchNetwork(x, y);
						break;
					case PathCommand.CurveTo:
						{
							double CPTx, CPTy;
							double xc1, yc1, xc2, yc2;

							CPTx = (double)geometryItem.Points[0];
							CPTy = (double)geometryItem.Points[1];
							xc1 = (double)geometryItem.Points[2];
							yc1 = (double)geometryItem.Points[3];
							xc2 = (double)geometryItem.Points[4];
							yc2 = (double)geometryItem.Points[5];

							gpMatrix.TransformPoint(ref CPTx, ref CPTy);
							gpMatrix.TransformPoint(ref xc1, ref yc1);
							gpMatrix.TransformPoint(ref xc2, ref yc2);

							// The curve gets the current point followed by the three transformed
							// points, in path order.
							DialogQueue cp = new DialogQueue(x, y, CPTx, CPTy, xc1, yc1, xc2, yc2, this.dash, flatness);
							this.ToggleDevice(cp, 0, true);
							// The end of the curve becomes the current point for the next item.
							x = xc2;
							y = yc2;
						}
						break;
					case PathCommand.QuadraticCurveTo:
						{
							double CPTx, CPTy;
							double xc2, yc2;

							CPTx = (double)geometryItem.Points[0];
							CPTy = (double)geometryItem.Points[1];
							xc2 = (double)geometryItem.Points[2];
							yc2 = (double)geometryItem.Points[3];

							gpMatrix.TransformPoint(ref CPTx, ref CPTy);
							gpMatrix.TransformPoint(ref xc2, ref yc2);

							// The current point is passed twice, so the first control point equals
							// the start point.
							DialogQueue cp = new DialogQueue(x, y, x, y, CPTx, CPTy, xc2, yc2, this.dash, flatness);
							this.ToggleDevice(cp, 0, true);
							x = xc2;
							y = yc2;
						}
						break;
					case PathCommand.ArcTo:
						{
							double CPTx, CPTy;
							double xc2, yc2;

							CPTx = (double)geometryItem.Points[0];
							CPTy = (double)geometryItem.Points[1];
							xc2 = (double)geometryItem.Points[2];
							yc2 = (double)geometryItem.Points[3];

							gpMatrix.TransformPoint(ref CPTx, ref CPTy);
							gpMatrix.TransformPoint(ref xc2, ref yc2);

							// The end point is passed twice, as both of the last two points.
							DialogQueue cp = new DialogQueue(x, y, CPTx, CPTy, xc2, yc2, xc2, yc2, this.dash, flatness);
							this.ToggleDevice(cp, 0, true);
							x = xc2;
							y = yc2;
						}
						break;

					case PathCommand.Close:
						this.JoinMethod();
						break;
				}
				item = geometryItem.Next;
			}
			// This still runs when the path has already closed itself. Whether another closing
			// point goes in depends on the kind check in JoinMethod.
			if (closeFigure)
			{
				this.JoinMethod();
			}
		}


		/// <summary>
		/// Create a polygon from the given GraphicPath without transforming its points.
		/// </summary>
		/// <param name="geometryItem">the first item of the path.</param>
		/// <param name="closeFigure">true to close the path at the end.</param>
		/// <param name="flatness">passed on to the curve flattening.</param>
		internal void AllocatePartition(GraphicPathItem geometryItem, bool closeFigure, DriveFactory flatness)
		{
			// This is the same walk as UnregisterDirectory without the matrix, so the points must
			// already be in device space. Changes to one walk should be made to the other too.
			double x = 0;
			double y = 0;

			GraphicPathItem item;

			for (; geometryItem != null; geometryItem = item)
			{
				switch (geometryItem.ItemCommand)
				{
					case PathCommand.MoveTo:
						x = (double)geometryItem.Points[0];
						y = (double)geometryItem.Points[1];
						this.RebuildPlugin(x, y);
						break;
					case PathCommand.LineTo:
						x = (double)geometryItem.Points[0];
						y = (double)geometryItem.Points[1];
						this.SearchNetwork(x, y);
						break;
					case PathCommand.CurveTo:
						{

							double CPTx, CPTy;
							double xc1, yc1, xc2, yc2;

							CPTx = (double)geometryItem.Points[0];
							CPTy = (double)geometryItem.Points[1];
							xc1 = (double)geometryItem.Points[2];
							yc1 = (double)geometryItem.Points[3];
							xc2 = (double)geometryItem.Points[4];
							yc2 = (double)geometryItem.Points[5];
							DialogQueue cp = new DialogQueue(x, y, CPTx, CPTy, xc1, yc1, xc2, yc2, this.dash, flatness);
							this.ToggleDevice(cp, 0, true);
							x = xc2;
							y = yc2;
						}
						break;
					case PathCommand.QuadraticCurveTo:
						{
							double CPTx, CPTy;
							double xc2, yc2;

							CPTx = (double)geometryItem.Points[0];
							CPTy = (double)geometryItem.Points[1];
							xc2 = (double)geometryItem.Points[2];
							yc2 = (double)geometryItem.Points[3];

							DialogQueue cp = new DialogQueue(x, y, x, y, CPTx, CPTy, xc2, yc2, this.dash, flatness);
							this.ToggleDevice(cp, 0, true);
							x = xc2;
							y = yc2;

						}
						break;

					case PathCommand.ArcTo:
						{
							double CPTx, CPTy;
							double xc2, yc2;

							CPTx = (double)geometryItem.Points[0];
							CPTy = (double)geometryItem.Points[1];
							xc2 = (double)geometryItem.Points[2];
							yc2 = (double)geometryItem.Points[3];

							DialogQueue cp = new DialogQueue(x, y, CPTx, CPTy, xc2, yc2, xc2, yc2, this.dash, flatness);
							this.ToggleDevice(cp, 0, true);
							x = xc2;
							y = yc2;

						}
						break;

					case PathCommand.Close:
						this.JoinMethod();
						break;
				}
				item = geometryItem.Next;
			}
			if (closeFigure)
			{
				this.JoinMethod();
			}
		}
	}
}
