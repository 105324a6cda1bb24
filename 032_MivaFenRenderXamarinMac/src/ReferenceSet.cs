/*
 * Builds a flat list of NetworkTable vertices from a GraphicPath and reads it back as a
 * SymbolCollection. EditStub and LoadAssembly walk the path operators: straight points are added
 * directly, and curves pass through the shared SelectionConverter, whose points FindVector appends
 * to the list. EditStub also transforms each point by a matrix. SelectComponent returns the stored
 * vertices starting at the index set by BatchBuildTemplate. Vertex objects come from
 * vertexFactory, so they stay valid only until that factory is rewound.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ReferenceSet : SymbolCollection
	{
		/// <summary>
		/// One flattener serves all curves; its factory and scale are supplied again on each
		/// DeleteView call.
		/// </summary>
		private SelectionConverter curveFlattener;

		private RegistryHelper vertexFactory;

		private double scale;

		/// <summary>
		/// Vertices in path order; each holds its command in fontHeader and its coordinates in
		/// reasonPosition and messageToken.
		/// </summary>
		internal List<NetworkTable> categoryEnabled;

		private int iteratorIndex;

		internal ReferenceSet(double scale, RegistryHelper vertexFactory)
		{
			this.categoryEnabled = new List<NetworkTable>();
			this.scale = scale;
			this.vertexFactory = vertexFactory;

			this.curveFlattener = new SelectionConverter(	0,  
														0,
														0,
														0,
														0,
														0,
														0,
														0,
														scale,
														null);
		}

		private int PublishBookmark(int index, ref double x, ref double y)
		{
			x = this.categoryEnabled[index].reasonPosition;
			y = this.categoryEnabled[index].messageToken;
			return this.categoryEnabled[index].fontHeader;
		}

		private int ViewTreeNode(int index)
		{
			return this.categoryEnabled[index].fontHeader;
		}

		/// <summary>
		/// Clears the vertices but leaves iteratorIndex unchanged.
		/// </summary>
		internal void OpenDisk(double scale)
		{
			this.categoryEnabled.Clear();
			this.scale = scale;
		}

		internal override int SelectComponent(ref double x, ref double y)
		{
			// Past the end, this keeps returning 0 without moving the index.
			if (this.iteratorIndex >= this.categoryEnabled.Count)
			{
				return 0;
			}
			return this.PublishBookmark(this.iteratorIndex++, ref x, ref y);
		}

		internal void DisableNetwork(double x, double y, int command)
		{
			this.categoryEnabled.Add(this.vertexFactory.SplitAddin(x, y, command));
		}

		internal void CleanOptions(double x, double y)
		{
			this.DisableNetwork(x, y, 1);
		}

		internal void CleanEditor(double x, double y)
		{
			this.DisableNetwork(x, y, 2);
		}

		internal override void BatchBuildTemplate(int pathId)
		{
			this.iteratorIndex = pathId;
		}

		/// <summary>
		/// Appends the flattened points. The first point comes back as 1; when solidPath is set and
		/// the list already has vertices, it becomes 2, so the curve continues the current subpath.
		/// On an empty list it starts a subpath instead. flags carries each point's stored bits,
		/// which is 128 for points made by subdivision.
		/// </summary>
		private void FindVector(SelectionConverter source, int pathId = 0, bool solidPath = true)
		{
			double x = 0.0;
			double y = 0.0;
			int command;
			int flags = 0;
			source.UncheckPartition();
			while (!BitmapStream.ViewTreeNode(command = source.ConnectRegistry(ref x, ref y, ref flags)))
			{
				if (BitmapStream.OpenDisk(command) && solidPath && this.categoryEnabled.Count > 0)
				{
					command = (2 | flags);
				}
				this.DisableNetwork(x, y, command | flags);
			}
		}

		internal void TestPath()
		{
			// Adds 79 only after a vertex command, so an empty list, or one already ending in 79,
			// gets nothing.
			if (this.categoryEnabled.Count > 0 && BitmapStream.ExitDomain(this.ViewTreeNode(this.categoryEnabled.Count - 1)))
			{
				this.DisableNetwork(0.0, 0.0, 79);
			}
		}

		/// <summary>
		/// Operator 0 adds a command 1 point and operator 1 a command 2 point. Operator 2 adds a
		/// curve from the current point through two control points to an end point. Operator 3 does
		/// the same with the current point repeated as the first control, operator 4 with the end
		/// point repeated as the second control, and operator 5 closes the subpath. Other operator
		/// values consume no points.
		/// </summary>
		internal void EditStub(GraphicPath path, MivaFen.Graphics.PdfMatrix matrix, bool close, ClientFactory pointFactory)
		{
			double x = 0.0;
			double y = 0.0;
			int pointsStart = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
				case 0:
					// Points are read two doubles at a time from PointsStart. x and y keep the
					// transformed current point as the start of the next curve.
					x = path.Points[pointsStart++];
					y = path.Points[pointsStart++];
					matrix.TransformPoint(ref x, ref y);
					this.CleanOptions(x, y);
					break;

				case 1:
					x = path.Points[pointsStart++];
					y = path.Points[pointsStart++];
					matrix.TransformPoint(ref x, ref y);
					this.CleanEditor(x, y);
					break;

				case 2:
				{
					double x1 = path.Points[pointsStart++];
					double y1 = path.Points[pointsStart++];
					double x2 = path.Points[pointsStart++];
					double y2 = path.Points[pointsStart++];
					double x3 = path.Points[pointsStart++];
					double y3 = path.Points[pointsStart++];
					matrix.TransformPoint(ref x1, ref y1);
					matrix.TransformPoint(ref x2, ref y2);
					matrix.TransformPoint(ref x3, ref y3);
					// The flattened list begins at the curve's start point, so the current point
					// is added again as a command 2 vertex.
					this.curveFlattener.DeleteView(x, y, x1, y1, x2, y2, x3, y3, this.scale, pointFactory);
					this.FindVector(this.curveFlattener, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 3:
				{
					double x2 = path.Points[pointsStart++];
					double y2 = path.Points[pointsStart++];
					double x3 = path.Points[pointsStart++];
					double y3 = path.Points[pointsStart++];
					matrix.TransformPoint(ref x2, ref y2);
					matrix.TransformPoint(ref x3, ref y3);
					this.curveFlattener.DeleteView(x, y, x, y, x2, y2, x3, y3, this.scale, pointFactory);
					this.FindVector(this.curveFlattener, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 4:
				{
					double x1 = path.Points[pointsStart++];
					double y1 = path.Points[pointsStart++];
					double x3 = path.Points[pointsStart++];
					double y3 = path.Points[pointsStart++];
					matrix.TransformPoint(ref x1, ref y1);
					matrix.TransformPoint(ref x3, ref y3);
					this.curveFlattener.DeleteView(x, y, x1, y1, x3, y3, x3, y3, this.scale, pointFactory);
					this.FindVector(this.curveFlattener, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 5:
					this.TestPath();
					break;
				}
				operatorIndex++;
			}
			// With close set, the path is closed even without operator 5; TestPath keeps a second
			// close from being added.
			if (close)
			{
				this.TestPath();
			}
		}

		/// <summary>
		/// Same walk as EditStub, but the points are used as stored, with no matrix.
		/// </summary>
		internal void LoadAssembly(GraphicPath path, bool close, ClientFactory pointFactory)
		{
			double x = 0.0;
			double y = 0.0;
			int pointsStart = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
				case 0:
					x = path.Points[pointsStart++];
					y = path.Points[pointsStart++];
					this.CleanOptions(x, y);
					break;

				case 1:
					x = path.Points[pointsStart++];
					y = path.Points[pointsStart++];
					this.CleanEditor(x, y);
					break;

				case 2:
				{
					double x1 = path.Points[pointsStart++];
					double y1 = path.Points[pointsStart++];
					double x2 = path.Points[pointsStart++];
					double y2 = path.Points[pointsStart++];
					double x3 = path.Points[pointsStart++];
					double y3 = path.Points[pointsStart++];
					this.curveFlattener.DeleteView(x, y, x1, y1, x2, y2, x3, y3, this.scale, pointFactory);
					this.FindVector(this.curveFlattener, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 3:
				{
					double x2 = path.Points[pointsStart++];
					double y2 = path.Points[pointsStart++];
					double x3 = path.Points[pointsStart++];
					double y3 = path.Points[pointsStart++];
					this.curveFlattener.DeleteView(x, y, x, y, x2, y2, x3, y3, this.scale, pointFactory);
					this.FindVector(this.curveFlattener, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 4:
				{
					double x1 = path.Points[pointsStart++];
					double y1 = path.Points[pointsStart++];
					double x3 = path.Points[pointsStart++];
					double y3 = path.Points[pointsStart++];
					this.curveFlattener.DeleteView(x, y, x1, y1, x3, y3, x3, y3, this.scale, pointFactory);
					this.FindVector(this.curveFlattener, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 5:
					this.TestPath();
					break;
				}
				operatorIndex++;
			}
			if (close)
			{
				this.TestPath();
			}
		}
	}
}
