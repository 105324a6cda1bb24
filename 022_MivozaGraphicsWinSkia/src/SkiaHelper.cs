/*
 * Converts rendering-core data into SkiaSharp objects and ARGB bitmaps: path operators into an
 * SKPath, a PDF matrix into an SKMatrix, double arrays into float arrays, and 1-bit masks or
 * palette-indexed images into int-per-pixel surfaces. The image methods unpack rows from the first
 * strip of the image stream, where each row fills whole bytes. They write one int per pixel
 * holding alpha, red, green and blue from the high byte to the low one. All members are static and
 * keep no state between calls.
 */
using System;

namespace Mivoza.Graphics.Win.Skia
{
	/// <summary>
	/// Global class for handling Skia graphics conversions.
	/// </summary>
	internal class SkiaHelper
	{
		/// <summary>
		/// Converts PDF GraphicPath to Skia SKPath.
		/// </summary>
		/// <param name="path">The graphic path to convert.</param>
		/// <returns>Converted SKPath.</returns>
		internal static SkiaSharp.SKPath ToSKPath(MivaFen.Rendering.Core.GraphicPath path)
		{
			SkiaSharp.SKPath resultPath = new SkiaSharp.SKPath();

			// x and y hold the current point, which BezierToCurrentOperator uses as its first
			// control point.
			double x = 0;
			double y = 0;

			// pointIndex walks Points from PointsStart, two values per point: move and line take
			// 2, a full Bezier 6, the two short Bezier forms 4, close and unlisted operators none.
			int pointIndex = path.PointsStart;

			for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
			{
				switch(path.Operators[i])
				{
					case (int)MivaFen.Graphics.GraphicPathOperators.MoveToOperator:
					{
						x = path.Points[pointIndex++];
						y = path.Points[pointIndex++];
						resultPath.MoveTo((float)x, (float)y);
					}

					break;
					case (int)MivaFen.Graphics.GraphicPathOperators.LineToOperator:
					{
						x = path.Points[pointIndex++];
						y = path.Points[pointIndex++];

						resultPath.LineTo((float)x, (float)y);
					}

					break;
					case (int)MivaFen.Graphics.GraphicPathOperators.BezierToOperator:
					{
						double x1 = path.Points[pointIndex++];
						double y1 = path.Points[pointIndex++];
						double x2 = path.Points[pointIndex++];
						double y2 = path.Points[pointIndex++];
						double x3 = path.Points[pointIndex++];
						double y3 = path.Points[pointIndex++];

						resultPath.CubicTo((float)x1, (float)y1, (float)x2, (float)y2, (float)x3, (float)y3);

						x = x3;
						y = y3;
					}

					break;
					case (int)MivaFen.Graphics.GraphicPathOperators.BezierToCurrentOperator:
					{
						double x2 = path.Points[pointIndex++];
						double y2 = path.Points[pointIndex++];
						double x3 = path.Points[pointIndex++];
						double y3 = path.Points[pointIndex++];

						resultPath.CubicTo((float)x, (float)y, (float)x2, (float)y2, (float)x3, (float)y3);

						x = x3;
						y = y3;
					}

					break;
					case (int)MivaFen.Graphics.GraphicPathOperators.BezierToMixOperator:
					{
						double x1 = path.Points[pointIndex++];
						double y1 = path.Points[pointIndex++];
						double x3 = path.Points[pointIndex++];
						double y3 = path.Points[pointIndex++];

						// The end point doubles as the second control point.
						resultPath.CubicTo((float)x1, (float)y1, (float)x3, (float)y3, (float)x3, (float)y3);

						x = x3;
						y = y3;
					}

					break;
					case (int)MivaFen.Graphics.GraphicPathOperators.CloseOperator:
					resultPath.Close();
					break;
				}
			}

			return resultPath;
		}

		/// <summary>
		/// Converts PDF matrix to Skia SKMatrix.
		/// </summary>
		/// <param name="matrix">PDF matrix to convert.</param>
		/// <returns>SKMatrix.</returns>
		internal static SkiaSharp.SKMatrix ToSKMatrix(MivaFen.Graphics.PdfMatrix matrix)
		{
			// PDF maps x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY, which Skia stores row
			// by row, so M21 goes to SkewX and M12 to SkewY. Persp2 must be 1 because the other
			// perspective entries stay 0, and a 0 there would make the matrix degenerate.
			return new SkiaSharp.SKMatrix()
			{
				Persp2 = 1,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,
				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY
			};
		}

		/// <summary>
		/// Creates float array from the double array.
		/// </summary>
		/// <param name="values">Double array</param>
		/// <returns>Float array</returns>
		internal static float[] ToFloatArray(double[] values)
		{
			float[] resultArray = new float[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				resultArray[i] = (float)values[i];
			}

			return resultArray;
		}

