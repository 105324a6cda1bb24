/*
 * Collects a flat vertex list from a GraphicPath, either with each point mapped through a
 * PdfMatrix (DisconnectPartition) or with points as given (Rebuild). Move and line operators
 * append one vertex with flags 1 or 2. Curve operators are handed to a ProjectScope, and every
 * point it emits is appended. Close operators end the contour through RebuildNetwork. Nodes come
 * from the shared ViewSettings pool, so they stay valid only until that pool is rewound. The class
 * also serves as a MenuFactory source: ToggleDrive sets the read position and RemoveDrive returns
 * the vertices in order.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class GroupInvoker : MenuFactory
	{
		#region Fields

		private ProjectScope _rasterizer;
		private ViewSettings _memory;
		private double _roundOff;
		/// <summary>
		/// Vertices are appended in path order. QuoteForm clears the list but leaves the read index
		/// where it was, so ToggleDrive is needed before reading again.
		/// </summary>
		internal List<StubStack> Vertices;
		private int _indexInVertices;

		#endregion

		internal GroupInvoker(double roundOff, ViewSettings memory)
		{
			Vertices = new List<StubStack>();
			_roundOff = roundOff;
			_memory = memory;
			// The rasterizer's own roundOff is fixed here, but each CloneImage call passes the
			// current _roundOff, so changes made by QuoteForm still take effect.
			_rasterizer = new ProjectScope(0, 0, 0, 0, 0, 0, 0, 0, roundOff, null);
		}

		private int RebuildAspect(int index, ref double x, ref double y)
		{
			x = Vertices[index].X;
			y = Vertices[index].Y;
			
			return Vertices[index].Flags;
		}

		private int FormatDeployment(int index)
		{
			return Vertices[index].Flags;
		}
		
		internal void QuoteForm(double roundOff)
		{
			Vertices.Clear();
			_roundOff = roundOff;
		}

		internal override int RemoveDrive(ref double x, ref double y)
		{
			// Past the end it returns 0 and leaves x and y unchanged.
			if (_indexInVertices >= Vertices.Count)
				return 0;
			
			return RebuildAspect(_indexInVertices++, ref x, ref y);
		}

		internal void CheckDirectory(double x, double y, int flags)
		{
			Vertices.Add(_memory.ChangeAssistant(x, y, flags));
		}
		
		internal void UpdateToolbar(double x, double y)
		{
			CheckDirectory(x, y, 1);
		}
		
		internal void OrderXmlFile(double x, double y)
		{
			CheckDirectory(x, y, 2);
		}

		internal override void ToggleDrive(int index)
		{
			_indexInVertices = index;
		}

		private void NavigateAssembly(ProjectScope rasterizer, int offset = 0, bool joinFirst = true)
		{
			double x = 0;
			double y = 0;
			int lineTo;

			int marker = 0;
			// Rewinds the rasterizer so DetachProject yields its points from the start.
			rasterizer.ResolveReference();

			while (!DriveEditor.FormatDeployment(lineTo = rasterizer.DetachProject(ref x, ref y, ref marker)))
			{
				// With joinFirst, a QuoteForm code is turned into 2 (the flag OrderXmlFile uses)
				// when vertices already exist. The generated points then continue the current
				// contour instead of opening a new one. Marker bits are ORed into every stored
				// flag.
				if (DriveEditor.QuoteForm(lineTo) && joinFirst)
				{
					if (Vertices.Count > 0)
						lineTo = 2 | marker;
				}
				CheckDirectory(x, y, lineTo | marker);
			}
		}

		internal void RebuildNetwork()
		{
			// Does nothing on an empty list. Otherwise it appends a vertex at (0, 0) with flags
			// 79, but only when the last vertex's flags pass DriveEditor.SplitPage.
			if (Vertices.Count > 0)
			{
				if (DriveEditor.SplitPage(FormatDeployment(Vertices.Count - 1)))
					CheckDirectory(0, 0, 79);
			}
		}

		internal void DisconnectPartition(GraphicPath path, PdfMatrix matrix, bool close, PluginContext context)
		{
			double prevX = 0;
			double prevY = 0;
			double centerX, centerY, rightX, rightY, topRightX, topRightY;
			// Points holds x, y pairs starting at PointsStart and is consumed in step with the
			// operators. Each operator advances indexOnPoints by the number of coordinates it
			// reads.
			int indexOnPoints = (int)path.PointsStart;

			int indexOnOperators = (int)path.OperatorsStart;
			for (; indexOnOperators < path.OperatorsStart + path.OperatorsCount; indexOnOperators++)
			{
				switch (path.Operators[indexOnOperators])
				{
					case 0:	// MOVE_TO
						prevX = path.Points[indexOnPoints++];
						prevY = path.Points[indexOnPoints++];
						matrix.TransformPoint(ref prevX, ref prevY);
						UpdateToolbar(prevX, prevY);
						break;

					case 1:	// LINE_TO
						prevX = path.Points[indexOnPoints++];
						prevY = path.Points[indexOnPoints++];
						matrix.TransformPoint(ref prevX, ref prevY);
						OrderXmlFile(prevX, prevY);
						break;

					// Reads three points and passes the current point plus these three to the
					// rasterizer as eight coordinates. The last point becomes the new current
					// point.
					case 2:
						centerX = path.Points[indexOnPoints++];
						centerY = path.Points[indexOnPoints++];
						rightX = path.Points[indexOnPoints++];
						rightY = path.Points[indexOnPoints++];
						topRightX = path.Points[indexOnPoints++];
						topRightY = path.Points[indexOnPoints++];
						matrix.TransformPoint(ref centerX, ref centerY);
						matrix.TransformPoint(ref rightX, ref rightY);
						matrix.TransformPoint(ref topRightX, ref topRightY);
						_rasterizer.CloneImage(prevX, prevY, centerX, centerY, rightX, rightY, topRightX, topRightY, _roundOff, context);
						NavigateAssembly(_rasterizer, 0, true);
						prevX = topRightX;
						prevY = topRightY;
						break;

					// Reads two points and repeats the current point in the second slot.
					case 3:
						rightX = path.Points[indexOnPoints++];
						rightY = path.Points[indexOnPoints++];
						topRightX = path.Points[indexOnPoints++];
						topRightY = path.Points[indexOnPoints++];
						matrix.TransformPoint(ref rightX, ref rightY);
						matrix.TransformPoint(ref topRightX, ref topRightY);
						_rasterizer.CloneImage(prevX, prevY, prevX, prevY, rightX, rightY, topRightX, topRightY, _roundOff, context);
						NavigateAssembly(_rasterizer, 0, true);
						prevX = topRightX;
						prevY = topRightY;
						break;

					// Reads two points and repeats the last one in the third slot.
					case 4:
						centerX = path.Points[indexOnPoints++];
						centerY = path.Points[indexOnPoints++];
						topRightX = path.Points[indexOnPoints++];
						topRightY = path.Points[indexOnPoints++];
						matrix.TransformPoint(ref centerX, ref centerY);
						matrix.TransformPoint(ref topRightX, ref topRightY);
						_rasterizer.CloneImage(prevX, prevY, centerX, centerY, topRightX, topRightY, topRightX, topRightY,  _roundOff, context);
						NavigateAssembly(_rasterizer, 0, true);
						prevX = topRightX;
						prevY = topRightY;
						break;

					case 5:	// CLOSE
						RebuildNetwork();
						break;
				}
			}

			// Asks RebuildNetwork to close the final contour even when the path has no close
			// operator.
			if (close)
				RebuildNetwork();
		}


		/// <summary>
		/// Uses the same operator walk as DisconnectPartition, but leaves the points untransformed.
		/// </summary>
		internal void Rebuild(GraphicPath path, bool close, PluginContext context)
		{
			double prevX = 0;
			double prevY = 0;
			double centerX, centerY, rightX, rightY, topRightX, topRightY;
			int indexOnPoints = (int)path.PointsStart;

			int indexOnOperators = (int)path.OperatorsStart;
			for (; indexOnOperators < path.OperatorsStart + path.OperatorsCount; indexOnOperators++)
			{
				switch (path.Operators[indexOnOperators])
				{
					case 0:	// MOVE_TO
						prevX = path.Points[indexOnPoints++];
						prevY = path.Points[indexOnPoints++];
						UpdateToolbar(prevX, prevY);
						break;

					case 1:	// LINE_TO
						prevX = path.Points[indexOnPoints++];
						prevY = path.Points[indexOnPoints++];
						OrderXmlFile(prevX, prevY);
						break;

					case 2:
						centerX = path.Points[indexOnPoints++];
						centerY = path.Points[indexOnPoints++];
						rightX = path.Points[indexOnPoints++];
						rightY = path.Points[indexOnPoints++];
						topRightX = path.Points[indexOnPoints++];
						topRightY = path.Points[indexOnPoints++];
						_rasterizer.CloneImage(prevX, prevY, centerX, centerY, rightX, rightY, topRightX, topRightY, _roundOff, context);
						NavigateAssembly(_rasterizer, 0, true);
						prevX = topRightX;
						prevY = topRightY;
						break;

					case 3:
						rightX = path.Points[indexOnPoints++];
						rightY = path.Points[indexOnPoints++];
						topRightX = path.Points[indexOnPoints++];
						topRightY = path.Points[indexOnPoints++];
						_rasterizer.CloneImage(prevX, prevY, prevX, prevY, rightX, rightY, topRightX, topRightY, _roundOff, context);
						NavigateAssembly(_rasterizer, 0, true);
						prevX = topRightX;
						prevY = topRightY;
						break;

					case 4:
						centerX = path.Points[indexOnPoints++];
						centerY = path.Points[indexOnPoints++];
						topRightX = path.Points[indexOnPoints++];
						topRightY = path.Points[indexOnPoints++];						
						_rasterizer.CloneImage(prevX, prevY, centerX, centerY, topRightX, topRightY, topRightX, topRightY,  _roundOff, context);
						NavigateAssembly(_rasterizer, 0, true);
						prevX = topRightX;
						prevY = topRightY;
						break;

					case 5:	// CLOSE
						RebuildNetwork();
						break;
				}
			}

			if (close)
				RebuildNetwork();
		}
	}
}
