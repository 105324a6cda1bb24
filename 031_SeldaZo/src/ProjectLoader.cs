/*
 * Builds a flat vertex list from graphic paths and replays it as a NodeLoader. OpenCommand and
 * OpenDockingPane walk a path's operator codes and read points in x,y pairs. They add kind-1 and
 * kind-2 vertices directly and send the three curve forms through one reusable curve object, whose
 * flattened output AddCurve appends. OpenCommand also maps every point through a matrix first.
 * Vertices come from the vertexPool, RemoveDevice closes the open figure, and DisconnectAspect
 * clears the list. SplitView sets the read position and GenerateView reads the vertices back in
 * order.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class ProjectLoader : NodeLoader
	{
		private Dialog curve;

		private BitmapScope vertexPool;

		private double approximationScale;

		/// <summary>
		/// Holds the vertices in insertion order; GenerateView reads from iterator onward.
		/// </summary>
		internal List<BookmarkInfo> handlerMap;

		private int iterator;

		internal ProjectLoader(double approximationScale, BitmapScope vertexPool)
		{
			handlerMap = new List<BookmarkInfo>();
			this.approximationScale = approximationScale;
			this.vertexPool = vertexPool;
			// A single curve object is re-initialised by DetachTeltanex for every curve segment.
			curve = new Dialog(0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, approximationScale, null);
		}

		/// <summary>
		/// Copies the vertex's coordinates out and returns its command.
		/// </summary>
		private int GetVertex(int index, ref double x, ref double y)
		{
			x = handlerMap[index].dataInitialized;
			y = handlerMap[index].currentNames;
			return handlerMap[index].queryToken;
		}

		private int GetCommand(int index)
		{
			return handlerMap[index].queryToken;
		}

		internal void DisconnectAspect(double approximationScale)
		{
			handlerMap.Clear();
			this.approximationScale = approximationScale;
		}

		/// <summary>
		/// Returns 0, the end kind that ConnectFile tests for, once every vertex has been read;
		/// otherwise it yields the next vertex and advances.
		/// </summary>
		internal override int GenerateView(ref double x, ref double y)
		{
			if (iterator >= handlerMap.Count)
			{
				return 0;
			}
			return GetVertex(iterator++, ref x, ref y);
		}

		internal void AttachQueue(double x, double y, int command)
		{
			handlerMap.Add(vertexPool.FindCondition(x, y, command));
		}

		internal void EditAssistant(double x, double y)
		{
			AttachQueue(x, y, 1);
		}

		internal void RegisterPackage(double x, double y)
		{
			AttachQueue(x, y, 2);
		}

		internal override void SplitView(int pathId)
		{
			iterator = pathId;
		}

		/// <summary>
		/// Rewinds the curve with DeployCommand, then drains OrderVector until it yields kind 0.
		/// When solidPath is set, a kind-1 vertex from the curve becomes a kind-2 vertex with the
		/// curve's flags if the list already has vertices, so the flattened points join the current
		/// figure instead of starting a new one.
		/// </summary>
		private void AddCurve(Dialog source, int pathId = 0, bool solidPath = true)
		{
			double x = 0d;
			double y = 0d;
			int command;
			int flags = 0;
			source.DeployCommand();
			while (!DatabaseLayout.ConnectFile(command = source.OrderVector(ref x, ref y, ref flags)))
			{
				if (DatabaseLayout.DisconnectAspect(command) & solidPath)
				{
					if (handlerMap.Count > 0)
					{
						command = 2 | flags;
					}
				}
				AttachQueue(x, y, command | flags);
			}
		}

		/// <summary>
		/// Appends the close command 79 only when the last vertex's kind is 1 to 14 with no flag
		/// bits. So closing an empty list, or closing twice in a row, adds nothing, because 79
		/// itself fails ListPath.
		/// </summary>
		internal void RemoveDevice()
		{
			if (handlerMap.Count > 0)
			{
				if (DatabaseLayout.ListPath(GetCommand(handlerMap.Count - 1)))
				{
					AttachQueue(0, 0, 79);
				}
			}
		}

		/// <summary>
		/// Operator 0 reads one point as a kind-1 vertex, 1 reads one point as a kind-2 vertex, 2
		/// to 4 read three or two points for the curve object, and 5 closes the figure. Other codes
		/// consume no points. lastX and lastY keep the transformed current point, so each curve
		/// starts where the previous segment ended.
		/// </summary>
		internal void OpenCommand(GraphicPath path, PdfMatrix matrix, bool closePath, DeviceCollection context)
		{
			double lastX = 0;
			double lastY = 0;
			int pointIndex = path.PointsStart;
			// pointIndex advances by two per point, so Points must hold as many values as the
			// operators consume, starting at PointsStart.
			for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
			{
				switch (path.Operators[i])
				{
					case 0:
					{
						lastX = path.Points[pointIndex++];
						lastY = path.Points[pointIndex++];
						matrix.TransformPoint(ref lastX, ref lastY);
						EditAssistant(lastX, lastY);
						continue;
					}
					case 1:
					{
						lastX = path.Points[pointIndex++];
						lastY = path.Points[pointIndex++];
						matrix.TransformPoint(ref lastX, ref lastY);
						RegisterPackage(lastX, lastY);
						continue;
					}
					case 2:
					{
						double x1 = path.Points[pointIndex++];
						double y1 = path.Points[pointIndex++];
						double x2 = path.Points[pointIndex++];
						double y2 = path.Points[pointIndex++];
						double x3 = path.Points[pointIndex++];
						double y3 = path.Points[pointIndex++];
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);
						curve.DetachTeltanex(lastX, lastY, x1, y1, x2, y2, x3, y3, approximationScale, context);
						AddCurve(curve, 0, true);
						lastX = x3;
						lastY = y3;
						continue;
					}
					case 3:
					{
						double x2 = path.Points[pointIndex++];
						double y2 = path.Points[pointIndex++];
						double x3 = path.Points[pointIndex++];
						double y3 = path.Points[pointIndex++];
						matrix.TransformPoint(ref x2, ref y2);
						matrix.TransformPoint(ref x3, ref y3);
						// Form 3 gives only two points, so the current point is repeated as the
						// curve's first control position.
						curve.DetachTeltanex(lastX, lastY, lastX, lastY, x2, y2, x3, y3, approximationScale, context);
						AddCurve(curve, 0, true);
						lastX = x3;
						lastY = y3;
						continue;
					}
					case 4:
					{
						double x1 = path.Points[pointIndex++];
						double y1 = path.Points[pointIndex++];
						double x3 = path.Points[pointIndex++];
						double y3 = path.Points[pointIndex++];
						matrix.TransformPoint(ref x1, ref y1);
						matrix.TransformPoint(ref x3, ref y3);
						// Form 4 gives two points, so the end point is repeated as the curve's
						// third position.
						curve.DetachTeltanex(lastX, lastY, x1, y1, x3, y3, x3, y3, approximationScale, context);
						AddCurve(curve, 0, true);
						lastX = x3;
						lastY = y3;
						continue;
					}
					case 5:
					{
						RemoveDevice();
						continue;
					}
					default:
					{
						continue;
					}
				}
			}
			// When closePath is set, the last figure is closed after all operators, subject to the
			// same check inside RemoveDevice.
			if (closePath)
			{
				RemoveDevice();
			}
		}

		/// <summary>
		/// This is the same walk as OpenCommand, except the points are used as given, with no
		/// matrix transform.
		/// </summary>
		internal void OpenDockingPane(GraphicPath path, bool closePath, DeviceCollection context)
		{
			double lastX = 0;
			double lastY = 0;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case 0:
					{
						lastX = path.Points[pointIndex++];
						lastY = path.Points[pointIndex++];
						EditAssistant(lastX, lastY);
						break;
					}
					case 1:
					{
						lastX = path.Points[pointIndex++];
						lastY = path.Points[pointIndex++];
						RegisterPackage(lastX, lastY);
						break;
					}
					case 2:
					{
						double x1 = path.Points[pointIndex++];
						double y1 = path.Points[pointIndex++];
						double x2 = path.Points[pointIndex++];
						double y2 = path.Points[pointIndex++];
						double x3 = path.Points[pointIndex++];
						double y3 = path.Points[pointIndex++];
						curve.DetachTeltanex(lastX, lastY, x1, y1, x2, y2, x3, y3, approximationScale, context);
						AddCurve(curve, 0, true);
						lastX = x3;
						lastY = y3;
						break;
					}
					case 3:
					{
						double x2 = path.Points[pointIndex++];
						double y2 = path.Points[pointIndex++];
						double x3 = path.Points[pointIndex++];
						double y3 = path.Points[pointIndex++];
						curve.DetachTeltanex(lastX, lastY, lastX, lastY, x2, y2, x3, y3, approximationScale, context);
						AddCurve(curve, 0, true);
						lastX = x3;
						lastY = y3;
						break;
					}
					case 4:
					{
						double x1 = path.Points[pointIndex++];
						double y1 = path.Points[pointIndex++];
						double x3 = path.Points[pointIndex++];
						double y3 = path.Points[pointIndex++];
						curve.DetachTeltanex(lastX, lastY, x1, y1, x3, y3, x3, y3, approximationScale, context);
						AddCurve(curve, 0, true);
						lastX = x3;
						lastY = y3;
						break;
					}
					case 5:
					{
						RemoveDevice();
						break;
					}
				}
				operatorIndex++;
			}
			if (closePath)
			{
				RemoveDevice();
			}
		}
	}
}
