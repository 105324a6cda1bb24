/*
 * Converts rendering-core data into SkiaSharp objects and packed ARGB int pixels, with no state
 * shared between the static methods. It turns a path's operator and point arrays into an SKPath, a
 * PdfMatrix into an SKMatrix, and doubles into floats. It also unpacks image strips into bitmaps.
 * Both image methods read all pixel data from the first strip of the image's PdfImageStream.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class DeviceLayout
	{
		/// <summary>
		/// Walks operators in order and takes point values in pairs from PointsStart. The current
		/// point is kept in x and y because some operators use it as a control point. Operator
		/// codes other than 0 to 5 are skipped and take no points. For example, operators [0,1,5]
		/// with points [0,0,10,0] give MoveTo(0,0), LineTo(10,0), Close.
		/// </summary>
		internal static SkiaSharp.SKPath CopyBitmap (MivaFen.Rendering.Core.GraphicPath graphicPath)
		{	
			SkiaSharp.SKPath path = new SkiaSharp.SKPath ();
			float x = 0, y = 0;
			int pointIndex = graphicPath.PointsStart;
			for (int operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++) {
				switch (graphicPath.Operators [operatorIndex]) {
				case 0:
					x = (float)graphicPath.Points [pointIndex++];
					y = (float)graphicPath.Points [pointIndex++];
					path.MoveTo (x, y);
					break;
				case 1:
					x = (float)graphicPath.Points [pointIndex++];
					y = (float)graphicPath.Points [pointIndex++];
					path.LineTo (x, y);
					break;
				case 2:
					float x1 = (float)graphicPath.Points [pointIndex++];
					float y1 = (float)graphicPath.Points [pointIndex++];
					float x2 = (float)graphicPath.Points [pointIndex++];
					float y2 = (float)graphicPath.Points [pointIndex++];
					float x3 = (float)graphicPath.Points [pointIndex++];
					float y3 = (float)graphicPath.Points [pointIndex++];
					path.CubicTo (x1, y1, x2, y2, x3, y3);
					x = x3;
					y = y3;
					break;
				// The first control point is the current point, so only four values are read.
				case 3:
					x1 = x;
					y1 = y;
					x2 = (float)graphicPath.Points [pointIndex++];
					y2 = (float)graphicPath.Points [pointIndex++];
					x3 = (float)graphicPath.Points [pointIndex++];
					y3 = (float)graphicPath.Points [pointIndex++];
					path.CubicTo (x1, y1, x2, y2, x3, y3);
					x = x3;
					y = y3;
					break;
				// The second control point is set equal to the end point, so only four values are
				// read.
				case 4:
					x1 = (float)graphicPath.Points [pointIndex++];
					y1 = (float)graphicPath.Points [pointIndex++];
					x3 = (float)graphicPath.Points [pointIndex++];
					y3 = (float)graphicPath.Points [pointIndex++];
					path.CubicTo (x1, y1, x3, y3, x3, y3);
					x = x3;
					y = y3;
					break;
				case 5:
					path.Close ();
					break;
				}
			}
			return path;
		}

		/// <summary>
		/// Copies the affine terms. Persp0 and Persp1 stay 0 and Persp2 is 1, so the matrix has no
		/// perspective.
		/// </summary>
		internal static SkiaSharp.SKMatrix UnregisterIcon (MivaFen.Graphics.PdfMatrix matrix)
		{
			return new SkiaSharp.SKMatrix { Persp2 = 1, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
		}

		/// <summary>
		/// Narrows each element to float, one for one; an empty array gives an empty result.
		/// </summary>
		internal static float[] ReduceTeltanex (double[] values)
		{
			float[] result = new float [values.Length];
			for (int i = 0; i < values.Length; i++) {
				result [i] = (float)values [i];
			}
			return result;
		}

		/// <summary>
		/// Expands a 1-bit mask into ARGB pixels that all share the RGB in color[0..2]. Set bits
		/// get alpha color[3] and clear bits get alpha 0.
		/// </summary>
		internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> ProcessToolbar (MivaFen.Rendering.Core.GraphicImage graphicImage, byte[] color)
		{
			PdfImageStream stream;
			int width;
			int height;
			ImageRenderingSurface surface = graphicImage.Image as ImageRenderingSurface;
			stream = surface.VisualImage.ImageStream as PdfImageStream;
			width = surface.Width;
			height = surface.Height;
			int i;
			int j;
			int col;
			int stripWidth;
			int bitPos;
			int imageBit;
			byte[] strip = stream.Strips [0];
			// Each row is padded to whole bytes; for example, width 10 gives 2 bytes per row.
			int stripInc = (width + 7) / 8;
			PdfArgbRenderingSurface<int> image = new PdfArgbRenderingSurface<int> (width, height);
			int[] bitmap = image.Bitmap;
			for (i = 0; i < height; i++) {
				for (j = 0; j < width; j += 8) {
					bitPos = (i * stripInc) + j / 8;
					for (stripWidth = System.Math.Min (width - j, 8), col = 0; col < stripWidth; col++) {
						// Bit 7 of each byte is the leftmost of its eight pixels.
						imageBit = (strip [bitPos] >> (7 - col)) & 1;
						bitmap [i * width + j + col] = ((color [3] * imageBit) << 24) + (color [0] << 16) + (color [1] << 8) + color [2];
					}
				}
			}
			return image;
		}

		/// <summary>
		/// Expands indexed pixels at 8, 4, 2 or 1 bits per component through a palette of 4 bytes
		/// per entry, in R, G, B, A order.
		/// </summary>
		internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface FreeToolbar (MivaFen.Rendering.Core.GraphicImage graphicImage)
		{
			PdfImageStream stream;
			int width;
			int height;
			int bpc;
			int strip;
			int pos;
			int rowStride;
			int stripWidth = 0;
			int i;
			int j;
			int col;
			int index;
			int pos2;
			ImageRenderingSurface surface = graphicImage.Image as ImageRenderingSurface;
			stream = surface.VisualImage.ImageStream as PdfImageStream;
			width = surface.Width;
			height = surface.Height;
			int colspace = width;
			byte[] palette = surface.VisualImage.Palette;
			strip = 0;
			PdfArgbIntRenderingSurface image = new PdfArgbIntRenderingSurface (width, height);
			int[] bitmap = image.Bitmap;
			pos = 0;
			byte[] strips = stream.Strips [0];
			pos2 = 0;
			bpc = surface.VisualImage.BitsPerComponent;
			switch (bpc) {
			case 8:
				for (j = 0; j < height; j++) {
					for (i = 0; i < width; i++) {
						strip = strips [(j * width) + i];
						// At 8 bits there is one byte per pixel and no row padding, so the index
						// is j*width+i.
						bitmap [j * width + i] = (palette [4 * strip + 3] << 24) + ((palette [4 * strip] << 16) + (palette [4 * strip + 1] << 8) + palette [4 * strip + 2]);
					}
				}
				break;
			case 4:
				// Two pixels per byte with the high nibble first; for example, width 5 gives 3
				// bytes per row.
				rowStride = (colspace + 1) / 2;
				pos = 0;
				for (j = 0; j < height; j++) {
					for (i = 0; i < width; i += 2) {
						strip = (j * rowStride) + i / 2;
						stripWidth = System.Math.Min (colspace - i, 2);
						for (col = 0; col < stripWidth; col++) {
							pos = (strips [strip] >> (4 * (1 - col))) & 0x0F;
							bitmap [j * width + i + col] = (palette [4 * pos + 3] << 24) + ((palette [4 * pos] << 16) + (palette [4 * pos + 1] << 8) + palette [4 * pos + 2]);
						}
					}
				}
				break;
			case 2:
				rowStride = (colspace + 3) / 4;
				pos2 = 0;
				for (j = 0; j < height; j++) {
					for (i = 0; i < width; i += 4) {
						strip = (j * rowStride) + i / 4;
						stripWidth = System.Math.Min (colspace - i, 4);
						for (col = 0; col < stripWidth; col++) {
							// Four pixels per byte, starting from the top two bits.
							pos2 = (strips [strip] >> (2 * (3 - col))) & 3;
							bitmap [j * width + i + col] = (palette [4 * pos2 + 3] << 24) + ((palette [4 * pos2] << 16) + (palette [4 * pos2 + 1] << 8) + palette [4 * pos2 + 2]);
						}
					}
				}
				break;
			case 1:
				rowStride = (colspace + 7) / 8;
				index = 0;
				for (j = 0; j < height; j++) {
					for (i = 0; i < width; i += 8) {
						strip = (j * rowStride) + i / 8;
						stripWidth = System.Math.Min (colspace - i, 8);
						for (col = 0; col < stripWidth; col++) {
							index = (strips [strip] >> (7 - col)) & 1;
							bitmap [j * width + i + col] = (palette [4 * index + 3] << 24) + ((palette [4 * index] << 16) + (palette [4 * index + 1] << 8) + palette [4 * index + 2]);
						}
					}
				}
				break;
			// For 3 bits, and for any value not listed, the surface is returned without any pixels
			// written.
			case 3:
				break;
			}
			return image;
		}
	}
}
