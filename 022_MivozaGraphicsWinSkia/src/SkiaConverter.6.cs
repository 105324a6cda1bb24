/*
 * Converts the PDF renderer's path, matrix, number array and image data into SkiaSharp types and
 * packed ARGB pixel buffers. ToSKPath walks an operator array and a flat coordinate array side by
 * side, taking a fixed count of numbers for each operator. The two image converters read the first
 * strip of an image stream and unpack rows of packed samples into one int per pixel. Each pixel
 * holds alpha in the top byte, then red, green and blue.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Skia
{
	/// <summary>
	/// Provides methods in rendering.
	/// </summary>
	internal class SkiaConverter
    {
		#region Methods

		/// <summary>
		/// Converts PDF graphics path to SKPath.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns>
		/// SKPath.
		/// </returns>
		internal static SkiaSharp.SKPath ToSKPath(Pdf.Rendering.Core.GraphicPath path)
		{
			SkiaSharp.SKPath p = new SkiaSharp.SKPath();

			// sx and sy hold the current point, which CurveToV reuses as its first control point,
			// so every drawing case must update them.
			float sx = 0, sy = 0;
			float x, y, x1, y1, x2, y2;
			var points = path.Points;
			int pointsIndex = path.PointsStart;
			Pdf.Rendering.drawings.PdfDrawingOperator[] operators = path.Operators;
			// pointsIndex advances on its own; MoveTo and LineTo take 2 numbers, CurveTo 6,
			// CurveToV and CurveToY 4, and Fill none. Operators without a case consume no points.
			for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
			{
				switch (operators[operatorIndex])
				{
					case Pdf.Rendering.drawings.PdfDrawingOperator.MoveTo:
						sx = (float)(points[pointsIndex++]); sy = (float)(points[pointsIndex++]);
						p.MoveTo(sx, sy);
						break;
					case Pdf.Rendering.drawings.PdfDrawingOperator.LineTo:
						sx = (float)(points[pointsIndex++]); sy = (float)(points[pointsIndex++]);
						p.LineTo(sx, sy);
						break;
					case Pdf.Rendering.drawings.PdfDrawingOperator.CurveTo:
						x = (float)(points[pointsIndex++]); y = (float)(points[pointsIndex++]);
						x1 = (float)(points[pointsIndex++]); y1 = (float)(points[pointsIndex++]);
						x2 = (float)(points[pointsIndex++]); y2 = (float)(points[pointsIndex++]);
						p.CubicTo(x, y, x1, y1, x2, y2);
						sx = x2; sy = y2;
						break;
					case Pdf.Rendering.drawings.PdfDrawingOperator.CurveToV:
						x1 = (float)(points[pointsIndex++]); y1 = (float)(points[pointsIndex++]);
						x2 = (float)(points[pointsIndex++]); y2 = (float)(points[pointsIndex++]);
						// The first control point is the current point, as in the PDF v operator.
						p.CubicTo(sx, sy, x1, y1, x2, y2);
						sx = x2; sy = y2;
						break;
					case Pdf.Rendering.drawings.PdfDrawingOperator.CurveToY:
						x = (float)(points[pointsIndex++]); y = (float)(points[pointsIndex++]);
						x2 = (float)(points[pointsIndex++]); y2 = (float)(points[pointsIndex++]);
						// The second control point repeats the end point, as in the PDF y
						// operator.
						p.CubicTo(x, y, x2, y2, x2, y2);
						sx = x2; sy = y2;
						break;
					case Pdf.Rendering.drawings.PdfDrawingOperator.Fill:
						// Fill only closes the current contour here; the path itself is not
						// filled.
						p.Close();
						break;
				}
			}

			return p;
		}

		///<summary>
		/// Converts PDF matrix to SKMatrix.
		///</summary>
		///<param name="pdfMatrix">The PDF matrix.</param>
		internal static SkiaSharp.SKMatrix ToSKMatrix(Pdf.Graphics.PdfMatrix pdfMatrix)
		{
			// Persp0 and Persp1 stay 0 and Persp2 is 1, so the matrix is affine. M21 goes to SkewX
			// and M12 to SkewY because PDF computes x' = M11·x + M21·y + TX, which is Skia's
			// ScaleX·x + SkewX·y + TransX.
			return new SkiaSharp.SKMatrix()
			{
				Persp2 = 1, ScaleX = (float)pdfMatrix.M11, SkewX = (float)pdfMatrix.M21, SkewY = (float)pdfMatrix.M12,
				ScaleY = (float)pdfMatrix.M22, TransX = (float)pdfMatrix.TX, TransY = (float)pdfMatrix.TY
			};
		}


		/// <summary>
		/// Converts array of double.
		/// </summary>
		/// <param name="doubles">The doubles.</param>
		internal static float[] ToFloatArray(double[] doubles)
		{
			// Each element is narrowed one by one, so precision beyond float is lost; an empty
			// input gives an empty array.
			float[] f = new float[doubles.Length];
			for (int i = 0; i < doubles.Length; i++)
			{
				f[i] = (float)doubles[i];
			}
			return f;
		}

		/// <summary>
		/// Converts bitmask to bitmap.
		/// </summary>
		/// <param name="previousMaskImage">The previous mask image.</param>
		/// <param name="byteArray">The byte array.</param>
		internal static Pdf.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> ConvertMaskToBitmap(Pdf.Rendering.Core.GraphicImage previousMaskImage, byte[] byteArray)
		{
			Pdf.Rendering.RenderingSurfaces.ImageRenderingSurface imageRenderingSurface = previousMaskImage.Image as Pdf.Rendering.RenderingSurfaces.ImageRenderingSurface;
			Pdf.Core.PdfImageStream imageStream = imageRenderingSurface.VisualImage.ImageStream as Pdf.Core.PdfImageStream;

			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;

			// All rows are read from this one strip, so the indices below address it as a single
			// array.
			byte[] strip = imageStream.Strips[0];

			// Each 1-bit row is padded to a whole byte, e.g. width 10 gives a stride of 2 bytes.
			int byteStride = (width + 7) / 8;

			Pdf.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> imageSurface = new Pdf.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);
			int[] bitmap = imageSurface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x += 8)
				{
					int cacheIndex = (y * byteStride) + (x / 8);
					for (int k = 0, length = Math.Min((width - x), 8); k < length; k++)
					{
						// The most significant bit is the leftmost pixel: k = 0 reads bit 7.
						int pixel = (strip[cacheIndex] >> (7 - k)) & 1;
						// byteArray is read as red, green, blue, alpha at indices 0 to 3. A set
						// bit takes alpha byteArray[3]; a clear bit keeps the color with alpha 0.
						// Example: {255, 0, 0, 128} with bit 1 gives 0x80FF0000.
						bitmap[(y * width) + x + k] = ((byteArray[3] * pixel) << 24) | ((byteArray[0] << 16) | (byteArray[1] << 8) | byteArray[2]);
					}
				}
			}
			return imageSurface;
		}

		/// <summary>
		/// Converts indexed image to bitmap.
		/// </summary>
		/// <param name="previousMaskImage">The previous mask image.</param>
		internal static Pdf.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface ConvertIndexedToBitmap(Pdf.Rendering.Core.GraphicImage previousMaskImage)
		{
			Pdf.Rendering.RenderingSurfaces.ImageRenderingSurface imageRenderingSurface = previousMaskImage.Image as Pdf.Rendering.RenderingSurfaces.ImageRenderingSurface;
			Pdf.Core.PdfImageStream imageStream = imageRenderingSurface.VisualImage.ImageStream as Pdf.Core.PdfImageStream;

			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;

			// Each palette entry is 4 bytes in red, green, blue, alpha order, found at index times
			// 4.
			byte[] palette = imageRenderingSurface.VisualImage.Palette;

			Pdf.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface imageSurface = new Pdf.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);
			int[] bitmap = imageSurface.Bitmap;

			byte[] strip = imageStream.Strips[0];

			int byteStride;
			switch (imageRenderingSurface.VisualImage.BitsPerComponent)
			{
				case 1:
					{
						byteStride = (width + 7) / 8;
						int cacheIndex = 0;
						int shift = 8;
						int pixel = 0;
						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x += 8)
							{
								cacheIndex = (y * byteStride) + (x / 8);
								shift = Math.Min(width - x, 8);
								for (int k = 0; k < shift; k++)
								{
									pixel = (strip[cacheIndex] >> (7 - k)) & 1;
									bitmap[(y * width) + x + k] = (((palette[(pixel * 4) + 3] << 24) | (palette[pixel * 4] << 16) | (palette[(pixel * 4) + 1] << 8) | palette[(pixel * 4) + 2]));
								}
							}
						}
					}
					break;
				case 2:
					{
						byteStride = (width + 3) / 4;
						int pixel = 0;
						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x += 4)
							{
								int cacheIndex = (y * byteStride) + (x / 4);
								for (int k = 0, length = Math.Min((width - x), 4); k < length; k++)
								{
									// With 2 bits per pixel, k = 0 shifts by 6 to take the top
									// pair. Example: byte 0b11100100 yields indices 3, 2, 1, 0.
									pixel = (strip[cacheIndex] >> (2 * (3 - k))) & 3;
									bitmap[(y * width) + x + k] = (((palette[(pixel * 4) + 3] << 24) | (palette[pixel * 4] << 16) | (palette[(pixel * 4) + 1] << 8) | palette[(pixel * 4) + 2]));
								}
							}
						}
					}
					break;
				case 4:
					{
						// Two pixels share a byte and an odd width pads the row, e.g. width 5
						// gives a stride of 3.
						byteStride = (width + 1) / 2;
						int pixel = 0;
						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x += 2)
							{
								int cacheIndex = (y * byteStride) + (x / 2);
								for (int k = 0, length = Math.Min((width - x), 2); k < length; k++)
								{
									// k = 0 takes the high nibble, k = 1 the low nibble.
									pixel = (strip[cacheIndex] >> (4 * (1 - k))) & 15;
									bitmap[(y * width) + x + k] = (((palette[(pixel * 4) + 3] << 24) | (palette[pixel * 4] << 16) | (palette[(pixel * 4) + 1] << 8) | palette[(pixel * 4) + 2]));
								}
							}
						}
					}
					break;
				case 8:
					{
						int pixel = 0;
						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x++)
							{
								// At 8 bits there is no padding, so the row stride equals the
								// width.
								pixel = strip[(y * width) + x];
								bitmap[(y * width) + x] = (((palette[(pixel * 4) + 3] << 24) | (palette[pixel * 4] << 16) | (palette[(pixel * 4) + 1] << 8) | palette[(pixel * 4) + 2]));
							}
						}
					}
					break;
			}

			// Any other BitsPerComponent skips the switch, and the surface is returned without any
			// pixels written.
			return imageSurface;
		}

		#endregion Methods
	}
}
