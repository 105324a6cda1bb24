/*
 * Builds a flat list of vertices from graphic paths and replays them one by one. Each entry comes
 * from vertexFactory.UpdateForm(x, y, flags) and stores the flags in logCount, x in activeCaption
 * and y in keywordsInitialized. Straight segments are added directly, while curves are flattened
 * through ConfigOptions using the stored tolerance. Close markers are appended by DisposeDevice.
 * Callers set the read position with DisableDisk, then call FindControl repeatedly until it
 * returns 0.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class NodeQueue : DeviceScope
	{
		AssemblyScope vertexFactory;
		double tolerance;

		/// <summary>
		/// Vertices are kept in insertion order.
		/// </summary>
		internal List<BookmarkType> idLength;
		/// <summary>
		/// This position is set by DisableDisk and advanced by FindControl.
		/// </summary>
		int readIndex;

		internal NodeQueue(double tolerance, AssemblyScope vertexFactory)
		{
			idLength = new List<BookmarkType>();
			this.tolerance = tolerance;
			this.vertexFactory = vertexFactory;
		}

		int GetVertex(int index, ref double x, ref double y)
		{
			x = idLength[index].activeCaption;
			y = idLength[index].keywordsInitialized;
			return idLength[index].logCount;
		}

		int GetFlags(int index)
		{
			return idLength[index].logCount;
		}

		int GetExtraFlag(int index)
		{
			// Keeps only the 0x80 bit of the vertex flags.
			return idLength[index].logCount & DomainFactory.activeGenerator;
		}

		internal void CopyImage(double tolerance)
		{
			// Empties the vertices so the queue can be refilled with a new tolerance.
			idLength.Clear();
			this.tolerance = tolerance;
		}

		internal override int FindControl(ref double x, ref double y)
		{
			// Returning 0 marks the end of the stream; x and y are then left unchanged.
			if(readIndex >= idLength.Count)
				return DomainFactory.logCount;

			return GetVertex(readIndex++, ref x, ref y);
		}

		internal int CloseQueue(ref double x, ref double y)
		{
			// This reads the second-to-last vertex, so at least two vertices are needed.
			if(idLength.Count > 1)
			{
				return GetVertex(idLength.Count - 2, ref x, ref y);
			}

			return DomainFactory.logCount;
		}

		internal int CheckStore(ref double x, ref double y)
		{
			if(idLength.Count > 0)
			{
				return GetVertex(idLength.Count - 1, ref x, ref y);
			}

			return DomainFactory.logCount;
		}

		internal void NavigateImage(double x, double y, int flags)
		{
			idLength.Add(vertexFactory.UpdateForm(x, y, flags));
		}

		internal void RegisterAddin(double x, double y)
		{
			// Code 1 is the command that AddCurve treats as a move-to.
			NavigateImage(x, y, DomainFactory.activeCaption);
		}

		internal void ClearDevice(double x, double y)
		{
			NavigateImage(x, y, DomainFactory.keywordsInitialized);
		}

		internal override void DisableDisk(int index)
		{
			readIndex = index;
		}

		/// <summary>
		/// The curve is prepared with SaveView, then its commands are pulled until one has code 0.
		/// When skipMoveTo is set and vertices already exist, a leading code 1 is turned into code
		/// 2, so the flattened curve joins the current contour. The flags parameter is not read.
		/// </summary>
		void AddCurve(ConfigOptions curve, int flags = DomainFactory.logCount, bool skipMoveTo = true)
		{
			double x = 0;
			double y = 0;
			int command;
			int extraFlags = 0;

			curve.SaveView();
			while(!DomainFactory.CopyImage(command = curve.DisableDisk(ref x, ref y, ref extraFlags)))
			{
				// The & on the two bools evaluates both tests.
				if(((DomainFactory.CloseQueue(command)) & skipMoveTo) &&
						(idLength.Count > 0))
				{
					command = DomainFactory.keywordsInitialized | extraFlags;
				}
				NavigateImage(x, y, command | extraFlags);
			}
		}

		internal void DisposeDevice()
		{
			if(idLength.Count > 0)
			{
				// A marker is added only after a vertex with code 1 to 14. The marker 0x4f has low
				// nibble 15 and fails SortResource, so two closes in a row add a single marker.
				if(DomainFactory.SortResource(GetFlags(idLength.Count - 1)))
				{
					NavigateImage(0, 0, DomainFactory.generatorID | DomainFactory.previousVariable); 
				}
			}
		}

		/// <summary>
		/// Walks the operator codes. Code 0 and code 1 each take one point. Code 2 takes three
		/// points for a cubic. Code 3 takes two points and reuses the current point as the first
		/// control. Code 4 takes two points and repeats the end point as the second control. Code 5
		/// closes the contour. Each point is two doubles, so operators [0, 1, 5] consume four
		/// values. Unknown codes are skipped and consume no points.
		/// </summary>
		internal void FindSelection(GraphicPath path, PdfMatrix matrix, bool close, AssistantEditor editor)
		{
			double x = 0, y = 0;
			double x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;

			for(int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
			{
				switch(path.Operators[operatorIndex])
				{
				case 0:
					x = path.Points[pointIndex++];
					y = path.Points[pointIndex++];
					// Points are transformed before they are added, so x and y always hold the
					// current point in device space for the next curve.
					matrix.TransformPoint(ref x, ref y);
					RegisterAddin(x, y);
					break;
				case 1:
					x = path.Points[pointIndex++];
					y = path.Points[pointIndex++];
					matrix.TransformPoint(ref x, ref y);
					ClearDevice(x, y);
					break;
				case 2:
					x1 = path.Points[pointIndex++];
					y1 = path.Points[pointIndex++];
					x2 = path.Points[pointIndex++];
					y2 = path.Points[pointIndex++];
					x3 = path.Points[pointIndex++];
					y3 = path.Points[pointIndex++];
					matrix.TransformPoint(ref x1, ref y1);
					matrix.TransformPoint(ref x2, ref y2);
					matrix.TransformPoint(ref x3, ref y3);
					// The curve starts at the current point (x, y), which was set by the previous
					// operator.
					ConfigOptions i = new ConfigOptions(x, y, x1, y1, x2, y2, x3, y3, tolerance, editor);
					AddCurve(i, DomainFactory.logCount, true);
					// The end point becomes the start of the next segment.
					x = x3;
					y = y3;
					break;
				case 3:
					x2 = path.Points[pointIndex++];
					y2 = path.Points[pointIndex++];
					x3 = path.Points[pointIndex++];
					y3 = path.Points[pointIndex++];
					matrix.TransformPoint(ref x2, ref y2);
					matrix.TransformPoint(ref x3, ref y3);
					ConfigOptions j = new ConfigOptions(x, y, x, y, x2, y2, x3, y3, tolerance, editor);
					AddCurve(j, DomainFactory.logCount, true);
					x = x3;
					y = y3;
					break;
				case 4:
					x1 = path.Points[pointIndex++];
					y1 = path.Points[pointIndex++];
					x3 = path.Points[pointIndex++];
					y3 = path.Points[pointIndex++];
					matrix.TransformPoint(ref x1, ref y1);
					matrix.TransformPoint(ref x3, ref y3);
					ConfigOptions k = new ConfigOptions(x, y, x1, y1, x3, y3, x3, y3, tolerance, editor);
					AddCurve(k, DomainFactory.logCount, true);
					x = x3;
					y = y3;
					break;
				case 5:
					DisposeDevice();
					break;
				}
			}
			// Because DisposeDevice checks the last vertex, closing after a trailing code 5 adds
			// nothing more.
			if(close)
			{
				DisposeDevice();
			}
		}

		/// <summary>
		/// Follows the same operator walk as FindSelection, but uses the path's points as given,
		/// with no matrix.
		/// </summary>
		internal void AddOutline(GraphicPath path, bool close, AssistantEditor editor)
		{
			double x = 0, y = 0;
			double x1, y1, x2, y2, x3, y3;

			int points = path.PointsStart;
			for(int operators = path.OperatorsStart; operators < path.OperatorsStart + path.OperatorsCount; operators++)
			{
				switch(path.Operators[operators])
				{
				case 0:
					x = path.Points[points++];
					y = path.Points[points++];
					RegisterAddin(x, y);
					break;
				case 1:
					x = path.Points[points++];
					y = path.Points[points++];
					ClearDevice(x, y);
					break;
				case 2:
					x1 = path.Points[points++];
					y1 = path.Points[points++];
					x2 = path.Points[points++];
					y2 = path.Points[points++];
					x3 = path.Points[points++];
					y3 = path.Points[points++];
					ConfigOptions i = new ConfigOptions(x, y, x1, y1, x2, y2, x3, y3, tolerance, editor);
					AddCurve(i, DomainFactory.logCount, true);
					x = x3;
					y = y3;
					break;
				case 3:
					x2 = path.Points[points++];
					y2 = path.Points[points++];
					x3 = path.Points[points++];
					y3 = path.Points[points++];
					ConfigOptions j = new ConfigOptions(x, y, x, y, x2, y2, x3, y3, tolerance, editor);
					AddCurve(j, DomainFactory.logCount, true);
					x = x3;
					y = y3;
					break;
				case 4:
					x1 = path.Points[points++];
					y1 = path.Points[points++];
					x3 = path.Points[points++];
					y3 = path.Points[points++];
					ConfigOptions k = new ConfigOptions(x, y, x1, y1, x3, y3, x3, y3, tolerance, editor);
					AddCurve(k, DomainFactory.logCount, true);
					x = x3;
					y = y3;
					break;
				case 5:
					DisposeDevice();
					break;
				}
			}
			if(close)
			{
				DisposeDevice();
			}
		}
	}
}
