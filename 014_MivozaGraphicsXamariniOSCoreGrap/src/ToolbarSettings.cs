/*
 * Static conversion helpers that turn rendering-library data into CoreGraphics values: path
 * operator streams into a CGPath, a PdfMatrix into a CGAffineTransform, double arrays into nfloat
 * arrays, and PDF blend modes into CGBlendMode. Two byte-level helpers work on raw buffers: one
 * fills a buffer with a single byte, and the other tiles a pattern surface's RGBA bitmap across a
 * destination surface. The methods share no state and can be called in any order.
 */
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class ToolbarSettings
	{
		public ToolbarSettings ()
		{
		}

		/// <summary>
		/// Reads OperatorsCount operator bytes starting at OperatorsStart, and takes coordinates
		/// from Points starting at PointsStart. Move and Line take 2 coordinates each, Bezier takes
		/// 6, BezierV and BezierY take 4, and Close takes none. Any other operator byte is skipped
		/// without taking coordinates.
		/// </summary>
		internal static CGPath BatchBuildLine (GraphicPath path)
		{
			CGPath cgPath = new CGPath();
			// The current point is tracked because BezierV uses it as its first control point.
			float currentPointX = 0f;
			float currentPointY = 0f;
			float x1;
			float y1;
			float y2;
			float x2;
			float x3;
			float y3;
			int pointsStart = path.PointsStart;
			for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
			{
				byte operatorType = path.Operators[i];
				switch (operatorType)
				{
					case 0: // Move
						currentPointX = (float)path.Points[pointsStart++];
						currentPointY = (float)path.Points[pointsStart++];
						cgPath.MoveToPoint((nfloat)currentPointX, (nfloat)currentPointY);
						break;
					case 1: // Line
						currentPointX = (float)path.Points[pointsStart++];
						currentPointY = (float)path.Points[pointsStart++];
						cgPath.AddLineToPoint((nfloat)currentPointX, (nfloat)currentPointY);
						break;
					case 2: // Bezier
						x1 = (float)path.Points[pointsStart++];
						y1 = (float)path.Points[pointsStart++];
						x2 = (float)path.Points[pointsStart++];
						y2 = (float)path.Points[pointsStart++];
						x3 = (float)path.Points[pointsStart++];
						y3 = (float)path.Points[pointsStart++];
						cgPath.AddCurveToPoint((nfloat)x1, (nfloat)y1, (nfloat)x2, (nfloat)y2, (nfloat)x3, (nfloat)y3);
						currentPointX = x3;
						currentPointY = y3;
						break;
					// The first control point is the current point. For example, with a current
					// point of (0,0) and coordinates 1,2,3,4, the controls are (0,0) and (1,2) and
					// the curve ends at (3,4).
					case 3: // BezierV
						x2 = (float)path.Points[pointsStart++];
						y2 = (float)path.Points[pointsStart++];
						x3 = (float)path.Points[pointsStart++];
						y3 = (float)path.Points[pointsStart++];
						cgPath.AddCurveToPoint((nfloat)currentPointX, (nfloat)currentPointY, (nfloat)x2, (nfloat)y2, (nfloat)x3, (nfloat)y3);
						currentPointX = x3;
						currentPointY = y3;
						break;
					// The second control point is the same as the end point.
					case 4: // BezierY
						x1 = (float)path.Points[pointsStart++];
						y1 = (float)path.Points[pointsStart++];
						x3 = (float)path.Points[pointsStart++];
						y3 = (float)path.Points[pointsStart++];
						cgPath.AddCurveToPoint((nfloat)x1, (nfloat)y1, (nfloat)x3, (nfloat)y3, (nfloat)x3, (nfloat)y3);
						currentPointX = x3;
						currentPointY = y3;
						break;
					case 5: // Close
						cgPath.CloseSubpath();
						break;
				}
			}

			return cgPath;
		}

		/// <summary>
		/// M11, M12, M21 and M22 become A to D, and TX and TY become the translation. Each value is
		/// narrowed to float first.
		/// </summary>
		internal static CGAffineTransform NavigateProcess (PdfMatrix matrix)
		{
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

		/// <summary>
		/// Writes value directly into the first 32 bytes, or fewer if the buffer is shorter. It
		/// then repeatedly copies the filled prefix forward, doubling the block each time, so i
		/// equals blockSize at the start of each pass. For 100 bytes: bytes 0 to 31 are set, then
		/// copied to 32 to 63, then 36 bytes are copied to 64 to 99. An empty buffer is left
		/// untouched.
		/// </summary>
		internal static void DisconnectForm (byte [] buffer, byte value)
		{
			int blockSize = 32;
			int i = 0;
			var minimum = blockSize < buffer.Length ? blockSize : buffer.Length;
			while (i < minimum)
			{
				buffer [i++] = value;
			}
			minimum = buffer.Length;
			while (i < minimum)
			{
				Buffer.BlockCopy (buffer, 0, buffer, i, Math.Min (blockSize, minimum - i));
				i += blockSize;
				blockSize *= 2;
			}
		}

		/// <summary>
		/// Produces an array of the same length, converting each element in order.
		/// </summary>
		internal static nfloat [] ResolveServer (double [] values)
		{
			nfloat [] array = new nfloat [values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				array [i] = (nfloat)values [i];
			}
			return array;
		}

		/// <summary>
		/// Each destination row i uses pattern row i mod patternHeight, with 4 bytes per pixel and
		/// rows packed width*4 bytes apart. The pattern row repeats every patternWidth pixels, and
		/// the last tile is cut short. For example, with a width of 10 and patternWidth of 4, tiles
		/// start at 0, 4 and 8, and the last one copies 2 pixels.
		/// </summary>
		internal static void EditAspect (PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface pattern)
		{
			byte [] bitmap = destination.Bitmap;
			int width = destination.Width;
			int height = destination.Height;

			byte [] patternBitmap = pattern.Bitmap;
			int patternWidth = pattern.Width;
			int patternHeight = pattern.Height;

			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j += patternWidth)
				{
					Buffer.BlockCopy (patternBitmap, i % patternHeight * patternWidth * 4, bitmap, ((i * width) + j) * 4, Math.Min (patternWidth, width - j) * 4);
				}
			}
		}

		/// <summary>
		/// Each listed PDF mode maps to the CoreGraphics mode of the same name. Any unlisted value
		/// yields Normal.
		/// </summary>
		internal static CGBlendMode DeleteAddin (PdfBlendMode blendMode)
		{
			CGBlendMode cgBlendMode = CGBlendMode.Normal;
			switch (blendMode)
			{
				case PdfBlendMode.Multiply:
					cgBlendMode = CGBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					cgBlendMode = CGBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					cgBlendMode = CGBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					cgBlendMode = CGBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					cgBlendMode = CGBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					cgBlendMode = CGBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					cgBlendMode = CGBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					cgBlendMode = CGBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					cgBlendMode = CGBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					cgBlendMode = CGBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					cgBlendMode = CGBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					cgBlendMode = CGBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					cgBlendMode = CGBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					cgBlendMode = CGBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					cgBlendMode = CGBlendMode.Luminosity;
					break;
			}

			return cgBlendMode;
		}
	}
}
