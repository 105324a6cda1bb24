/*
 * Static helpers that turn the library's path, matrix and image data into SkiaSharp objects or
 * ARGB int surfaces. ToSKPath walks a range of path operators and takes coordinates from a shared
 * points array in step with them. ToSKMatrix maps the PDF affine matrix onto SKMatrix. The image
 * helpers unpack bit-packed strips into one int per pixel in AARRGGBB order. None of the helpers
 * keep state between calls.
 */
using System;
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// Converts PDF rendering objects to Skia objects.
    /// </summary>
    class SkiaConverter
    {
        #region Internal methods
		/// <summary>
		/// Each operator consumes a fixed number of coordinates from PointsStart onward: 2 for
		/// LineTo and MoveTo, 6 for CurveTo, and 4 for the short curves. The point index therefore
		/// stays aligned only if operators are read in order. x and y track the current point that
		/// CurveTo23 needs.
		/// </summary>
		internal static SKPath ToSKPath(GraphicPath path)
		{
			var skPath = new SKPath();
			double x = 0, y = 0;
			double x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;
			for (int opeartorIndex = path.OperatorsStart; opeartorIndex < (path.OperatorsStart + path.OperatorsCount); opeartorIndex++)
			{
				switch (path.Operators[opeartorIndex])
				{
					case GraphicPath.LineTo:
						x = path.Points[pointIndex++];
						y = path.Points[pointIndex++];
						skPath.LineTo((float)x, (float)y);
						break;
					case GraphicPath.MoveTo:
						x = path.Points[pointIndex++];
						y = path.Points[pointIndex++];
						skPath.MoveTo((float)x, (float)y);
						break;
					case GraphicPath.CurveTo:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						skPath.CubicTo((float)x1, (float)y1, (float)x2, (float)y2, (float)x3, (float)y3);
						x = x3;
						y = y3;
						break;
					// The first control point is the current point. With current point (0,0) and
					// stored values 1,2,3,4, the result is CubicTo(0,0,1,2,3,4).
					case GraphicPath.CurveTo23:
						x2 = path.Points[pointIndex++];
						y2 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						skPath.CubicTo((float)x, (float)y, (float)x2, (float)y2, (float)x3, (float)y3);
						x = x3;
						y = y3;
						break;
					// The second control point coincides with the end point, so x3 and y3 are
					// passed twice.
					case GraphicPath.CurveTo13:
						x1 = path.Points[pointIndex++];
						y1 = path.Points[pointIndex++];
						x3 = path.Points[pointIndex++];
						y3 = path.Points[pointIndex++];
						skPath.CubicTo((float)x1, (float)y1, (float)x3, (float)y3, (float)x3, (float)y3);
						x = x3;
						y = y3;
						break;
					case GraphicPath.Close:
						skPath.Close();
						break;
				}
			}
			return skPath;
		}
		/// <summary>
		/// PDF matrix [a b c d e f] maps x' = a·x + c·y + e and y' = b·x + d·y + f. Hence M21 goes
		/// to SkewX and M12 goes to SkewY. Persp2 = 1 with the other perspective terms at zero
		/// keeps the matrix affine.
		/// </summary>
		internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
		{
			return new SKMatrix
			{
				Persp2 = 1f,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,
				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY,
			};
		}
		/// <summary>
		/// Narrows each element to float; an empty input yields an empty array.
		/// </summary>
		internal static float[] ToFloatArray(double[] values)
		{
			var result = new float[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (float)values[i];
			}

			return result;
		}
		/// <summary>
		/// Builds a stencil from the first strip, one bit per pixel, most significant bit first,
		/// with each row padded to whole bytes. With width 10, bytesInRow is 2 and pixels 8–9 sit
		/// in the top two bits of the second byte. Set bits take alpha color[3] and clear bits take
		/// alpha 0; RGB comes from color[0..2] for every pixel.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> CreateMaskImage(GraphicImage image, byte[] color)
		{
			var surface = image.Image as ImageRenderingSurface;
			var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
			var width = surface.Width;
			var height = surface.Height;
			int colIndex, rowIndex, stripIndex, bitIndex, bitsInRow, bitValue;
			byte[] strip = imageStream.Strips[0];
			var bytesInRow = (width + 7) / 8;
			var bmp = new PdfArgbRenderingSurface<int>(width, height);
			int[] outBytes = bmp.Bitmap;
			for (rowIndex = 0; rowIndex < height; rowIndex++)
			{
				for (colIndex = 0; colIndex < width; colIndex += 8)
				{
					stripIndex = rowIndex * bytesInRow + (colIndex / 8);
					// When the strip ends early, the rest of that row is left as the surface
					// created it.
					if (stripIndex >= strip.Length)
					{
						break;
					}
					for (bitsInRow = Math.Min(width - colIndex, 8), bitIndex = 0; bitIndex < bitsInRow; bitIndex++)
					{
						bitValue = ((strip[stripIndex] >> (7 - bitIndex)) & 0x01) == 0 ? 0 : 1;
						// With color {255,0,0,128} and a set bit, the pixel becomes 0x80FF0000.
						outBytes[rowIndex * width + colIndex + bitIndex] = (int)((color[3] * bitValue) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return bmp;
		}

		/// <summary>
		/// The palette holds four bytes per entry, read as R, G, B, A, and is packed into AARRGGBB.
		/// Depths of 8, 4, 2 and 1 bits are unpacked; any other depth returns the surface unfilled.
		/// </summary>
		internal static PdfArgbIntRenderingSurface ConvertIndexedImage(GraphicImage image)
		{
			var surface = image.Image as ImageRenderingSurface;
			var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
			int width = surface.Width;
			int height = surface.Height;
			int colIndex, rowIndex, stripIndex, bitIndex, bitsInRow, index;
			var palette = surface.VisualImage.Palette;
			var result = new PdfArgbIntRenderingSurface(width, height);
			int[] argbPixels = result.Bitmap;
			byte[] pixels = imageStream.Strips[0];
			int component;
			switch (surface.VisualImage.BitsPerComponent)
			{
				// One byte per pixel with no row padding, so the strip index is simply rowIndex *
				// width + colIndex.
				case 8:
					for (rowIndex = 0; rowIndex < height; rowIndex++)
					{
						for (colIndex = 0; colIndex < width; colIndex++)
						{
							stripIndex = rowIndex * width + colIndex;
							if (stripIndex >= pixels.Length)
							{
								break;
							}
							index = pixels[stripIndex];
							// An index whose entry would run past the palette leaves that pixel
							// unwritten.
							if (4 * index + 3 >= palette.Length)
							{
								continue;
							}
							argbPixels[rowIndex * width + colIndex] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
						}
					}
					break;
				case 4:
					// Two pixels per byte, high nibble first. With width 3, bytesInRow is 2 and
					// the low nibble of each row's second byte goes unused.
					int bytesInRow = (width + 1) / 2;
					component = 0;
					for (rowIndex = 0; rowIndex < height; rowIndex++)
					{
						for (colIndex = 0; colIndex < width; colIndex += 2)
						{
							stripIndex = rowIndex * bytesInRow + (colIndex / 2);
							if (stripIndex >= pixels.Length)
							{
								break;
							}
							for (bitsInRow = Math.Min(width - colIndex, 2), bitIndex = 0; bitIndex < bitsInRow; bitIndex++)
							{
								// bitIndex 0 shifts by 4 to read the high nibble; bitIndex 1
								// shifts by 0 to read the low nibble.
								component = (pixels[stripIndex] >> (4 * (1 - bitIndex))) & 0x0F;
								if (4 * component + 3 >= palette.Length)
								{
									continue;
								}
								argbPixels[rowIndex * width + colIndex + bitIndex] = (palette[4 * component + 3] << 24) + (palette[4 * component] << 16) + (palette[4 * component + 1] << 8) + palette[4 * component + 2];
							}
						}
					}
					break;
				case 2:
					// Four pixels per byte, with shifts of 6, 4, 2 and 0 from left to right.
					bytesInRow = (width + 3) / 4;
					component = 0;
					for (rowIndex = 0; rowIndex < height; rowIndex++)
					{
						for (colIndex = 0; colIndex < width; colIndex += 4)
						{
							stripIndex = rowIndex * bytesInRow + (colIndex / 4);
							if (stripIndex >= pixels.Length)
							{
								break;
							}
							for (bitsInRow = Math.Min(width - colIndex, 4), bitIndex = 0; bitIndex < bitsInRow; bitIndex++)
							{
								component = (pixels[stripIndex] >> (2 * (3 - bitIndex))) & 0x03;
								if (4 * component + 3 >= palette.Length)
								{
									continue;
								}
								argbPixels[rowIndex * width + colIndex + bitIndex] = (palette[4 * component + 3] << 24) + (palette[4 * component] << 16) + (palette[4 * component + 1] << 8) + palette[4 * component + 2];
							}
						}
					}
					break;
				case 1:
					bytesInRow = (width + 7) / 8;
					bitsInRow = 8;
					component = 0;
					for (rowIndex = 0; rowIndex < height; rowIndex++)
					{
						for (colIndex = 0; colIndex < width; colIndex += 8)
						{
							stripIndex = rowIndex * bytesInRow + (colIndex / 8);
							if (stripIndex >= pixels.Length)
							{
								break;
							}
							for (bitsInRow = Math.Min(width - colIndex, 8), bitIndex = 0; bitIndex < bitsInRow; bitIndex++)
							{
								component = (pixels[stripIndex] >> (7 - bitIndex)) & 0x01;
								if (4 * component + 3 >= palette.Length)
								{
									continue;
								}
								argbPixels[rowIndex * width + colIndex + bitIndex] = (palette[4 * component + 3] << 24) + (palette[4 * component] << 16) + (palette[4 * component + 1] << 8) + palette[4 * component + 2];
							}
						}
					}
					break;
			}
			return result;
		}
		#endregion
	}
}
