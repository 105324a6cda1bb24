/*
 * Turns a GraphicPath into a list of typed points and hands them out one at a time. FormatImage,
 * which applies a PdfMatrix, or UpdatePane, which does not, walks the path's operators. Moves and
 * lines go into the list directly with codes 1 and 2. Cubic curves are flattened by the shared
 * TextFileInvoker, and its points are copied back into the list. The PluginSet overrides read the
 * list through a cursor that DetachContext positions.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	class ActionManager : PluginSet
	{
		/// <summary>
		/// One flattener is reused for every curve. Its constructor ignores all arguments, and the
		/// pool and scale it uses come from each SplitAspect call.
		/// </summary>
		private TextFileInvoker PdfFlatt;

		private StreamFactory pointFactory;

		/// <summary>
		/// Passed to every SplitAspect call, so a change made by ExitTeltanex only affects curves
		/// flattened afterwards.
		/// </summary>
		private double curScaleWidth;

		internal List<OptionsEventArgs> points;

		/// <summary>
		/// Read cursor for RebuildDirectory. Points appended after reading reached the end are
		/// returned by later calls.
		/// </summary>
		private int myCount;

		/// <summary>
		/// Создает новый экземпляр класса.
		/// </summary>
		/// <param name="curScaleWidth">Масштаб разбиения кривых.</param>
		/// <param name="pointFactory">Источник точек.</param>
		internal ActionManager(double curScaleWidth, StreamFactory pointFactory)
		{
			this.points = new List<OptionsEventArgs>();
			
			this.curScaleWidth = curScaleWidth;
			
			this.pointFactory = pointFactory;

			PdfFlatt = new TextFileInvoker(0, 0, 0, 0, 0, 0, 0, 0, curScaleWidth, null);
		}

		/// <summary>
		/// Добавляет точку.
		/// </summary>
		/// <param name="x">Координата Х точки.</param>
		/// <param name="y">Координата Y точки.</param>
		/// <param name="flag">Тип точки.</param>
		internal void AddSelection(double x, double y, int flag)
		{
			points.Add(pointFactory.BatchBuildSelection(x, y, flag));	
		}
		
		private int GetPoint(int index, ref double x, ref double y)
		{
			x = points[index].x;
			y = points[index].y;
			return points[index].type;
		}

		private int GetPointType(int index)
		{
			return points[index].type;
		}

		/// <summary>
		/// Очищает список точек и задает масштаб.
		/// </summary>
		internal void ExitTeltanex(double scale)
		{
			// Clears the points but leaves the myCount cursor where it was.
			points.Clear();
			curScaleWidth = scale;
		}

		internal override int RebuildDirectory(ref double x, ref double y)
		{
			// At the end this returns 0 and does not move the cursor. Otherwise it returns the
			// stored code and advances the cursor by one.
			if (myCount >= points.Count) return 0;

			return GetPoint(myCount++, ref x, ref y);

		}

		internal void QuoteFile(double x, double y)
		{
			AddSelection(x, y, 1);
		}

		internal void PublishDomain(double x, double y)
		{
			AddSelection(x, y, 2);
		}

		internal override void DetachContext(int x)
		{
			myCount = x;
		}

		private void UnregisterAction(TextFileInvoker adapter, int types = 0, bool closed = true)
		{
			double x = 0, y = 0;
			int type;
			int size = 0;

			// Rewinds the flattener so reading starts at its first point, which is the curve's
			// start and therefore the current point.
			adapter.ExtractStore();

			// ProcessPackage returns 1 for the first point, 2 for later points and 0 when no
			// points are left. It writes the stored subdivision type (0 or 0x80) into size. The
			// loop stops when AssistantOptions.UpdateEditor accepts the returned code.
			while (!AssistantOptions.UpdateEditor(type = adapter.ProcessPackage(ref x, ref y, ref size)))
			{
				// The code is replaced by 2 only when AssistantOptions.UncheckAddin accepts it,
				// closed is set and the list already holds a point.
				if ((AssistantOptions.UncheckAddin(type)) && closed)
				{
					if (points.Count > 0)
					{
						type = 2 | size;
					}
				}
				// The subdivision type is OR-ed into the code. For example, code 2 with size 0x80
				// is stored as 0x82.
				AddSelection(x, y, type | size);
			}
		}

		internal void HideServer()
		{
			if (points.Count > 0)
			{
				// AssistantOptions.RebuildDirectory decides from the last point's code whether the
				// 79 marker is appended. An empty list gets nothing.
				if (AssistantOptions.RebuildDirectory(GetPointType(points.Count - 1)))
				{
					AddSelection(0, 0, 79);
				}
			}
        }

		internal void FormatImage(GraphicPath path2d, PdfMatrix myTransform, bool closed, BitmapTable pool)
		{
			// x and y hold the current point, already transformed, and start at 0,0.
			double x = 0, y = 0;

			double cx;
			double cy;
			double cx2;
			double cy2;
			double ex;
			double ey;

			// pIndex moves through Points in step with the operators. A move or line uses two
			// values, a full cubic uses six, and forms 3 and 4 use four.
			int pIndex = path2d.PointsStart;
			int PathType = path2d.OperatorsStart;

			while (PathType < path2d.OperatorsStart + path2d.OperatorsCount)
			{
				switch (path2d.Operators[PathType])
				{
				case 0:	// MoveTo
					x = path2d.Points[pIndex++];
					y = path2d.Points[pIndex++];
					
					// Transforming first means the flattening tolerance is measured in transformed
					// coordinates.
					myTransform.TransformPoint(ref x, ref y);
					
					QuoteFile(x, y);

					break;
				case 1:	// LineTo
					x = path2d.Points[pIndex++];
					y = path2d.Points[pIndex++];
					myTransform.TransformPoint(ref x, ref y);
					PublishDomain(x, y);
					break;
				case 2:	// CurveTo
					cx = path2d.Points[pIndex++];
					cy = path2d.Points[pIndex++];
					cx2 = path2d.Points[pIndex++];
					cy2 = path2d.Points[pIndex++];
					ex = path2d.Points[pIndex++];
					ey = path2d.Points[pIndex++];
					
					myTransform.TransformPoint(ref cx, ref cy);
					myTransform.TransformPoint(ref cx2, ref cy2);
					myTransform.TransformPoint(ref ex, ref ey);
					
					PdfFlatt.SplitAspect(x, y, cx, cy, cx2, cy2, ex, ey, curScaleWidth, pool);

					UnregisterAction(PdfFlatt, 0, true);

					// The end point becomes the current point, so the next segment or curve starts
					// there.
					x = ex;
					y = ey;
					break;

				case 3:	// первая контрольная точка совпадает с текущей
						
					cx = path2d.Points[pIndex++];
					cy = path2d.Points[pIndex++];
					
					ex = path2d.Points[pIndex++];
					ey = path2d.Points[pIndex++];
							
					myTransform.TransformPoint(ref cx, ref cy); 
					myTransform.TransformPoint(ref ex, ref ey);
					
					PdfFlatt.SplitAspect(x, y, x, y, cx, cy, ex, ey, curScaleWidth, pool);

					UnregisterAction(PdfFlatt, 0, true);

					x = ex;
					y = ey;
							
					break;
				case 4:	// вторая контрольная точка совпадает с конечной
					
					cx = path2d.Points[pIndex++];
					cy = path2d.Points[pIndex++];
					
					ex = path2d.Points[pIndex++];
					ey = path2d.Points[pIndex++];
							
					myTransform.TransformPoint(ref cx, ref cy); 
					myTransform.TransformPoint(ref ex, ref ey);
						
					PdfFlatt.SplitAspect(x, y, cx, cy, ex, ey, ex, ey, curScaleWidth, pool);

					UnregisterAction(PdfFlatt, 0, true);

					x = ex;
					y = ey;
					break;
				case 5:	// ClosePath
					HideServer();
					break;
				}

				PathType++;
			}

			// With closed set, HideServer runs once more even after an explicit ClosePath. It then
			// tests the code of the last point, which may be the marker itself.
			if (closed) HideServer();
		}

		/// <summary>
		/// Same walk as FormatImage, but the coordinates are used as stored, with no transform.
		/// </summary>
		internal void UpdatePane(GraphicPath path2d, bool closed, BitmapTable pool)
		{
			double x = 0, y = 0;

			double cx;
			double cy;
			double cx2;
			double cy2;
			double ex;
			double ey;

			int pIndex = path2d.PointsStart;
			int PathType = path2d.OperatorsStart;

			while (PathType < path2d.OperatorsStart + path2d.OperatorsCount)
			{
				switch (path2d.Operators[PathType])
				{
				case 0:	// MoveTo
					x = path2d.Points[pIndex++];
					y = path2d.Points[pIndex++];
					
					QuoteFile(x, y);

					break;
				case 1:	// LineTo
					x = path2d.Points[pIndex++];
					y = path2d.Points[pIndex++];
					
					PublishDomain(x, y);
					break;
				case 2:	// CurveTo
					cx = path2d.Points[pIndex++];
					cy = path2d.Points[pIndex++];
					cx2 = path2d.Points[pIndex++];
					cy2 = path2d.Points[pIndex++];
					ex = path2d.Points[pIndex++];
					ey = path2d.Points[pIndex++];
					
					PdfFlatt.SplitAspect(x, y, cx, cy, cx2, cy2, ex, ey, curScaleWidth, pool);

					UnregisterAction(PdfFlatt, 0, true);

					x = ex;
					y = ey;
					break;

				case 3:	// первая контрольная точка совпадает с текущей
						
					cx = path2d.Points[pIndex++];
					cy = path2d.Points[pIndex++];
					
					ex = path2d.Points[pIndex++];
					ey = path2d.Points[pIndex++];
							
					PdfFlatt.SplitAspect(x, y, x, y, cx, cy, ex, ey, curScaleWidth, pool);

					UnregisterAction(PdfFlatt, 0, true);

					x = ex;
					y = ey;
							
					break;
				case 4:	// вторая контрольная точка совпадает с конечной
					
					cx = path2d.Points[pIndex++];
					cy = path2d.Points[pIndex++];
					
					ex = path2d.Points[pIndex++];
					ey = path2d.Points[pIndex++];
						
					PdfFlatt.SplitAspect(x, y, cx, cy, ex, ey, ex, ey, curScaleWidth, pool);

					UnregisterAction(PdfFlatt, 0, true);

					x = ex;
					y = ey;
					break;
				case 5:	// ClosePath
					HideServer();
					break;
				}

				PathType++;
			}

			if (closed) HideServer();
		}
    }
}
