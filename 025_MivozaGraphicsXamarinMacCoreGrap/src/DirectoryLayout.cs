/*
 * Static, stateless helpers that convert the rendering library's paths, matrices, blend modes and
 * double arrays into CoreGraphics types. They also fill a byte array with one value and tile one
 * RGBA bitmap across another. No method depends on another or on call order.
 */
using System;
using MivaFen.Rendering.Core;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class DirectoryLayout
	{
		/// <summary>
		/// Walks the operator slice [OperatorsStart, OperatorsStart + OperatorsCount) and takes
		/// coordinates from Points starting at PointsStart.
		/// </summary>
		internal static CGPath FormatTemplate(GraphicPath path)
		{
			CGPath cgPath = new CGPath();

			// The current point is kept so operator 3 can use it as the first control point;
			// before any move it is the origin.
			float prevX = 0.0f;
			float prevY = 0.0f;

			float x1, y1, x2, y2, x3, y3;

			// One cursor is shared by all operators. Codes 0 and 1 consume 2 values, code 2
			// consumes 6, codes 3 and 4 consume 4, and code 5 consumes none. Any other code is
			// skipped without consuming points.
			int vertexPos = path.PointsStart;

			for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
			{
				switch (path.Operators[i])
				{
					case 0: // move to
						prevX = (float)path.Points[vertexPos++];
						prevY = (float)path.Points[vertexPos++];
						cgPath.MoveToPoint(prevX, prevY);
						break;
					case 1: // line to
						prevX = (float)path.Points[vertexPos++];
						prevY = (float)path.Points[vertexPos++];
						cgPath.AddLineToPoint(prevX, prevY);
						break;
					case 2: // curve with both control points
						x1 = (float)path.Points[vertexPos++];
						y1 = (float)path.Points[vertexPos++];
						x2 = (float)path.Points[vertexPos++];
						y2 = (float)path.Points[vertexPos++];
						x3 = (float)path.Points[vertexPos++];
						y3 = (float)path.Points[vertexPos++];
						cgPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
						prevX = x3;
						prevY = y3;
						break;
					case 3: // curve, first control point is the current point
						x2 = (float)path.Points[vertexPos++];
						y2 = (float)path.Points[vertexPos++];
						x3 = (float)path.Points[vertexPos++];
						y3 = (float)path.Points[vertexPos++];
						cgPath.AddCurveToPoint(prevX, prevY, x2, y2, x3, y3);
						prevX = x3;
						prevY = y3;
						break;
					case 4: // curve, second control point is the end point
						x1 = (float)path.Points[vertexPos++];
						y1 = (float)path.Points[vertexPos++];
						x3 = (float)path.Points[vertexPos++];
						y3 = (float)path.Points[vertexPos++];
						cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
						prevX = x3;
						prevY = y3;
						break;
					case 5: // close path
						cgPath.CloseSubpath();
						break;
				}
			}

			return cgPath;
		}

		internal static CGAffineTransform AttachToolbar(PdfMatrix m)
		{
			// Each entry is narrowed to float before nfloat, so double precision is lost even
			// where nfloat is 64-bit.
			return new CGAffineTransform { A = (nfloat)(float)m.M11, B = (nfloat)(float)m.M12, C = (nfloat)(float)m.M21, D = (nfloat)(float)m.M22, Tx = (nfloat)(float)m.TX, Ty = (nfloat)(float)m.TY };
		}


		/// <summary>
		/// Fills the whole array with value. Up to 32 bytes are written directly, then the filled
		/// prefix is copied forward, doubling each time. For 200 bytes: 32 set, copy 32, copy 64,
		/// then copy min(128, 72) = 72.
		/// </summary>
		internal static void IncreaseTreeNode(byte[] array, byte value)
		{
			int blockSize = 32;

			int pos = 0;

			int endStart = blockSize < array.Length ? blockSize : array.Length;

			while (pos < endStart)
				array[pos++] = value;

			endStart = array.Length;

			while (pos < endStart)
			{
				// The source range [0, blockSize) is already filled, because pos equals blockSize
				// at every pass.
				Buffer.BlockCopy(array, 0, array, pos, Math.Min(blockSize, endStart - pos));
				pos += blockSize;
				blockSize *= 2;
			}
		}

		internal static nfloat[] UnregisterConfig(double[] vals)
		{
			// The result has the same length as vals, with each value cast to nfloat.
			nfloat[] dest = new nfloat[vals.Length];
			for (int i = 0; i < vals.Length; i++)
				dest[i] = (nfloat)vals[i];
			return dest;
		}

		/// <summary>
		/// Tiles surfaceFrom across surfaceTo at 4 bytes per pixel, with rows packed at width * 4.
		/// Destination row y takes source row y % srcHeight. For example, srcWidth 3 and destWidth
		/// 8 copy 3, 3 and then 2 pixels.
		/// </summary>
		internal static void FreePane(PdfRgbaByteRenderingSurface surfaceTo, PdfRgbaByteRenderingSurface surfaceFrom)
		{
			byte[] dest = surfaceTo.Bitmap;
			int destWidth = surfaceTo.Width;
			int destHeight = surfaceTo.Height;

			byte[] src = surfaceFrom.Bitmap;
			int srcWidth = surfaceFrom.Width;
			int srcHeight = surfaceFrom.Height;

			for (int y = 0; y < destHeight; y++)
			{
				int x = 0;
				while (x < destWidth)
				{
					// A source row is copied, cut to the pixels that remain in the destination row.
					Buffer.BlockCopy(src, (y % srcHeight) * srcWidth * 4, dest, (y * destWidth + x) * 4, Math.Min(srcWidth, destWidth - x) * 4);
					x += srcWidth;
				}
			}
		}

		internal static CGBlendMode DeleteNetwork(MivaFen.Graphics.PdfBlendMode blendMode)
		{
			// Normal is the result for Normal itself and for any mode not listed below.
			CGBlendMode cgBlendMode = CGBlendMode.Normal;

			switch (blendMode)
			{
				case MivaFen.Graphics.PdfBlendMode.Multiply:
					cgBlendMode = CGBlendMode.Multiply;
					break;
				case MivaFen.Graphics.PdfBlendMode.Screen:
					cgBlendMode = CGBlendMode.Screen;
					break;
				case MivaFen.Graphics.PdfBlendMode.Overlay:
					cgBlendMode = CGBlendMode.Overlay;
					break;
				case MivaFen.Graphics.PdfBlendMode.Darken:
					cgBlendMode = CGBlendMode.Darken;
					break;
				case MivaFen.Graphics.PdfBlendMode.Lighten:
					cgBlendMode = CGBlendMode.Lighten;
					break;
				case MivaFen.Graphics.PdfBlendMode.ColorDodge:
					cgBlendMode = CGBlendMode.ColorDodge;
					break;
				case MivaFen.Graphics.PdfBlendMode.ColorBurn:
					cgBlendMode = CGBlendMode.ColorBurn;
					break;
				case MivaFen.Graphics.PdfBlendMode.HardLight:
					cgBlendMode = CGBlendMode.HardLight;
					break;
				case MivaFen.Graphics.PdfBlendMode.SoftLight:
					cgBlendMode = CGBlendMode.SoftLight;
					break;
				case MivaFen.Graphics.PdfBlendMode.Difference:
					cgBlendMode = CGBlendMode.Difference;
					break;
				case MivaFen.Graphics.PdfBlendMode.Exclusion:
					cgBlendMode = CGBlendMode.Exclusion;
					break;
				case MivaFen.Graphics.PdfBlendMode.Hue:
					cgBlendMode = CGBlendMode.Hue;
					break;
				case MivaFen.Graphics.PdfBlendMode.Saturation:
					cgBlendMode = CGBlendMode.Saturation;
					break;
				case MivaFen.Graphics.PdfBlendMode.Color:
					cgBlendMode = CGBlendMode.Color;
					break;
				case MivaFen.Graphics.PdfBlendMode.Luminosity:
					cgBlendMode = CGBlendMode.Luminosity;
					break;
				default:
					break;
			}

			return cgBlendMode;
		}
	}
}
