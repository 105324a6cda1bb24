/*
 * Builds a flattened point list from a path: each operator becomes typed points taken from a
 * shared pool, curves are broken into points by FileQueue at the given flatness, and closes are
 * marked by type 79. ExtractNetwork maps coordinates through a matrix first, while AddMenu uses
 * them as given. Readers step through the list with SaveResource from the position set by
 * OpenBookmark, and ReduceStore and CopyToolbox read the last two points.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class ToolboxLayout : GroupFactory
	{
		private ReferenceSettings pointPool;
		private double flatness;
		internal List<FunctionService> wrapper;
		private int readIndex;
		internal ToolboxLayout(double flatness, ReferenceSettings pointPool)
		{
			wrapper = new List<FunctionService>();
			this.flatness = flatness;
			this.pointPool = pointPool;
		}
		private int GetPoint(int index, ref double x, ref double y)
		{
			x = wrapper[index].wrapperSet;
			y = wrapper[index].variableHandle;
			// Returns the point's type and writes its coordinates through x and y.
			return wrapper[index].dataHeader;
		}
		private int GetPointType(int index)
		{
			return wrapper[index].dataHeader;
		}
		private int GetPointFlag(int index)
		{
			return wrapper[index].dataHeader & 128;
		}
		internal void HideTreeNode(double flatness)
		{
			wrapper.Clear();
			this.flatness = flatness;
		}
		internal override int SaveResource(ref double x, ref double y)
		{
			// Returns 0 once every point has been read; otherwise it returns the next point's type
			// and advances.
			return (readIndex >= wrapper.Count) ? 0 : GetPoint(readIndex++, ref x, ref y);
		}

		internal int ReduceStore(ref double x, ref double y)
		{
			// Second-to-last point, or 0 when fewer than two points exist.
			return (wrapper.Count > 1) ? GetPoint(wrapper.Count - 2, ref x, ref y) : 0;
		}

		internal int CopyToolbox(ref double x, ref double y)
		{
			return (wrapper.Count > 0) ? GetPoint(wrapper.Count - 1, ref x, ref y) : 0;
		}

		internal void FindActivator(double x, double y, int type)
		{
			wrapper.Add(pointPool.EditActivator(x, y, type));
		}
		internal void Uncheck(double x, double y)
		{
			// Move targets are stored as type 1 and line targets as type 2.
			FindActivator(x, y, 1);
		}
		internal void AllocateComponent(double x, double y)
		{
			FindActivator(x, y, 2);
		}
		internal override void OpenBookmark(int index)
		{
			readIndex = index;
		}
		private void AddCurve(FileQueue curve, int depth = 0, bool joinStart = true)
		{
			double x = 0, y = 0;
			int ptType;
			int index = 0;
			// Resets the curve's output; each OpenBookmark call then yields a point until it
			// returns kind 0.
			curve.DisableReference();
			while (!PackageEditor.HideTreeNode((ptType = curve.OpenBookmark(ref x, ref y, ref index))))
			{
				// A curve's own type-1 start point becomes type 2 when points already exist, which
				// joins the curve to the current subpath instead of starting a new one.
				if (PackageEditor.ReduceStore(ptType) & joinStart)
				{
					if (wrapper.Count > 0)
						ptType = 2 | index;
				}
				FindActivator(x, y, ptType | index);
			}
		}
		internal void ShowAspect()
		{
			if (wrapper.Count > 0)
			{
				int wrapperType = GetPointType(wrapper.Count - 1);
				// Adds a close marker only when the last point has kind 1 to 14, so an empty list
				// or one already ending in a close (kind 15) gets none.
				if (PackageEditor.SplitWindow(wrapperType))
				{
					// close shape
					FindActivator(0, 0, 79);
				}
			}
		}
		internal void ExtractNetwork(GraphicPath path, PdfMatrix matrix, bool close, DriveStream pool)
		{
			double x = 0, y = 0;
			double x1, y1, x2, y2, x3, y3;
			int index = path.PointsStart;
			// Operators and points are read from their own start offsets, and the point index
			// advances by two values for each coordinate pair consumed.
			int end = path.OperatorsStart + path.OperatorsCount;
			for (int i = path.OperatorsStart; i < end; i++)
			{
				switch (path.Operators[i])
				{
					case 0:
						x = path.Points[index++];
						y = path.Points[index++];
						matrix.TransformPoint(ref x, ref y);
						Uncheck(x, y);
						break;
					case 1:
						x = path.Points[index++];
						y = path.Points[index++];
						matrix.TransformPoint(ref x, ref y);
						AllocateComponent(x, y);
						break;
					case 2:
						// Operator 2 reads three pairs, two control points and an end point, and
						// starts the curve from the current point.
						x1 = path.Points[index++];
						y1 = path.Points[index++];
						x2 = path.Points[index++];
						y2 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);
						FileQueue p = new FileQueue(x, y, x1, y1, x2, y2, x3, y3, flatness, pool);
						AddCurve(p);
						// The curve's transformed end becomes the current point for the next
						// operator.
						x = x3;
						y = y3;
						break;
					case 3:
						x2 = path.Points[index++];
						y2 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);
						// Operator 3 reads two pairs and uses the current point as the first
						// control point.
						FileQueue p1 = new FileQueue(x, y, x, y, x2, y2, x3, y3, flatness, pool);
						AddCurve(p1);
						x = x3;
						y = y3;
						break;
					case 4:
						x1 = path.Points[index++];
						y1 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x3, ref y3);
						// Operator 4 reads two pairs and repeats the end point as the second
						// control point.
						FileQueue p2 = new FileQueue(x, y, x1, y1, x3, y3, x3, y3, flatness, pool);
						AddCurve(p2);
						x = x3;
						y = y3;
						break;
					case 5:
						ShowAspect();
						break;
				}
			}
			// Adds a close marker at the end unless the last point already is one.
			if (close) ShowAspect();
		}
		internal void AddMenu(GraphicPath path, bool close, DriveStream pool)
		{
			double x = 0, y = 0;
			double x1, y1, x2, y2, x3, y3;
			int index = path.PointsStart;
			int end = path.OperatorsStart + path.OperatorsCount;
			for (int i = path.OperatorsStart; i < end; i++)
			{
				// Handles operators the same way as ExtractNetwork, but uses the coordinates
				// untransformed.
				switch (path.Operators[i])
				{
					case 0:
						x = path.Points[index++];
						y = path.Points[index++];
						Uncheck(x, y);
						break;
					case 1:
						x = path.Points[index++];
						y = path.Points[index++];
						AllocateComponent(x, y);
						break;
					case 2:
						x1 = path.Points[index++];
						y1 = path.Points[index++];
						x2 = path.Points[index++];
						y2 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];
						FileQueue p = new FileQueue(x, y, x1, y1, x2, y2, x3, y3, flatness, pool);
						AddCurve(p);
						x = x3;
						y = y3;
						break;
					case 3:
						x2 = path.Points[index++];
						y2 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];
						FileQueue p1 = new FileQueue(x, y, x, y, x2, y2, x3, y3, flatness, pool);
						AddCurve(p1);
						x = x3;
						y = y3;
						break;
					case 4:
						x1 = path.Points[index++];
						y1 = path.Points[index++];
						x3 = path.Points[index++];
						y3 = path.Points[index++];
						FileQueue p2 = new FileQueue(x, y, x1, y1, x3, y3, x3, y3, flatness, pool);
						AddCurve(p2);
						x = x3;
						y = y3;
						break;
					case 5:
						ShowAspect();
						break;
				}
			}
			if (close) ShowAspect();
		}
	}
}
