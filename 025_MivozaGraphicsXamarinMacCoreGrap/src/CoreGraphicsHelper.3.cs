/*
 * Converts the renderer's path, matrix and blend-mode types into their CoreGraphics equivalents,
 * and provides byte-array helpers for bitmap work. The helpers are static and share no state, so
 * they can be called in any order. Path conversion walks an operator array in step with a flat
 * coordinate array. Mask tiling copies rows of one RGBA byte surface over and over into another.
 */
using System;
using CoreGraphics;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class CoreGraphicsHelper
	{
		/// <summary>
		/// Opcodes stored in GraphicPath.Operators; each one tells ToCGPath how many coordinates to
		/// take from Points.
		/// </summary>
		private const int MoveTo = 0;
		private const int LineTo = 1;
		private const int CurveTo = 2;
		private const int CurveStartTo = 3;
		private const int CurveEndTo = 4;
		private const int ClosePath = 5;

		/// <summary>
		/// Replays OperatorsCount operators starting at OperatorsStart, while pointIndex moves on
		/// separately by the number of values each opcode uses: two for move and line, six for a
		/// full curve, four for the shortened curves, none for close. Opcodes not matched add
		/// nothing and take no points.
		/// </summary>
		internal static CGPath ToCGPath(GraphicPath graphicPath)
		{
			CGPath bezierPath = new CGPath();

			// Current point, needed by CurveStartTo, whose first control point is the previous end
			// point; it is (0,0) if the path opens with such a curve.
			float x = 0;
			float y = 0;
			float x1, y1, x2, y2, x3, y3;

			int pointIndex = graphicPath.PointsStart;
			int opIndex = graphicPath.OperatorsStart;

			while (opIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
			{
				byte opcode = graphicPath.Operators[opIndex];

				switch (opcode)
				{
					case ClosePath:
						bezierPath.CloseSubpath();
						break;
					case CurveTo:
						x1 = (float)graphicPath.Points[pointIndex++];
						y1 = (float)graphicPath.Points[pointIndex++];
						x2 = (float)graphicPath.Points[pointIndex++];
						y2 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];

						bezierPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);

						x = x3;
						y = y3;
						break;
					// The first control point is the current point; for example, after MoveTo
					// (10,20) this curve uses (10,20) as its first control point.
					case CurveStartTo:
						x2 = (float)graphicPath.Points[pointIndex++];
						y2 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];

						bezierPath.AddCurveToPoint(x, y, x2, y2, x3, y3);

						x = x3;
						y = y3;
						break;
					// The second control point repeats the end point, so the four values read are
					// control point one and the end.
					case CurveEndTo:
						x1 = (float)graphicPath.Points[pointIndex++];
						y1 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];

						bezierPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);

						x = x3;
						y = y3;
						break;
					case LineTo:
						x = (float)graphicPath.Points[pointIndex++];
						y = (float)graphicPath.Points[pointIndex++];
						bezierPath.AddLineToPoint(x, y);
						break;
					case MoveTo:
						x = (float)graphicPath.Points[pointIndex++];
						y = (float)graphicPath.Points[pointIndex++];
						bezierPath.MoveToPoint(x, y);
						break;
				}

				opIndex++;
			}

			return bezierPath;
		}

		/// <summary>
		/// Maps M11, M12, M21, M22, TX, TY onto A, B, C, D, Tx, Ty in that order; each value passes
		/// through float first, so doubles lose precision even where nfloat is 64-bit.
		/// </summary>
		internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
		{
			CGAffineTransform transform = new CGAffineTransform();

			transform.A = (nfloat)(float)matrix.M11;
			transform.B = (nfloat)(float)matrix.M12;
			transform.C = (nfloat)(float)matrix.M21;
			transform.D = (nfloat)(float)matrix.M22;
			transform.Tx = (nfloat)(float)matrix.TX;
			transform.Ty = (nfloat)(float)matrix.TY;

			return transform;
		}

		/// <summary>
		/// Sets the first 32 bytes (or fewer) directly, then fills the rest by copying the filled
		/// prefix onto itself in blocks that double in size.
		/// </summary>
		internal static void FillArray(byte[] arrayToFill, byte valueToSet)
		{
			int copyCount = 32;
			int i = 0;
			int endIndex = copyCount < arrayToFill.Length ? copyCount : arrayToFill.Length;

			while (i < endIndex)
			{
				arrayToFill[i++] = valueToSet;
			}

			endIndex = arrayToFill.Length;

			while (i < endIndex)
			{
				// Since i equals copyCount at each step, bytes 0..copyCount are already filled;
				// for a 100-byte array, 32 bytes go to 32-63, then min(64, 36) = 36 bytes go to
				// 64-99.
				Buffer.BlockCopy(arrayToFill, 0, arrayToFill, i, Math.Min(copyCount, endIndex - i));

				i += copyCount;
				copyCount *= 2;
			}
		}

		/// <summary>
		/// Casts each element so that CoreGraphics calls taking nfloat can use renderer doubles; an
		/// empty input gives an empty array.
		/// </summary>
		internal static nfloat[] ToNFloatArray(double[] data)
		{
			nfloat[] inputValues = new nfloat[data.Length];

			for (int i = 0; i < data.Length; i++)
			{
				inputValues[i] = (nfloat)data[i];
			}

			return inputValues;
		}

		/// <summary>
		/// Overwrites every pixel of the current surface with the mask tiled from its top-left
		/// corner; the offsets assume 4 bytes per pixel and no row padding in either bitmap.
		/// </summary>
		internal static void TileMask(PdfRgbaByteRenderingSurface currentSurface, PdfRgbaByteRenderingSurface maskSurface)
		{
			byte[] currentData = currentSurface.Bitmap;
			int currentWidth = currentSurface.Width;
			int currentHeight = currentSurface.Height;

			byte[] maskData = maskSurface.Bitmap;
			int maskWidth = maskSurface.Width;
			int maskHeight = maskSurface.Height;

			for (int y = 0; y < currentHeight; y++)
			{
				int x = 0;

				while (x < currentWidth)
				{
					// The source row wraps with y % maskHeight, and each tile copies from column
					// 0; the last tile is clipped, so a width of 10 with a mask 4 wide copies 4, 4
					// and 2 pixels.
					Buffer.BlockCopy(maskData, (y % maskHeight) * maskWidth * 4, currentData, (y * currentWidth + x) * 4, Math.Min(maskWidth, currentWidth - x) * 4);

					x += maskWidth;
				}
			}
		}

		/// <summary>
		/// Any blend mode without a case here, including Normal, maps to CGBlendMode.Normal.
		/// </summary>
		internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
		{
			CGBlendMode colorBlendMode = CGBlendMode.Normal;

			switch (blendMode)
			{
				case PdfBlendMode.Multiply:
					colorBlendMode = CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					colorBlendMode = CGBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					colorBlendMode = CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					colorBlendMode = CGBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					colorBlendMode = CGBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					colorBlendMode = CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					colorBlendMode = CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					colorBlendMode = CGBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					colorBlendMode = CGBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					colorBlendMode = CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					colorBlendMode = CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					colorBlendMode = CGBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					colorBlendMode = CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					colorBlendMode = CGBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					colorBlendMode = CGBlendMode.Luminosity;
					break;
			}

			return colorBlendMode;
		}
	}
}
