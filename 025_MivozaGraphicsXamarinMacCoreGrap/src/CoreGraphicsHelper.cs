/*
 * Converts renderer data into Core Graphics form: an operator-coded path becomes a CGPath, a
 * matrix becomes a CGAffineTransform, and PDF blend modes become CGBlendMode values. It also holds
 * byte-filling and tiling routines for RGBA byte surfaces. All members are static and share no
 * state, so each call reads only its arguments.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class CoreGraphicsHelper
	{
		/// <summary>
		/// Operator codes read from GraphicPath.Operators. Each code fixes how many coordinates
		/// ToCGPath consumes: 2 for MoveTo and LineTo, 6 for CurveTo, 4 for CurveToV and CurveToY,
		/// and none for ClosePath.
		/// </summary>
		const int MoveTo = 0;
		const int LineTo = 1;
		const int CurveTo = 2;
		const int CurveToV = 3;
		const int CurveToY = 4;
		const int ClosePath = 5;

		/// <summary>
		/// Walks the operators from OperatorsStart and reads coordinates from Points in step with
		/// them, starting at PointsStart, so Points must hold exactly the coordinates the operators
		/// consume, in order. Codes not listed are skipped without advancing pointIndex. x and y
		/// hold the current point for the shorthand curves, and ClosePath leaves them unchanged.
		/// </summary>
		internal static CGPath ToCGPath(GraphicPath path)
		{
			CGPath cgPath = new CGPath();
			float x = 0;
			float y = 0;
			float x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;

			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case MoveTo:
						x = (float)path.Points[pointIndex++];
						y = (float)path.Points[pointIndex++];
						cgPath.MoveToPoint(x, y);
						break;
					case LineTo:
						x = (float)path.Points[pointIndex++];
						y = (float)path.Points[pointIndex++];
						cgPath.AddLineToPoint(x, y);
						break;
					case CurveTo:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						cgPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
						x = x3;
						y = y3;
						break;
					// The current point serves as the first control point, so only the second
					// control point and the end point are stored.
					case CurveToV:
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						cgPath.AddCurveToPoint(x, y, x2, y2, x3, y3);
						x = x3;
						y = y3;
						break;
					// The end point is repeated as the second control point; stored values
					// (1,2,5,6) give control points (1,2) and (5,6) and end at (5,6).
					case CurveToY:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
						x = x3;
						y = y3;
						break;
					case ClosePath:
						cgPath.CloseSubpath();
						break;
				}
				operatorIndex++;
			}
			return cgPath;
		}
		/// <summary>
		/// Maps the six matrix entries one to one onto A, B, C, D, Tx and Ty, narrowing each to
		/// float.
		/// </summary>
		internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
		{
			return new CGAffineTransform()
			{
				A = (float)matrix.M11,
				B = (float)matrix.M12,
				C = (float)matrix.M21,
				D = (float)matrix.M22,
				Tx = (float)matrix.TX,
				Ty = (float)matrix.TY
			};
		}
		/// <summary>
		/// Sets the first 32 bytes one at a time, then doubles the filled prefix by copying it onto
		/// itself. For 100 bytes, 32 are set, 32 are copied to offset 32, then min(64,36)=36 are
		/// copied to offset 64. A buffer shorter than 32 bytes is filled by the first loop alone.
		/// </summary>
		internal static void FillBytes(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int index = 0;
			int count = blockSize < buffer.Length ? blockSize : buffer.Length;
			while (index < count) buffer[index++] = value;
			count = buffer.Length;
			while (index < count)
			{
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, count - index));
				index += blockSize;
				blockSize *= 2;
			}
		}
		internal static nfloat[] ToNFloatArray(double[] values)
		{
			nfloat[] result = new nfloat[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (nfloat)values[i];
			}
			return result;
		}
		internal static void TileSurface(
			PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface tile)
		{
			byte[] destinationBitmap = destination.Bitmap;
			int destinationWidth = destination.Width;
			int destinationHeight = destination.Height;

			byte[] tileBitmap = tile.Bitmap;
			int tileWidth = tile.Width;
			int tileHeight = tile.Height;

			for (int row = 0; row < destinationHeight; row++)
			{
				// Each copy writes a tile row; the last copy in a row is cut to the width left.
				// Four bytes per pixel are assumed.
				for (int column = 0; column < destinationWidth; column += tileWidth)
				{
					// The source row wraps with row % tileHeight, so a 3-row tile repeats its row
					// 0 on destination rows 0, 3 and 6. Every copy starts at the first pixel of
					// that tile row.
					Buffer.BlockCopy(tileBitmap, row % tileHeight * tileWidth * 4,
						destinationBitmap, (row * destinationWidth + column) * 4, Math.Min(tileWidth, destinationWidth - column) * 4);
				}
			}
		}
		internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
		{
			// Modes not listed keep this zero value, which CGBlendMode names Normal.
			CGBlendMode result = 0;

			switch (blendMode)
			{
				case PdfBlendMode.Multiply:
					result = CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					result = CGBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					result = CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					result = CGBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					result = CGBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					result = CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					result = CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					result = CGBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					result = CGBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					result = CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					result = CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					result = CGBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					result = CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					result = CGBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					result = CGBlendMode.Luminosity;
					break;
			}
			return result;
		}
	}
}
