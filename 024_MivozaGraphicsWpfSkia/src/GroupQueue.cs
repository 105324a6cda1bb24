/*
 * Converts drawing data into SkiaSharp objects and 32-bit ARGB pixel buffers. It turns a path's
 * operator and point arrays into an SKPath, a PdfMatrix into an SKMatrix and doubles into floats,
 * and expands packed 1-, 2-, 4- or 8-bit samples from an image stream's first strip into pixels.
 * The methods are static and share no state. The image decoders skip any pixel whose byte lies
 * past the end of the data rather than throwing.
 */
using System;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class GroupQueue
	{
		/// <summary>
		/// Walks the operators in order and takes points from PointsStart as each one needs them.
		/// Operator 0 (move) and 1 (line) take one point, 2 takes a full cubic of three points, 3
		/// takes two points and uses the current point as the first control point, 4 takes two
		/// points and repeats its end point as the second control point, and 5 closes the path
		/// without using any points. Any other operator is skipped and uses no points.
		/// </summary>
		internal static SKPath QuoteSymbol(GraphicPath graphicPath)
		{
			SKPath path = new SKPath();

			// Only operator 3 reads the current point; Close does not change it.
			float currentX = 0;
			float currentY = 0;

			int pointIndex = graphicPath.PointsStart;
			int operatorIndex = graphicPath.OperatorsStart;
			while (operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
			{
				switch (graphicPath.Operators[operatorIndex])
				{
					case 0:
					{
						currentX = (float) graphicPath.Points[pointIndex++];
						currentY = (float) graphicPath.Points[pointIndex++];
						path.MoveTo(currentX, currentY);
					}
						break;
					case 1:
					{
						currentX = (float) graphicPath.Points[pointIndex++];
						currentY = (float) graphicPath.Points[pointIndex++];
						path.LineTo(currentX, currentY);
					}
						break;
					case 2:
					{
						float x1 = (float) graphicPath.Points[pointIndex++];
						float y1 = (float) graphicPath.Points[pointIndex++];
						float x2 = (float) graphicPath.Points[pointIndex++];
						float y2 = (float) graphicPath.Points[pointIndex++];
						float x3 = (float) graphicPath.Points[pointIndex++];
						float y3 = (float) graphicPath.Points[pointIndex++];
						path.CubicTo(x1, y1, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
					}
						break;
					case 3:
					{
						float x2 = (float) graphicPath.Points[pointIndex++];
						float y2 = (float) graphicPath.Points[pointIndex++];
						float x3 = (float) graphicPath.Points[pointIndex++];
						float y3 = (float) graphicPath.Points[pointIndex++];
						path.CubicTo(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
					}
						break;
					case 4:
					{
						float x1 = (float) graphicPath.Points[pointIndex++];
						float y1 = (float) graphicPath.Points[pointIndex++];
						float x3 = (float) graphicPath.Points[pointIndex++];
						float y3 = (float) graphicPath.Points[pointIndex++];
						path.CubicTo(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
					}
						break;
					case 5:
						path.Close();
						break;
				}

				operatorIndex++;
			}

			return path;
		}

		/// <summary>
		/// In Skia's layout this gives x' = M11·x + M21·y + TX and y' = M12·x + M22·y + TY. Persp2
		/// is set to 1 and the other perspective terms are left at zero so the matrix stays affine.
		/// </summary>
		internal static SKMatrix CloneMenu(PdfMatrix matrix)
		{
			return new SKMatrix {Persp2 = 1, ScaleX = (float) matrix.M11, SkewX = (float) matrix.M21, SkewY = (float) matrix.M12, ScaleY = (float) matrix.M22, TransX = (float) matrix.TX, TransY = (float) matrix.TY};
		}

		/// <summary>
		/// Each value is narrowed to single precision; an empty input gives an empty array.
		/// </summary>
		internal static float[] BatchBuild(double[] values)
		{
			float[] result = new float[values.Length];
			for (int index = 0; index < values.Length; index++)
				result[index] = (float) values[index];

			return result;
		}

		/// <summary>
		/// Expands a 1-bit mask in a single color: color holds red, green and blue at indexes 0 to
		/// 2 and alpha at 3. A set bit gets alpha color[3] and a clear bit gets alpha 0 with the
		/// same RGB, with bits read most significant first.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> SortOutline(GraphicImage graphicImage, byte[] color)
		{
			ImageRenderingSurface imageRenderingSurface = graphicImage.Image as ImageRenderingSurface;
			var imageStream = imageRenderingSurface.VisualImage.ImageStream as Pdf.Core.PdfImageStream;

			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;

			byte[] indexes = imageStream.Strips[0];
			// Each row starts on a fresh byte, so with width 10 there are 2 bytes per row and
			// pixel x = 9 of row 1 is bit 1 of byte 3.
			int bytesPerRow = (width + 7) / 8;
			PdfArgbRenderingSurface<int> pdfArgbRenderingSurface = new PdfArgbRenderingSurface<int>(width, height);

			int[] pixels = pdfArgbRenderingSurface.Bitmap;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x += 8)
				{
					int byteIndex = y * bytesPerRow + x / 8;
					if (byteIndex >= indexes.Length)
						continue;

					// The last byte of a row may hold padding bits; with width 10 only 2 bits of
					// the second byte are used.
					int count = Math.Min(width - x, 8);
					for (int bit = 0; bit < count; bit++)
					{
						int bitValue = indexes[byteIndex] >> 7 - bit & 1;
						// An alpha of 128 or more makes the int negative while keeping the
						// intended ARGB bit pattern.
						pixels[y * width + x + bit] = (color[3] * bitValue << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}

			return pdfArgbRenderingSurface;
		}

		/// <summary>
		/// Looks each sample up in the palette. Only depths of 8, 4, 2 and 1 bits are decoded; any
		/// other depth returns the surface without writing any pixels.
		/// </summary>
		internal static PdfArgbIntRenderingSurface FindView(GraphicImage graphicImage)
		{
			ImageRenderingSurface imageRenderingSurface = graphicImage.Image as ImageRenderingSurface;
			var imageStream = imageRenderingSurface.VisualImage.ImageStream as Pdf.Core.PdfImageStream;

			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;
			byte[] palette = imageRenderingSurface.VisualImage.Palette;
			PdfArgbIntRenderingSurface pdfArgbIntRenderingSurface = new PdfArgbIntRenderingSurface(width, height);

			int[] pixels = pdfArgbIntRenderingSurface.Bitmap;
			byte[] indexes = imageStream.Strips[0];
			switch (imageRenderingSurface.VisualImage.BitsPerComponent)
			{
				case 8:
				{
					for (int y = 0; y < height; y++)
						for (int x = 0; x < width; x++)
						{
							// At 8 bits each sample is one whole byte, so the pixel position is
							// also the byte position.
							int position = y * width + x;
							if (position >= indexes.Length)
								continue;

							int index = indexes[position];
							pixels[position] = PaletteColor(palette, index);
						}
				}

					break;

				case 4:
				{
					int bytesPerRow = (width + 1) / 2;
					int index = 0;
					for (int y = 0; y < height; y++)
						for (int x = 0; x < width; x += 2)
						{
							int byteIndex = y * bytesPerRow + x / 2;
							if (byteIndex >= indexes.Length)
								continue;

							int count = Math.Min(width - x, 2);
							for (int nibble = 0; nibble < count; nibble++)
							{
								// The high nibble is the left pixel: byte 0xAB gives index 10 at x
								// and 11 at x + 1.
								index = indexes[byteIndex] >> 4 * (1 - nibble) & 15;
								pixels[y * width + x + nibble] = PaletteColor(palette, index);
							}
						}
				}

					break;

				case 2:
				{
					int bytesPerRow = (width + 3) / 4;
					int index = 0;
					for (int y = 0; y < height; y++)
						for (int x = 0; x < width; x += 4)
						{
							int byteIndex = y * bytesPerRow + x / 4;
							if (byteIndex >= indexes.Length)
								continue;

							int count = Math.Min(width - x, 4);
							for (int pair = 0; pair < count; pair++)
							{
								// Pair 0 comes from bits 7-6 (shift 6) and pair 3 from bits 1-0
								// (shift 0).
								index = indexes[byteIndex] >> 2 * (3 - pair) & 3;
								pixels[y * width + x + pair] = PaletteColor(palette, index);
							}
						}
				}

					break;

				case 1:
				{
					int bytesPerRow = (width + 7) / 8;
					int count = 8;
					int index = 0;
					for (int y = 0; y < height; y++)
						for (int x = 0; x < width; x += 8)
						{
							int byteIndex = y * bytesPerRow + x / 8;
							if (byteIndex >= indexes.Length)
								continue;

							count = Math.Min(width - x, 8);
							for (int bit = 0; bit < count; bit++)
							{
								index = indexes[byteIndex] >> 7 - bit & 1;
								pixels[y * width + x + bit] = PaletteColor(palette, index);
							}
						}
				}

					break;
			}

			return pdfArgbIntRenderingSurface;
		}

		/// <summary>
		/// Palette entries are four bytes in the order red, green, blue, alpha and are repacked as
		/// ARGB. An index whose entry runs past the palette gives 0.
		/// </summary>
		private static int PaletteColor(byte[] palette, int index)
		{
			int offset = 4 * index;
			if (offset + 3 >= palette.Length)
				return 0;

			return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
		}
	}
}
