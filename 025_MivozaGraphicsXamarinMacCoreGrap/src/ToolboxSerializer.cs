/*
 * Converts this library's drawing types into CoreGraphics equivalents: paths to CGPath, matrices
 * to CGAffineTransform, and blend modes to CGBlendMode. It also provides byte-level helpers for
 * filling and tiling bitmaps, plus a test for axis-aligned four-sided paths. All members are
 * static and share no state.
 */
using CoreGraphics;
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class ToolboxSerializer
	{
		/// <summary>
		/// Walks the path's linked items from Start through Next. Item kinds not listed are
		/// skipped.
		/// </summary>
		internal static CGPath ReduceContext(GraphicPath graphicPath)
		{
			CGPath path = new CGPath();

			// will use to close figure if needed
			float lastX = 0, lastY = 0;

			for (var curPathItem = graphicPath.Start; curPathItem != null; curPathItem = curPathItem.Next)
			{
				switch (curPathItem.ItemCommand)
				{
					case GraphicPathCommand.Start:
						lastX = (float)curPathItem.Points[0];
						lastY = (float)curPathItem.Points[1];
						path.MoveToPoint((nfloat)lastX, (nfloat)lastY);
						break;
					case GraphicPathCommand.Line:
						lastX = (float)curPathItem.Points[0];
						lastY = (float)curPathItem.Points[1];
						path.AddLineToPoint((nfloat)lastX, (nfloat)lastY);
						break;
					// Points holds two control points and the end point; the end becomes the
					// current point.
					case GraphicPathCommand.Curve1:
						lastX = (float)curPathItem.Points[4];
						lastY = (float)curPathItem.Points[5];
						path.AddCurveToPoint(
							(nfloat)(float)curPathItem.Points[0], (nfloat)(float)curPathItem.Points[1],
							(nfloat)(float)curPathItem.Points[2], (nfloat)(float)curPathItem.Points[3],
							(nfloat)(float)curPathItem.Points[4], (nfloat)(float)curPathItem.Points[5]);
						break;
					// The first control point is the current point, so Points holds only the
					// second control point and the end point.
					case GraphicPathCommand.Curve2:
						path.AddCurveToPoint(
							(nfloat)lastX, (nfloat)lastY,
							(nfloat)(float)curPathItem.Points[0], (nfloat)(float)curPathItem.Points[1],
							(nfloat)(float)curPathItem.Points[2], (nfloat)(float)curPathItem.Points[3]
							);
						lastX = (float)curPathItem.Points[2];
						lastY = (float)curPathItem.Points[3];
						break;
					// The current point is updated first, so the second control point equals the
					// end point.
					case GraphicPathCommand.Curve3:
						lastX = (float)curPathItem.Points[2];
						lastY = (float)curPathItem.Points[3];
						path.AddCurveToPoint(
							(nfloat)(float)curPathItem.Points[0], (nfloat)(float)curPathItem.Points[1],
							(nfloat)(float)curPathItem.Points[2], (nfloat)(float)curPathItem.Points[3],
							(nfloat)lastX, (nfloat)lastY
							);
						break;
					// Leaves lastX and lastY as they were.
					case GraphicPathCommand.ClosePath:
						path.CloseSubpath();
						break;
				}
			}
			return path;
		}

		/// <summary>
		/// Each value is narrowed to single precision before being widened to nfloat.
		/// </summary>
		internal static CGAffineTransform ReplaceDisk(PdfMatrix matrix)
		{
			return new CGAffineTransform()
			{
				A = (nfloat)(float)matrix.M11,
				B = (nfloat)(float)matrix.M12,
				C = (nfloat)(float)matrix.M21,
				D = (nfloat)(float)matrix.M22,
				Tx = (nfloat)(float)matrix.TX,
				Ty = (nfloat)(float)matrix.TY
			};
		}

		/// <summary>
		/// Accepts a Start followed by exactly three Line items, each changing exactly one
		/// coordinate. The path must then end or close, and the last point must differ from the
		/// start in exactly one coordinate, so the implied closing edge is also axis-aligned. For
		/// example, (0,0) → (10,0) → (10,5) → (0,5) passes. A fourth explicit line back to (0,0)
		/// fails.
		/// </summary>
		internal static bool CopyMenu(GraphicPath graphicPath)
		{
			GraphicPathItem curPathItem = graphicPath.Start;
			if (curPathItem.ItemCommand != GraphicPathCommand.Start)
			{
				return false;
			}
			double x0 = curPathItem.Points[0], y0 = curPathItem.Points[1];
			// this values used to verify closed path
			double xn0 = x0, yn0 = y0;
			double xn1 = 0, yn1 = 0;

			// special test for checking rectangle paths (x0, y0) to (xn0, y0) to (xn1, yn1) to (x0, yn1) to (x0, y0)
			int stepCount = 0;
			curPathItem = curPathItem.Next;
			while (curPathItem != null)
			{
				if (curPathItem.ItemCommand != GraphicPathCommand.Line)
				{
					return false;
				}

				xn1 = curPathItem.Points[0];
				yn1 = curPathItem.Points[1];
				if ((x0 == xn1 && y0 != yn1) || (x0 != xn1 && y0 == yn1))
				{
					x0 = xn1;
					y0 = yn1;
					stepCount++;
				}
				else
				{
					return false;
				}
				curPathItem = curPathItem.Next;
				if (stepCount == 3)
				{
					break;
				}
			}

			if (stepCount != 3)
			{
				return false;
			}

			if (curPathItem == null ||
				curPathItem.ItemCommand == GraphicPathCommand.ClosePath)
			{
				// rectangle complete, check if x and y values valid
				if ((x0 == xn0 && y0 != yn0) ||
					(x0 != xn0 && y0 == yn0))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Fills the whole buffer with value. It writes the first 32 bytes one at a time, then
		/// copies the filled prefix forward, doubling the block each pass; i always equals step, so
		/// the source is already filled. For a 100-byte buffer: 32 bytes are set, 32 are copied to
		/// 32–63, then min(64, 36) = 36 are copied to 64–99. An empty buffer is left untouched.
		/// </summary>
		internal static void ExtractDomain(byte[] buffer, byte value)
		{
			int step = 32;
			int i = 0;
			int boundary = (step < buffer.Length ? step : buffer.Length);
			while (i < boundary)
			{
				buffer[i++] = value;
			}

			boundary = buffer.Length;
			while (i < boundary)
			{
				Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(step, boundary - i));
				i += step;
				step *= 2;
			}
		}

		/// <summary>
		/// Converts element by element; an empty input gives an empty array.
		/// </summary>
		internal static nfloat[] CloseEditor(double[] values)
		{
			nfloat[] result = new nfloat[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (nfloat)values[i];
			}
			return result;
		}

		/// <summary>
		/// Tiles the source over the destination at 4 bytes per pixel, treating rows as width * 4
		/// contiguous bytes. Destination row i repeats source row i % srcHeight. For example, with
		/// dstWidth 10 and srcWidth 4, each row copies 4, 4 and then 2 pixels.
		/// </summary>
		internal static void EnableActivity(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface source)
		{
			// use fastest method to fill pattern.
			byte[] dstBitmap = destination.Bitmap;
			int dstWidth = destination.Width;
			int dstHeight = destination.Height;

			byte[] srcBitmap = source.Bitmap;
			int srcWidth = source.Width;
			int srcHeight = source.Height;

			for (int i = 0; i < dstHeight; i++)
			{
				int j = 0;
				while (j < dstWidth)
				{
					// Copies a source row each time; the last copy in a row is cut to the width left.
					Buffer.BlockCopy(srcBitmap, (i % srcHeight) * srcWidth * 4, dstBitmap, ((i * dstWidth) + j) * 4, Math.Min(srcWidth, dstWidth - j) * 4);
					j += srcWidth;
				}
			}
		}

		/// <summary>
		/// Any blend mode not listed, Normal included, maps to CGBlendMode.Normal.
		/// </summary>
		internal static CGBlendMode BatchBuildDockingPane(PdfBlendMode blendMode)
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
				case PdfBlendMode.Saturaction:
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
