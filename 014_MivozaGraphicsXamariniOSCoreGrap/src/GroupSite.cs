/*
 * Stateless static helpers that move renderer data into CoreGraphics form. They convert a path's
 * operator and point arrays into a CGPath and a PdfMatrix into a CGAffineTransform. They map PDF
 * blend modes onto CGBlendMode and convert double arrays to nfloat. They also fill byte buffers
 * and repeat an RGBA tile bitmap across a larger surface.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using CoreGraphics;
using UIKit;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics {
	internal class GroupSite {
		/// <summary>
		/// Operator codes read from GraphicPath.Operators; each code fixes how many values the
		/// segment takes from Points.
		/// </summary>
		private const int SegmentMoveTo = 0;
		private const int SegmentLineTo = 1;
		private const int SegmentCurveTo = 2;
		private const int SegmentCurveToStartEmbedded = 3;
		private const int SegmentCurveToEndEmbedded = 4;
		private const int SegmentClosePath = 5;

		public GroupSite() {
		}

		/// <summary>
		/// Walks OperatorsCount operators from OperatorsStart while a separate cursor moves through
		/// Points. MoveTo and LineTo take 2 values, a full curve takes 6, the embedded curves take
		/// 4 and ClosePath takes none. An unknown code takes no points and adds nothing. x and y
		/// keep the current point, which the embedded-start curve needs.
		/// </summary>
		internal static CGPath ToCGPath(GraphicPath path) {
			CGPath result = new CGPath();

			float x = 0;
			float y = 0;
			float x1;
			float y1;
			float x2;
			float y2;
			float x3;
			float y3;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			while (operatorIndex < (path.OperatorsStart + path.OperatorsCount))
			{
				switch (path.Operators[operatorIndex])
				{
					case SegmentMoveTo:
						x = (float)path.Points[pointIndex++];
						y = (float)path.Points[pointIndex++];
						result.MoveToPoint(x, y);
						break;
					case SegmentLineTo:
						x = (float)path.Points[pointIndex++];
						y = (float)path.Points[pointIndex++];
						result.AddLineToPoint(x, y);
						break;
					case SegmentCurveTo:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						result.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
						x = x3;
						y = y3;
						break;
					// The first control point is not stored; the current point (x, y) stands in
					// for it.
					case SegmentCurveToStartEmbedded:
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						result.AddCurveToPoint(x, y, x2, y2, x3, y3);
						x = x3;
						y = y3;
						break;
					// The second control point is not stored; the end point is passed twice in its
					// place.
					case SegmentCurveToEndEmbedded:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						result.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
						x = x3;
						y = y3;
						break;
					case SegmentClosePath:
						result.CloseSubpath();
						break;
				}
				operatorIndex++;
			}
			return result;
		}

		/// <summary>
		/// Copies M11, M12, M21, M22, TX and TY into A, B, C, D, Tx and Ty, narrowing each through
		/// float.
		/// </summary>
		internal static CGAffineTransform ToCGAffineTransform(PdfMatrix pdfMatrix) {
			var matrix = new CGAffineTransform();
			matrix.A = (nfloat)(float)pdfMatrix.M11;
			matrix.B = (nfloat)(float)pdfMatrix.M12;
			matrix.C = (nfloat)(float)pdfMatrix.M21;
			matrix.D = (nfloat)(float)pdfMatrix.M22;
			matrix.Tx = (nfloat)(float)pdfMatrix.TX;
			matrix.Ty = (nfloat)(float)pdfMatrix.TY;
			return matrix;
		}

		/// <summary>
		/// Sets up to the first 32 bytes one at a time, then doubles the filled prefix with block
		/// copies. For a 100-byte buffer: bytes 0–31 are set, 32 bytes are copied to 32–63, then
		/// min(64, 36) = 36 bytes go to 64–99. An empty buffer is left unchanged.
		/// </summary>
		internal static void FillBytes(byte[] buffer, byte value) {
			int chunkSize = 32; // minimal chunk size
			int position = 0;
			int end = chunkSize < buffer.Length ? chunkSize : buffer.Length;
			while (position < end) buffer[position++] = value;
			end = buffer.Length;
			while (position < end) {
				// The last copy is clipped to the bytes that remain, so it never writes past the
				// end.
				Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(chunkSize, end - position));
				position += chunkSize;
				chunkSize *= 2;
			}
		}

		internal static nfloat[] ToNFloatArray(double[] values) {
			nfloat[] result = new nfloat[values.Length];
			for (int i = 0; i < values.Length; i++) {
				result[i] = (nfloat)values[i];
			}
			return result;
		}

		/// <summary>
		/// Both bitmaps are treated as 4 bytes per pixel with rows packed at Width * 4 bytes. Each
		/// destination row repeats tile row (row % tileHeight) every tileWidth pixels, and the last
		/// copy in a row is clipped. With a destination width of 10 and a tile width of 4, each row
		/// gets copies of 4, 4 and 2 pixels.
		/// </summary>
		internal static void TileSurface(MivaFen.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface destination, MivaFen.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface tile) {
            byte[] destinationBitmap = destination.Bitmap;
            int destinationWidth = destination.Width;
            int destinationHeight = destination.Height;
            byte[] tileBitmap = tile.Bitmap;
            int tileWidth = tile.Width;
            int tileHeight = tile.Height;
            for (int row = 0; row < destinationHeight; row++) {
                int column = 0;
                while (column < destinationWidth) {
                    Buffer.BlockCopy(tileBitmap, ((row % tileHeight) * tileWidth) * 4, destinationBitmap, ((row * destinationWidth) + column) * 4, Math.Min(tileWidth, destinationWidth - column) * 4);
                    column += tileWidth;
                }
            }
		}

		/// <summary>
		/// Any mode not listed, Normal included, maps to CGBlendMode.Normal.
		/// </summary>
		internal static CGBlendMode ToCGBlendMode(MivaFen.Graphics.PdfBlendMode blendMode) {
			CGBlendMode result = CGBlendMode.Normal;
			switch (blendMode) {
				case MivaFen.Graphics.PdfBlendMode.Multiply:
					result = CGBlendMode.Multiply;
					break;
				case MivaFen.Graphics.PdfBlendMode.Screen:
					result = CGBlendMode.Screen;
					break;
				case MivaFen.Graphics.PdfBlendMode.Overlay:
					result = CGBlendMode.Overlay;
					break;
				case MivaFen.Graphics.PdfBlendMode.Darken:
					result = CGBlendMode.Darken;
					break;
				case MivaFen.Graphics.PdfBlendMode.Lighten:
					result = CGBlendMode.Lighten;
					break;
				case MivaFen.Graphics.PdfBlendMode.ColorDodge:
					result = CGBlendMode.ColorDodge;
					break;
				case MivaFen.Graphics.PdfBlendMode.ColorBurn:
					result = CGBlendMode.ColorBurn;
					break;
				case MivaFen.Graphics.PdfBlendMode.HardLight:
					result = CGBlendMode.HardLight;
					break;
				case MivaFen.Graphics.PdfBlendMode.SoftLight:
					result = CGBlendMode.SoftLight;
					break;
				case MivaFen.Graphics.PdfBlendMode.Difference:
					result = CGBlendMode.Difference;
					break;
				case MivaFen.Graphics.PdfBlendMode.Exclusion:
					result = CGBlendMode.Exclusion;
					break;
				case MivaFen.Graphics.PdfBlendMode.Hue:
					result = CGBlendMode.Hue;
					break;
				case MivaFen.Graphics.PdfBlendMode.Saturation:
					result = CGBlendMode.Saturation;
					break;
				case MivaFen.Graphics.PdfBlendMode.Color:
					result = CGBlendMode.Color;
					break;
				case MivaFen.Graphics.PdfBlendMode.Luminosity:
					result = CGBlendMode.Luminosity;
					break;
			}
			return result;
		}
	}
}
