/*
 * Converts rendering-layer data into SkiaSharp and ARGB forms: operator-driven paths become
 * SKPath, matrices become SKMatrix, double arrays become float arrays, and 1-bit or
 * palette-indexed image strips become 32-bit ARGB surfaces. The helpers are static and share no
 * state.
 */
using System;
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia {
	class ActivatorEventArgs {
		/// <summary>
		/// Walks the operators in order while a single cursor consumes points from PointsStart.
		/// MoveTo and LineTo take 2 values, CurveToDP takes 6, and CurveToC and CurveToV take 4
		/// each, so the operator and point arrays must stay in step. currentX and currentY hold the
		/// last endpoint for the curve forms that need it.
		/// </summary>
		internal static SKPath ChangeGroup(GraphicPath path) {
			SKPath group = new SKPath();
			float currentX = 0, currentY = 0;
			int i = path.PointsStart;
			for (int j = path.OperatorsStart; j < path.OperatorsStart + path.OperatorsCount; j++) {
				switch (path.Operators[j]) {
					case GraphicPrimitive.MoveTo:
						currentX = (float)path.Points[i++];
						currentY = (float)path.Points[i++];
						group.MoveTo(currentX, currentY);
						break;
					case GraphicPrimitive.LineTo:
						currentX = (float)path.Points[i++];
						currentY = (float)path.Points[i++];						
						group.LineTo(currentX, currentY);
						break;
					case GraphicPrimitive.CurveToDP:
						float x1 = (float)path.Points[i++];
						float y1 = (float)path.Points[i++];
						float x2 = (float)path.Points[i++];
						float y2 = (float)path.Points[i++];
						float x3 = (float)path.Points[i++];
						float y3 = (float)path.Points[i++];
						group.CubicTo(x1, y1, x2, y2, x3, y3);
						currentX = x3;						
						currentY = y3;
						break;
					case GraphicPrimitive.CurveToC:
						x2 = (float)path.Points[i++];
						y2 = (float)path.Points[i++];
						x3 = (float)path.Points[i++];
						y3 = (float)path.Points[i++];
						// The current point serves as the first control point, so only the second
						// control point and the endpoint are read.
						group.CubicTo(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case GraphicPrimitive.CurveToV:
						x1 = (float)path.Points[i++];
						y1 = (float)path.Points[i++];
						x3 = (float)path.Points[i++];
						y3 = (float)path.Points[i++];
						// The endpoint doubles as the second control point.
						group.CubicTo(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					// Close reads no points and leaves the current point unchanged. An operator
					// not listed is skipped without consuming points.
					case GraphicPrimitive.Close:
						group.Close();
						break;
				}
			}
			return group;
		}

		/// <summary>
		/// Places M21 in SkewX and M12 in SkewY, so Skia maps x' = M11·x + M21·y + TX and y' =
		/// M12·x + M22·y + TY.
		/// </summary>
		internal static SKMatrix ConnectView(PdfMatrix matrix) {
			SKMatrix result = new SKMatrix();
			// A new SKMatrix is all zeros, so Persp2 must be 1 to keep the matrix affine rather
			// than degenerate.
			result.Persp2 = 1;
			result.ScaleX = (float)matrix.M11;
			result.SkewX = (float)matrix.M21;
			result.SkewY = (float)matrix.M12;
			result.ScaleY = (float)matrix.M22;
			result.TransX = (float)matrix.TX;
			result.TransY = (float)matrix.TY;
			return result;
		}

		/// <summary>
		/// Narrows element by element. An empty input gives an empty array.
		/// </summary>
		internal static float[] CloseEmulator(double[] values) {
			float[] result = new float[values.Length];
			for (int i = 0; i < values.Length; i++) {
				result[i] = (float)values[i];
			}
			return result;
		}

		/// <summary>
		/// Expands a 1-bit mask into ARGB, reading color as R, G, B, A. Set bits take alpha
		/// color[3] and clear bits get alpha 0, with RGB from color[0..2] in both cases. Rows are
		/// padded to whole bytes and read from the most significant bit. For width 10,
		/// imageRowBytes is 2, and the second byte supplies only min(10-8, 8) = 2 pixels.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> QuotePlugin(GraphicImage graphicImage, byte[] color) {
			ImageRenderingSurface image = graphicImage.Image as ImageRenderingSurface;
			int width = image.Width;
			int height = image.Height;
			int j, x, y, imageIndex, count, bits;
			byte[] imageStream = (image.VisualImage.ImageStream as PdfImageStream).Strips[0];
			int imageRowBytes = (width + 7) / 8;
			PdfArgbRenderingSurface<int> maskSurface = new PdfArgbRenderingSurface<int>(width, height);
			var bitmap = maskSurface.Bitmap;
			for (y = 0; y < height; y++) {
				for (x = 0; x < width; x += 8) {
					imageIndex = y * imageRowBytes + x / 8;
					// On a short stream the rest of the row keeps its default value of 0.
					if (imageIndex >= imageStream.Length) { break; }
					count = Math.Min(width - x, 8);
					for (j = 0; j < count; j++) {
						bits = (imageStream[imageIndex] >> (7 - j)) & 0x1;
						// Multiplication binds tighter than the shift, so alpha is color[3] or 0
						// before it moves to the top byte.
						bitmap[y * width + x + j] = color[3] * bits << 24 | color[0] << 16 | color[1] << 8 | color[2];
					}
				}
			}
			return maskSurface;
		}
		/// <summary>
		/// Each palette entry is 4 bytes in R, G, B, A order, packed as ARGB. An index whose entry
		/// lies past the end gives 0.
		/// </summary>
		static int PaletteColor(byte[] palette, int paletteIndex) {
			int offset = paletteIndex * 4;
			if (offset + 3 >= palette.Length) { return 0; }
			return palette[offset + 3] << 24 | palette[offset + 0] << 16 | palette[offset + 1] << 8 | palette[offset + 2];
		}
		/// <summary>
		/// Fills an ARGB surface from a palette-indexed strip at 8, 4, 2 or 1 bits per pixel. Any
		/// other depth leaves the surface at its defaults. Packed rows are padded to whole bytes,
		/// while 8-bit rows are exactly width bytes.
		/// </summary>
		internal static PdfArgbIntRenderingSurface RegisterMemory(GraphicImage graphicImage) {
			ImageRenderingSurface image = graphicImage.Image as ImageRenderingSurface;
			int width = image.Width;
			int height = image.Height;
			int i, j, ii, imageIndex, paletteIndex, count, index;
			byte[] palette = image.VisualImage.Palette;
			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(width, height);
			var bitmap = surface.Bitmap;
			byte[] imageStream = (image.VisualImage.ImageStream as PdfImageStream).Strips[0];
			switch (image.VisualImage.BitsPerComponent) {
				case 8:
					for (i = 0; i < height; i++) {
						for (j = 0; j < width; j++) {
							imageIndex = i * width + j;
							if (imageIndex >= imageStream.Length) { break; }
							paletteIndex = imageStream[imageIndex];
							bitmap[i * width + j] = PaletteColor(palette, paletteIndex);
						}
					}

					break;
				case 4:
					int imageRowBytes = (width + 1) / 2;
					paletteIndex = 0;
					for (i = 0; i < height; i++) {
						for (j = 0; j < width; j += 2) {
							imageIndex = i * imageRowBytes + j / 2;
							if (imageIndex >= imageStream.Length) { break; }
							count = Math.Min(width - j, 2);
							for (ii = 0; ii < count; ii++) {
								index = 1 - ii;
								// Reads the high nibble first: ii 0 shifts by 4, so byte 0x3A
								// yields indices 3 and 10.
								paletteIndex = imageStream[imageIndex] >> 4 * index & 0xf;
								bitmap[i * width + j + ii] = PaletteColor(palette, paletteIndex);
							}
						}
					}
					break;
				case 2:
					imageRowBytes = (width + 3) / 4;
					int index10 = 0;
					for (i = 0; i < height; i++) {
						for (j = 0; j < width; j += 4) {
							imageIndex = i * imageRowBytes + j / 4;
							if (imageIndex >= imageStream.Length) { break; }
							count = Math.Min(width - j, 4);
							for (ii = 0; ii < count; ii++) {
								index = 3 - ii;
								// Reads bit pairs from the top: ii 0 shifts by 6, so byte 0xE4
								// yields 3, 2, 1, 0.
								index10 = imageStream[imageIndex] >> 2 * index & 0x3;
								bitmap[i * width + j + ii] = PaletteColor(palette, index10);
							}
						}
					}

					break;
				case 1:
					imageRowBytes = (width + 7) / 8;
					count = 8;
					int size1 = 1;
					for (i = 0; i < height; i++) {
						for (j = 0; j < width; j += 8) {
							imageIndex = i * imageRowBytes + j / 8;
							if (imageIndex >= imageStream.Length) { break; }
							count = Math.Min(width - j, 8);
							for (ii = 0; ii < count; ii++) {
								// Each bit selects palette entry 0 or 1.
								size1 = imageStream[imageIndex] >> (7 - ii) & 0x1;
								bitmap[i * width + j + ii] = PaletteColor(palette, size1);
							}
						}
					}
					break;
			}
			return surface;
		}
	}
}