		/// <summary>
		/// Creates an ARGB surface from a 1-bit mask image painted with the given color.
		/// </summary>
		/// <param name="graphicImage">The mask image.</param>
		/// <param name="color">Color components: red, green, blue and alpha.</param>
		/// <returns>The ARGB surface.</returns>
		internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> CreateMaskSurface(MivaFen.Rendering.Core.GraphicImage graphicImage, byte[] color)
		{
			MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface image = graphicImage.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
			MivaFen.Core.PdfImageStream imageStream = image.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
			int width = image.Width;
			int height = image.Height;
			int j, i, y, x, z;
			byte[] data = imageStream.Strips[0];
			// Bytes per row: width 10 needs 2 bytes, the last 6 bits being padding.
			int scanLines = ((width + 7) / 8);
			var result = new MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);
			int[] bmp = result.Bitmap;
			for (y = 0; y < height; ++y)
			{
				for (x = 0; x < width; x += 8)
				{
					int index = y * scanLines + x / 8;
					// Once the index passes the end of data, the rest of that row is not written,
					// and later rows hit the same check.
					if (index >= data.Length)
					{
						break;
					}

					for (z = Math.Min(width - x, 8), j = 0; j < z; j++)
					{
						// Bits are taken most significant first, so pixel j of a byte is bit 7 -
						// j.
						i = (data[index] >> (7 - j)) & 0x01;
						// A set bit gives alpha color[3], a clear bit alpha 0 with the same RGB:
						// color {255, 0, 0, 128} and bit 1 give 0x80FF0000.
						bmp[y * width + x + j] = ((color[3] * i) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Creates an ARGB surface from an indexed image using its palette.
		/// </summary>
		/// <param name="graphicImage">The indexed image.</param>
		/// <returns>The ARGB surface.</returns>
		internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface CreateIndexedSurface(MivaFen.Rendering.Core.GraphicImage graphicImage)
		{
			var image = graphicImage.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
			var imageStream = image.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
			int width = image.Width;
			int height = image.Height;
			int index, j, y, x, scanLines, z;
			byte[] palette = image.VisualImage.Palette;
			var result = new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);
			int[] bmp = result.Bitmap;
			byte[] data = imageStream.Strips[0];
			int i = 0;
			int k = 0;

			// Bit depths other than 8, 4, 2 and 1 match no case and leave the bitmap as created.
			switch (image.VisualImage.BitsPerComponent)
			{
				case 8:
					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x++)
						{
							// 8-bit rows have one byte per pixel and no padding.
							if (y * width + x >= data.Length)
							{
								break;
							}

							index = data[y * width + x];
							bmp[y * width + x] = PaletteColor(palette, index);
						}
					}
				break;
				case 4:
					// Two pixels per byte, high nibble first; width 5 gives 3 bytes per row.
					scanLines = ((width + 1) / 2);
					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x += 2)
						{
							int deviceIndex = y * scanLines + x / 2;
							if (deviceIndex >= data.Length)
							{
								break;
							}

							for (z = Math.Min(width - x, 2), j = 0; j < z; j++)
							{
								i = (data[deviceIndex] >> (4 * (1 - j))) & 0x0f;
								bmp[y * width + x + j] = PaletteColor(palette, i);
							}
						}
					}

				break;
				case 2:
					// Four pixels per byte, pixel 0 in the top two bits.
					scanLines = ((width + 3) / 4);
					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x += 4)
						{
							int deviceIndex = y * scanLines + x / 4;
							if (deviceIndex >= data.Length)
							{
								break;
							}

							for (z = Math.Min(width - x, 4), j = 0; j < z; j++)
							{
								i = (data[deviceIndex] >> (2 * (3 - j))) & 0x03;
								bmp[y * width + x + j] = PaletteColor(palette, i);
							}
						}
					}

				break;
				case 1:
					// Eight pixels per byte, most significant bit first, as in CreateMaskSurface.
					scanLines = ((width + 7) / 8);
					for (y = 0; y < height; ++y)
					{
						for (x = 0; x < width; x += 8)
						{
							int deviceIndex = y * scanLines + x / 8;
							if (deviceIndex >= data.Length)
							{
								break;
							}

							for (z = Math.Min(width - x, 8), j = 0; j < z; j++)
							{
								k = (data[deviceIndex] >> (7 - j)) & 0x01;
								bmp[y * width + x + j] = PaletteColor(palette, k);
							}
						}
					}

				break;
			}

			return result;
		}

		/// <summary>
		/// Gets the ARGB value of a palette entry, or 0 when the entry is not in the palette.
		/// </summary>
		private static int PaletteColor(byte[] palette, int index)
		{
			// Entries are 4 bytes in red, green, blue, alpha order, so index 2 reads bytes 8 to 11
			// and packs them as alpha, red, green, blue.
			int offset = index * 4;
			if (palette == null || offset < 0 || offset + 3 >= palette.Length)
			{
				return 0;
			}

			return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
		}
	}
}
