/*
 * Converts this library's path, matrix, blend-mode and double-array values into their CoreGraphics
 * equivalents, and fills or tiles RGBA byte bitmaps. Every method is static and stands alone, with
 * no shared state, so they can be called in any order.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class CoreGraphicsConverter
	{
		/// <summary>
		/// Walks OperatorsCount operator codes from OperatorsStart and consumes coordinate pairs
		/// from PointsStart as it goes. Codes 0 and 1 take two values, code 2 takes six, codes 3
		/// and 4 take four, and code 5 takes none. Any other code is skipped without consuming
		/// points.
		/// </summary>
		internal static global::CoreGraphics.CGPath ToCGPath(GraphicPath path)
		{
			global::CoreGraphics.CGPath cgPath = new global::CoreGraphics.CGPath();
			// The current point starts at the origin, so a code 3 segment before any move uses
			// (0,0) as its first control point.
			float currentX = 0f;
			float currentY = 0f;
			float x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
					case 0:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						cgPath.MoveToPoint(currentX, currentY);
						break;
					case 1:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						cgPath.AddLineToPoint(currentX, currentY);
						break;
					case 2:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						cgPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 3:
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						// Code 3 reuses the current point as the first control point. For example,
						// from (10,10) with points 20,0,30,10 it adds a curve with controls
						// (10,10) and (20,0) ending at (30,10).
						cgPath.AddCurveToPoint(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 4:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						// Code 4 passes the end point as the second control point as well, so the
						// curve bends only toward (x1,y1).
						cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 5:
						cgPath.CloseSubpath();
						break;
				}
				operatorIndex++;
			}
			return cgPath;
		}

		/// <summary>
		/// Copies M11, M12, M21, M22, TX and TY into A, B, C, D, Tx and Ty one to one, narrowing
		/// each value from double to float.
		/// </summary>
		internal static global::CoreGraphics.CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
		{
			return new global::CoreGraphics.CGAffineTransform()
			{
				A = (float)(matrix.M11),
				B = (float)(matrix.M12),
				C = (float)(matrix.M21),
				D = (float)(matrix.M22),
				Tx = (float)(matrix.TX),
				Ty = (float)(matrix.TY)
			};
		}

		/// <summary>
		/// Sets up to 32 leading bytes one at a time, then copies the filled prefix forward in
		/// doubling blocks. Position always equals blockSize when a copy starts, so the source
		/// bytes are already filled. For a 100-byte buffer, bytes 0–31 are set, 32 bytes go to
		/// 32–63, then the last 36 go to 64–99. An empty buffer is left untouched.
		/// </summary>
		internal static void FillBuffer(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int position = 0;
			int end = blockSize < buffer.Length ? blockSize : buffer.Length;
			while (position < end)
			{
				buffer[position++] = value;
			}
			end = buffer.Length;
			while (position < end)
			{
				Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, end - position));
				position += blockSize;
				blockSize *= 2;
			}
		}

		/// <summary>
		/// nfloat matches the device's native float width, so on 32-bit targets each double is
		/// narrowed to float.
		/// </summary>
		internal static nfloat[] ToNFloatArray(double[] values)
		{
			nfloat[] result = new nfloat[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (nfloat)(values[i]);
			}
			return result;
		}

		/// <summary>
		/// Repeats the tile over the target as 4-byte pixels, wrapping rows by tile height. Every
		/// copy is a tile row, cut short at the end of the target row when the target width is
		/// not a multiple of the tile width.
		/// </summary>
		internal static void TileSurface(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
		{
			byte[] targetBitmap = target.Bitmap;
			int targetWidth = target.Width;
			int targetHeight = target.Height;
			byte[] tileBitmap = tile.Bitmap;
			int tileWidth = tile.Width;
			int tileHeight = tile.Height;
			for (int y = 0; y < targetHeight; y++)
			{
				for (int x = 0; x < targetWidth; x += tileWidth)
				{
					// The source offset is the start of tile row y % tileHeight, and each copy
					// starts at that row's first pixel. For tileWidth 10, tileHeight 4,
					// targetWidth 25 and y 5, tile row 1 is read from byte 40. It is copied to x =
					// 0, 10 and 20 with widths of 10, 10 and 5 pixels.
					Buffer.BlockCopy(tileBitmap, (y % tileHeight) * tileWidth * 4, targetBitmap, ((y * targetWidth) + x) * 4, Math.Min(tileWidth, targetWidth - x) * 4);
				}
			}
		}

		/// <summary>
		/// Any PdfBlendMode not listed below maps to default(CGBlendMode), the zero value, which is
		/// CGBlendMode.Normal.
		/// </summary>
		internal static global::CoreGraphics.CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
		{
			global::CoreGraphics.CGBlendMode result = default(global::CoreGraphics.CGBlendMode);
			switch (blendMode)
			{
				case PdfBlendMode.Multiply:
					result = global::CoreGraphics.CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					result = global::CoreGraphics.CGBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					result = global::CoreGraphics.CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					result = global::CoreGraphics.CGBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					result = global::CoreGraphics.CGBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					result = global::CoreGraphics.CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					result = global::CoreGraphics.CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					result = global::CoreGraphics.CGBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					result = global::CoreGraphics.CGBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					result = global::CoreGraphics.CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					result = global::CoreGraphics.CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					result = global::CoreGraphics.CGBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					result = global::CoreGraphics.CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					result = global::CoreGraphics.CGBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					result = global::CoreGraphics.CGBlendMode.Luminosity;
					break;
			}
			return result;
		}
	}
}
