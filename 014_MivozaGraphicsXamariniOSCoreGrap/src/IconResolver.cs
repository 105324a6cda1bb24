/*
 * Static helpers that carry the renderer's types over to CoreGraphics: paths, matrices, number
 * arrays and blend modes. It also has two byte-level routines, one filling a buffer with a single
 * value and one tiling a pattern bitmap across an RGBA surface.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class IconResolver
	{
		/// <summary>
		/// Each operator takes its coordinates from one shared cursor into the flat x,y array:
		/// MoveTo and lines take 2 values, full Béziers take 6, the two shortened Bézier forms take
		/// 4 and ClosePath takes none. An operator not listed here is skipped without moving the
		/// cursor.
		/// </summary>
		internal static CGPath ShowTemplate(GraphicPath path)
		{
			var cgPath = new CGPath();

			// The current point is kept only for the start-duplicated curve, which uses it as its
			// first control point. It starts at the origin, so such a curve with no earlier point
			// begins at (0,0).
			float currentPointCoordinateX = 0;
			float currentPointCoordinateY = 0;

			int pointIndex = path.PointsStart;

			for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
			{
				switch (path.Operators[operatorIndex])
				{
					case PdfGraphicPathRendererOperator.MoveTo:
						{
							currentPointCoordinateX = (float)path.Points[pointIndex++];
							currentPointCoordinateY = (float)path.Points[pointIndex++];
							cgPath.MoveToPoint(currentPointCoordinateX, currentPointCoordinateY);
							break;
						}
					case PdfGraphicPathRendererOperator.LinearCurve:
						{
							currentPointCoordinateX = (float)path.Points[pointIndex++];
							currentPointCoordinateY = (float)path.Points[pointIndex++];
							cgPath.AddLineToPoint(currentPointCoordinateX, currentPointCoordinateY);
							break;
						}
					case PdfGraphicPathRendererOperator.BezierCurve:
						{
							var controlPoint1Coordinate1 = (float)path.Points[pointIndex++];
							var controlPoint1Coordinate2 = (float)path.Points[pointIndex++];
							var controlPoint2Coordinate1 = (float)path.Points[pointIndex++];
							var controlPoint2Coordinate2 = (float)path.Points[pointIndex++];
							var curvePointCoordinate10 = (float)path.Points[pointIndex++];
							var curvePointCoordinate20 = (float)path.Points[pointIndex++];
							cgPath.AddCurveToPoint(controlPoint1Coordinate1, controlPoint1Coordinate2, controlPoint2Coordinate1, controlPoint2Coordinate2, curvePointCoordinate10, curvePointCoordinate20);

							currentPointCoordinateX = curvePointCoordinate10;
							currentPointCoordinateY = curvePointCoordinate20;

							break;
						}

					case PdfGraphicPathRendererOperator.BezierCurveStartControlPointDuplicated:
						{
							// The first control point is the current point, so only the second
							// control point and the end point are read.
							var controlPoint2Coordinate10 = (float)path.Points[pointIndex++];
							var controlPoint2Coordinate20 = (float)path.Points[pointIndex++];
							var curvePointCoordinate10 = (float)path.Points[pointIndex++];
							var curvePointCoordinate20 = (float)path.Points[pointIndex++];

							cgPath.AddCurveToPoint(currentPointCoordinateX, currentPointCoordinateY, controlPoint2Coordinate10, controlPoint2Coordinate20, curvePointCoordinate10, curvePointCoordinate20);

							currentPointCoordinateX = curvePointCoordinate10;
							currentPointCoordinateY = curvePointCoordinate20;

							break;
						}
					case PdfGraphicPathRendererOperator.BezierCurveEndControlPointDuplicated:
						{
							// The second control point is taken to be the end point, which is why
							// the end coordinates are passed twice.
							var controlPoint1Coordinate10 = (float)path.Points[pointIndex++];
							var controlPoint1Coordinate20 = (float)path.Points[pointIndex++];
							var curvePointCoordinate10 = (float)path.Points[pointIndex++];
							var curvePointCoordinate20 = (float)path.Points[pointIndex++];

							cgPath.AddCurveToPoint(controlPoint1Coordinate10, controlPoint1Coordinate20, curvePointCoordinate10, curvePointCoordinate20, curvePointCoordinate10, curvePointCoordinate20);

							currentPointCoordinateX = curvePointCoordinate10;
							currentPointCoordinateY = curvePointCoordinate20;

							break;
						}
					case PdfGraphicPathRendererOperator.ClosePath:
						{
							// Closing takes no coordinates and leaves the tracked current point
							// unchanged.
							cgPath.CloseSubpath();
							break;
						}
				}
			}

			return cgPath;
		}

		internal static CGAffineTransform UncheckBookmark(PdfMatrix matrix)
		{
			// Matrix elements map in order: M11 to A, M12 to B, M21 to C, M22 to D, then the
			// translation.
			return new CGAffineTransform
			{
				A = (float)matrix.M11,
				B = (float)matrix.M12,
				C = (float)matrix.M21,
				D = (float)matrix.M22,
				Tx = (float)matrix.TX,
				Ty = (float)matrix.TY
			};
		}

		internal static void RegisterDeployment(byte[] buffer, byte value)
		{
			// Fills at most 32 bytes one at a time, then copies the filled prefix onto itself with
			// a doubling chunk. Index always equals chunk before each copy, so the source range is
			// already filled. For 100 bytes: 32 bytes are set, then 32 are copied to 32..63, then
			// 36 are copied to 64..99.
			int chunk = 32;

			int index = 0;
			int length = chunk < buffer.Length ? chunk : buffer.Length;

			while (index < length)
			{
				buffer[index++] = value;
			}

			length = buffer.Length;

			while (index < length)
			{
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(chunk, length - index));

				index += chunk;

				chunk <<= 1;
			}
		}

		internal static nfloat[] SplitPlugin(double[] values)
		{
			// Converts element by element into a new array of the same length; an empty input
			// gives an empty array.
			var source = new nfloat[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				source[i] = (nfloat)values[i];
			}

			return source;
		}

		internal static void RebuildMethod(PdfRgbaByteRenderingSurface solidSurface, PdfRgbaByteRenderingSurface patternSurface)
		{
			var solidBitmap = solidSurface.Bitmap;
			var solidBitmapWidth = solidSurface.Width;
			var solidBitmapHeight = solidSurface.Height;

			var patternBitmap = patternSurface.Bitmap;
			var patternBitmapWidth = patternSurface.Width;
			var patternBitmapHeight = patternSurface.Height;

			// Offsets are in bytes, four per pixel (the << 2), and assume rows of exactly Width
			// pixels with no padding. Solid row r takes pattern row r mod pattern height, which
			// repeats vertically. Each row is filled in pattern-width steps with the last copy
			// clipped: width 10 over pattern width 4 copies 4, 4 and 2 pixels.
			for (int row = 0; row < solidBitmapHeight; row++)
			{
				for (int index = 0; index < solidBitmapWidth; index += patternBitmapWidth)
				{
					Buffer.BlockCopy(patternBitmap, row % patternBitmapHeight * patternBitmapWidth << 2, solidBitmap, (row * solidBitmapWidth + index) << 2, Math.Min(patternBitmapWidth, solidBitmapWidth - index) << 2);
				}
			}
		}

		internal static CGBlendMode ChangeBitmap(PdfBlendMode pdfBlendMode)
		{
			// Any blend mode not listed below, including Normal itself, falls back to Normal.
			var blendMode = CGBlendMode.Normal;
			switch (pdfBlendMode)
			{
				case PdfBlendMode.Multiply:
					blendMode = CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					blendMode = CGBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					blendMode = CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					blendMode = CGBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					blendMode = CGBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					blendMode = CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					blendMode = CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					blendMode = CGBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					blendMode = CGBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					blendMode = CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					blendMode = CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					blendMode = CGBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					blendMode = CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					blendMode = CGBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					blendMode = CGBlendMode.Luminosity;
					break;
			}

			return blendMode;
		}
	}
}
