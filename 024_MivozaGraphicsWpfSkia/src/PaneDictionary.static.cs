/*
 * Turns a GraphicPath, a run of operators over a flat list of coordinates, into a Skia path.
 */
using System;

using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
	partial class PaneDictionary
	{
		/// <summary>
		/// Walks OperatorsCount operators from OperatorsStart, and moves a single cursor from
		/// PointsStart through the point list. MoveTo and LineTo each take 2 values, CurveTo takes
		/// 6, and CurveTo1 and CurveTo2 take 4 each. The current point is tracked because CurveTo1
		/// needs it.
		/// </summary>
		internal static SKPath EnableTextFile(GraphicPath path)
		{
			var skiaPath = new SKPath();
			float currentX = 0, currentY = 0;
			float x1, x2, x3, y1, y2, y3;
			Int32 pointIndex = path.PointsStart;

			for (Int32 opIndex = path.OperatorsStart; opIndex < path.OperatorsStart + path.OperatorsCount; ++opIndex)
			{
				switch (path.Operators[opIndex])
				{
					case PdfPathOperator.MoveTo:
						currentX = (Single)path.Points[pointIndex++];
						currentY = (Single)path.Points[pointIndex++];
						skiaPath.MoveTo(currentX, currentY);
						break;

					case PdfPathOperator.LineTo:
						currentX = (Single)path.Points[pointIndex++];
						currentY = (Single)path.Points[pointIndex++];
						skiaPath.LineTo(currentX, currentY);
						break;

					case PdfPathOperator.CurveTo:
						x1 = (Single)path.Points[pointIndex++];
						y1 = (Single)path.Points[pointIndex++];
						x2 = (Single)path.Points[pointIndex++];
						y2 = (Single)path.Points[pointIndex++];
						x3 = (Single)path.Points[pointIndex++];
						y3 = (Single)path.Points[pointIndex++];
						skiaPath.CubicTo(x1, y1, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;

					// This curve form leaves out the first control point, so the current point
					// takes its place.
					case PdfPathOperator.CurveTo1:
						x2 = (Single)path.Points[pointIndex++];
						y2 = (Single)path.Points[pointIndex++];
						x3 = (Single)path.Points[pointIndex++];
						y3 = (Single)path.Points[pointIndex++];
						skiaPath.CubicTo(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;

					// This curve form leaves out the second control point, so the end point is
					// used twice.
					case PdfPathOperator.CurveTo2:
						x1 = (Single)path.Points[pointIndex++];
						y1 = (Single)path.Points[pointIndex++];
						x3 = (Single)path.Points[pointIndex++];
						y3 = (Single)path.Points[pointIndex++];
						skiaPath.CubicTo(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;

					case PdfPathOperator.ClosePath:
						skiaPath.Close();
						break;
				}
			}

			return skiaPath;
		}
	}
}
