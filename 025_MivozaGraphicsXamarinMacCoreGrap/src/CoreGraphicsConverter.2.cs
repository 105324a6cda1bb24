using System;
using System.Runtime.CompilerServices;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
	/// <summary>
	/// Static helpers that turn PDF rendering types into Core Graphics types.
	/// </summary>
	internal class CoreGraphicsConverter {
		/// <summary>
		/// Walks the operator list in order, consuming points from PointsStart; each operator takes
		/// a fixed number of coordinates, so the point cursor stays in step only if every case
		/// reads exactly its count.
		/// </summary>
		internal static global::CoreGraphics.CGPath ToCGPath (GraphicPath path)
		{
			var cgPath = new global::CoreGraphics.CGPath ();
			// Current point, kept so operator 3 can reuse it as the first control point.
			float x = 0;
			float y = 0;
			int pi = path.PointsStart;
			for (int oi = path.OperatorsStart; oi < path.OperatorsStart + path.OperatorsCount; oi++) {
				switch (path.Operators [oi])
				{
				case 0: // move to
					x = (float)path.Points [pi++];
					y = (float)path.Points [pi++];
					cgPath.MoveToPoint (x, y);
					break;
				// Line to.
				case 1:
					x = (float)path.Points [pi++];
					y = (float)path.Points [pi++];
					cgPath.AddLineToPoint (x, y);
					break;
				case 2: // bezier curve
					float x1 = (float)path.Points [pi++];
					float y1 = (float)path.Points [pi++];
					float x2 = (float)path.Points [pi++];
					float y2 = (float)path.Points [pi++];
					x = (float)path.Points [pi++];
					y = (float)path.Points [pi++];
					cgPath.AddCurveToPoint (x1, y1, x2, y2, x, y);
					break;
				case 3: // bezier curve that has same initial point
					x1 = x;
					y1 = y;
					x2 = (float)path.Points [pi++];
					y2 = (float)path.Points [pi++];
					x = (float)path.Points [pi++];
					y = (float)path.Points [pi++];
					cgPath.AddCurveToPoint (x1, y1, x2, y2, x, y);
					break;
				case 4: // bezier curve that has same end point
					x1 = (float)path.Points [pi++];
					y1 = (float)path.Points [pi++];
					x = (float)path.Points [pi++];
					y = (float)path.Points [pi++];
					// The end point doubles as the second control point, so this case reads four
					// values instead of six.
					cgPath.AddCurveToPoint (x1, y1, x, y, x, y);
					break;
				case 5: // Close path
					cgPath.CloseSubpath ();
					break;
				}
			}
			return cgPath;
		}

		internal static global::CoreGraphics.CGAffineTransform ToCGAffineTransform (PdfMatrix matrix)
		{
			return new global::CoreGraphics.CGAffineTransform () {
				A = (float)matrix.M11,
				B = (float)matrix.M12,
				C = (float)matrix.M21,
				D = (float)matrix.M22,
				Tx = (float)matrix.TX,
				Ty = (float)matrix.TY,
			};
		}

		/// <summary>
		/// Fills the buffer by setting the first 32 bytes, then copying the filled prefix forward
		/// in doubling blocks; for 100 bytes, copies of 32 and 64 bytes (the second trimmed to 36)
		/// complete it.
		/// </summary>
		internal static void FillBytes (byte[] buffer, byte value)
		{
			int blockSize = 32;
			int index = 0;
			int end = blockSize < buffer.Length ? blockSize : buffer.Length;
			while (index < end) {
				buffer [index++] = value;
			}
			end = buffer.Length;
			while (index < end) {
				// The source range is always already filled, since blockSize never exceeds index.
				System.Buffer.BlockCopy (buffer, 0, buffer, index, Math.Min (blockSize, end - index));
				index += blockSize;
				blockSize *= 2;
			}
		}

		internal static System.nfloat[] ToNFloatArray (Double[] values)
		{
			var nfloatArray = new System.nfloat[values.Length];
			for (int i = 0; i < values.Length; i++) {
				nfloatArray [i] = (System.nfloat)values [i];
			}
			return nfloatArray;
		}

		/// <summary>
		/// Repeats each tile row across every target row, with rows wrapping by y % heightFrom;
		/// both bitmaps hold 4 bytes per pixel.
		/// </summary>
		internal static void TileSurface (PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
		{
			var rgbaTo = target.Bitmap;
			int widthTo = target.Width;
			int heightTo = target.Height;
			var rgbaFrom = tile.Bitmap;
			int widthFrom = tile.Width;
			int heightFrom = tile.Height;
			for (int y = 0; y < heightTo; y++) {
				int x = 0;
				while (x < widthTo) {
					// Copies a tile row each time; the last copy in a row is cut to the width left.
					System.Buffer.BlockCopy (rgbaFrom, (y % heightFrom) * widthFrom * 4, rgbaTo, (y * widthTo + x) * 4, Math.Min (widthFrom, widthTo - x) * 4);
					x += widthFrom;
				}
			}
		}

		/// <summary>
		/// Modes without a case here fall back to Normal.
		/// </summary>
		internal static global::CoreGraphics.CGBlendMode ToCGBlendMode (PdfBlendMode blendMode)
		{
			var cgBlendMode = global::CoreGraphics.CGBlendMode.Normal;
			switch (blendMode) {
			case PdfBlendMode.Multiply:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Multiply;
				break;
			case PdfBlendMode.Screen:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Screen;
				break;
			case PdfBlendMode.Overlay:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Overlay;
				break;
			case PdfBlendMode.Darken:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Darken;
				break;
			case PdfBlendMode.Lighten:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Lighten;
				break;
			case PdfBlendMode.ColorDodge:
				cgBlendMode = global::CoreGraphics.CGBlendMode.ColorDodge;
				break;
			case PdfBlendMode.ColorBurn:
				cgBlendMode = global::CoreGraphics.CGBlendMode.ColorBurn;
				break;
			case PdfBlendMode.HardLight:
				cgBlendMode = global::CoreGraphics.CGBlendMode.HardLight;
				break;
			case PdfBlendMode.SoftLight:
				cgBlendMode = global::CoreGraphics.CGBlendMode.SoftLight;
				break;
			case PdfBlendMode.Difference:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Difference;
				break;
			case PdfBlendMode.Exclusion:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Exclusion;
				break;
			case PdfBlendMode.Hue:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Hue;
				break;
			case PdfBlendMode.Saturation:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Saturation;
				break;
			case PdfBlendMode.Color:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Color;
				break;
			case PdfBlendMode.Luminosity:
				cgBlendMode = global::CoreGraphics.CGBlendMode.Luminosity;
				break;
			}
			return cgBlendMode;
		}
	}
}
