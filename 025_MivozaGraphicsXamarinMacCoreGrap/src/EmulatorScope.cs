/*
 * Converts drawing data from the MivaFen library into Core Graphics forms. A linked list of path
 * items becomes a CGPath, a PdfMatrix becomes a CGAffineTransform, and a PDF blend mode becomes a
 * CGBlendMode. It also checks whether a path is an axis-aligned rectangle and provides
 * byte-buffer, array and bitmap-tiling helpers. Every method is static and they share no state.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	using System;

	using global::CoreGraphics;

	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.PdfFunctions;
	using MivaFen.Rendering.Core;

	using RenderingSurfaces = MivaFen.Rendering.RenderingSurfaces;

	internal class EmulatorScope
	{
		/// <summary>
		/// Walks the items from Start through Next. x and y keep the last end point, because
		/// AddBezierCurveCPS uses it as its first control point. Items with any other command are
		/// skipped.
		/// </summary>
		internal static CGPath ChangeBitmap(GraphicPath graphicPath)
		{
			CGPath path = new CGPath();

			var current = graphicPath.Start;
			double x = 0;
			double y = 0;

			while (current != null)
			{
				switch (current.ItemCommand)
				{
					case GraphicPath.Move:
						x = (float)current.Points[0];
						y = (float)current.Points[1];

						path.MoveToPoint((float)x, (float)y);
						break;
					case GraphicPath.AddLine:
						x = (float)current.Points[0];
						y = (float)current.Points[1];

						path.AddLineToPoint((float)x, (float)y);
						break;
					// Points holds two control points and then the end point, so the end point at
					// index 4 and 5 becomes the current point.
					case GraphicPath.AddBezierCurve:
						x = (float)current.Points[4];
						y = (float)current.Points[5];

						path.AddCurveToPoint((float)current.Points[0], (float)current.Points[1], (float)current.Points[2], (float)current.Points[3], (float)current.Points[4], (float)current.Points[5]);
						break;
					// Only four values are given, so the current point is the first control point.
					// For example, after a move to (0,0), Points {1,2,3,4} gives controls (0,0)
					// and (1,2) and ends at (3,4). The current point is updated only after the
					// call, because the call still needs the old one.
					case GraphicPath.AddBezierCurveCPS:
						path.AddCurveToPoint((float)x, (float)y, (float)current.Points[0], (float)current.Points[1], (float)current.Points[2], (float)current.Points[3]);

						x = (float)current.Points[2];
						y = (float)current.Points[3];
						break;
					// Points[0..1] is the first control point and Points[2..3] the end point. The
					// end point is also passed as the second control point.
					case GraphicPath.AddBezierCurveCPE:
						x = (float)current.Points[2];
						y = (float)current.Points[3];

						path.AddCurveToPoint((float)current.Points[0], (float)current.Points[1], (float)current.Points[2], (float)current.Points[3], (float)x, (float)y);
						break;
					case GraphicPath.CloseCurrentFigure:
						path.CloseSubpath();
						break;
				}

				current = current.Next;
			}

			return path;
		}

		/// <summary>
		/// M11, M12, M21 and M22 map to A, B, C and D, and TX and TY map to the translation. Each
		/// value is narrowed to float.
		/// </summary>
		internal static CGAffineTransform PublishPlugin(PdfMatrix matrix)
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
		/// Returns true only for a Move followed by exactly three AddLine items, each moving along
		/// one axis, then either the end of the list or a close. The implied edge back to the start
		/// must also be axis-aligned. For example, (0,0), (5,0), (5,3), (0,3) gives true. Items
		/// after that close are not examined.
		/// </summary>
		internal static bool ConnectXmlFile(GraphicPath path)
		{
			GraphicPathItem current = path.Start;

			if (current.ItemCommand != GraphicPath.Move)
			{
				return false;
			}

			double x0 = current.Points[0];
			double y0 = current.Points[1];
			double x1 = x0;
			double y1 = y0;
			double x = 0;
			double y = 0;

			int rectPointCount = 0;

			current = current.Next;

			while (current != null)
			{
				if (current.ItemCommand != GraphicPath.AddLine)
				{
					return false;
				}

				x = current.Points[0];
				y = current.Points[1];

				// Exactly one coordinate must change, so a repeated point or a diagonal segment
				// fails.
				if ((x0 == x && y0 != y) || (x0 != x && y0 == y))
				{
					x0 = x;
					y0 = y;

					rectPointCount++;
				}
				else
				{
					return false;
				}

				current = current.Next;

				if (rectPointCount == 3)
				{
					break;
				}
			}

			if (rectPointCount != 3)
			{
				return false;
			}

			// x1 and y1 still hold the starting point, so this tests the implied fourth edge.
			if (current == null || current.ItemCommand == GraphicPath.CloseCurrentFigure)
			{
				if ((x0 == x1 && y0 != y1) || (x0 != x1 && y0 == y1))
				{
					return true;
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Sets the first 32 bytes (or fewer) one at a time. It then copies the filled prefix
		/// forward, doubling the block each pass. For 100 bytes, 32 are set, one copy fills up to
		/// 64, and a copy of 36 finishes. An empty buffer is left unchanged.
		/// </summary>
		internal static void DetachSelection(byte[] buffer, byte value)
		{
			int block = 32;
			int index = 0;
			int length = block < buffer.Length ? block : buffer.Length;

			while (index < length)
			{
				buffer[index++] = value;
			}

			length = buffer.Length;

			while (index < length)
			{
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(block, length - index));
				index += block;
				block *= 2;
			}
		}

		/// <summary>
		/// The result has the same length as values, with each element cast to nfloat.
		/// </summary>
		internal static nfloat[] ListActivity(double[] values)
		{
			nfloat[] result = new nfloat[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (nfloat)values[i];
			}

			return result;
		}

		/// <summary>
		/// Overwrites bitmap with the mask's rows, repeated across every mwidth pixels and down
		/// through y % mheight. For example, with width 10 and mask width 4, copies start at x 0, 4
		/// and 8, and the last copy is 2 pixels wide.
		/// </summary>
		internal static void ConnectEmulator(RenderingSurfaces.PdfRgbaByteRenderingSurface bitmap, RenderingSurfaces.PdfRgbaByteRenderingSurface maskBitmap)
		{
			byte[] data = bitmap.Bitmap;
			int width = bitmap.Width;
			int height = bitmap.Height;

			byte[] maskBits = maskBitmap.Bitmap;
			int mwidth = maskBitmap.Width;
			int mheight = maskBitmap.Height;

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; x += mwidth)
				{
					// Each copy writes a mask row of four bytes per pixel, cut to the width left.
					Buffer.BlockCopy(maskBits, y % mheight * mwidth * 4, data, (y * width + x) * 4, Math.Min(mwidth, width - x) * 4);
				}
			}
		}

		/// <summary>
		/// Modes not listed, Normal among them, give CGBlendMode.Normal.
		/// </summary>
		internal static CGBlendMode TestVector(PdfBlendMode pdfBlendMode)
		{
			CGBlendMode blendMode = CGBlendMode.Normal;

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
