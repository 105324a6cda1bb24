/*
 * Converts renderer objects into SkiaSharp forms: PDF matrices into SKMatrix, double arrays into
 * floats, and path operator lists into SKPath. Two methods unpack the first strip of a 1-bit mask
 * image or an indexed image into a new ARGB integer surface. They work row by row, with rows
 * padded to whole bytes, and stop early if the data runs short.
 */
using System;
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class SkiaConverter
	{
		internal static SKMatrix ToSkMatrix(PdfMatrix matrix)
		{
			// A new SKMatrix is all zeros, so Persp2 must be 1 for an affine transform. M21 is the
			// x contribution of y, hence SkewX; M12 likewise maps to SkewY.
			SKMatrix skMatrix = new SKMatrix()
			{
				Persp2 = 1f,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,
				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY
			};

			return skMatrix;
		}

		internal static float[] ToFloatArray(double[] values)
		{
			float[] result = new float[values.Length];

			for (int i = 0; i < values.Length; ++i)
			{
				result[i] = (float)values[i];
			}

			return result;
		}

		internal static PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage image, byte[] color)
		{
			ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageSurface.Width;
			int height = imageSurface.Height;
			byte[] maskData = (byte[])imageStream.Strips[0];
			// Rows are padded to whole bytes, e.g. width 10 gives 2 bytes per row.
			int stride = (width + 7) / 8;
			int x;
			int byteIndex;
			int y;
			int bit;

			PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(width, height);

			int[] pixels = surface.Bitmap;

			for (y = 0; y < height; ++y)
			{
				for (x = 0; x < width; x += 8)
				{
					byteIndex = y * stride + x / 8;

					// Short data ends the fill early, leaving later pixels as the new surface
					// holds them.
					if (byteIndex >= maskData.Length)
						return surface;

					for (bit = 0; bit < Math.Min(width - x, 8); ++bit)
					{
						// Bits are read most significant first, so bit 0 of the loop is the
						// leftmost pixel of the byte.
						int maskValue = ((maskData[byteIndex] >> (7 - bit)) & 1);

						// color holds R, G, B and alpha. A set bit takes its alpha from color[3],
						// while a clear bit gets alpha 0 with the same RGB.
						pixels[y * width + x + bit] = ((int)color[3] * maskValue << 24) + ((int)color[0] << 16) + ((int)color[1] << 8) + color[2];
					}
				}
			}

			return surface;
		}

		internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage image)
		{
			ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageSurface.Width;
			int height = imageSurface.Height;
			byte[] palette = imageSurface.VisualImage.Palette;

			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(width, height);

			int[] pixels = surface.Bitmap;
			byte[] imageData = (byte[])imageStream.Strips[0];
			int x, y, byteIndex, pixelCount;
			int stride;
			int paletteIndex;

			// Only depths 1, 2, 4 and 8 are unpacked; any other depth returns the surface
			// unfilled.
			switch (imageSurface.VisualImage.BitsPerComponent)
			{
				case 1:
					{
						stride = (width + 7) / 8;
						pixelCount = 8;

						for (y = 0; y < height; ++y)
						{
							for (x = 0; x < width; x += 8)
							{
								byteIndex = (y * stride + x / 8);
								pixelCount = Math.Min(width - x, 8);

								if (byteIndex >= imageData.Length)
									return surface;

								for (int i = 0; i < pixelCount; ++i)
								{
									int bitIndex = ((imageData[byteIndex] >> (7 - i)) & 1);
									pixels[y * width + x + i] = GetPaletteColor(palette, bitIndex);
								}
							}
						}
					}

					break;

				case 2:
					{
						stride = (width + 3) / 4;
						paletteIndex = 0;

						for (y = 0; y < height; ++y)
						{
							for (x = 0; x < width; x += 4)
							{
								byteIndex = (y * stride + x / 4);
								pixelCount = Math.Min(width - x, 4);

								if (byteIndex >= imageData.Length)
									return surface;

								for (int i = 0; i < pixelCount; ++i)
								{
									// The leftmost pixel sits in the top two bits, e.g. byte 0xE4
									// (11 10 01 00) gives indices 3, 2, 1, 0.
									paletteIndex = ((imageData[byteIndex] >> (2 * (3 - i))) & 3);
									pixels[y * width + x + i] = GetPaletteColor(palette, paletteIndex);
								}
							}
						}
					}

					break;

				case 4:
					{
						stride = (width + 1) / 2;
						paletteIndex = 0;

						for (y = 0; y < height; ++y)
						{
							for (x = 0; x < width; x += 2)
							{
								byteIndex = (y * stride + x / 2);
								pixelCount = Math.Min(width - x, 2);

								if (byteIndex >= imageData.Length)
									return surface;

								for (int i = 0; i < pixelCount; ++i)
								{
									// High nibble first: byte 0x5A gives indices 5 then 10.
									paletteIndex = ((imageData[byteIndex] >> (4 * (1 - i))) & 15);
									pixels[y * width + x + i] = GetPaletteColor(palette, paletteIndex);
								}
							}
						}
					}

					break;

				case 8:
					{
						// At 8 bits a row is exactly width bytes, so no padded stride is needed.
						for (y = 0; y < height; ++y)
						{
							for (x = 0; x < width; ++x)
							{
								if (y * width + x >= imageData.Length)
									return surface;

								paletteIndex = imageData[y * width + x];
								pixels[y * width + x] = GetPaletteColor(palette, paletteIndex);
							}
						}
					}

					break;
			}

			return surface;
		}

		private static int GetPaletteColor(byte[] palette, int index)
		{
			// Entries are four bytes in R, G, B, alpha order, repacked as ARGB. Index 2 reads
			// bytes 8 to 11.
			int offset = 4 * index;

			// A null palette or an index past its end yields 0.
			if (palette == null || offset + 3 >= palette.Length)
				return 0;

			return (palette[offset + 3] << 24) + (palette[offset + 0] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
		}

		internal static SKPath ToSkPath(GraphicPath path)
		{
			SKPath skPath = new SKPath();
			float currentX = 0;
			float currentY = 0;
			// Operators and points are walked in step: each operator consumes its coordinate pairs
			// from this one shared index, so a wrong count shifts every later point.
			int pointIndex = path.PointsStart;
			int operatorIndex;
			float x1, y1, x2, y2;

			for (operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; ++operatorIndex)
			{
				// Codes other than 0 to 5 are ignored and consume no points.
				switch (path.Operators[operatorIndex])
				{
					case 0:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						skPath.MoveTo(currentX, currentY);
						break;

					case 1:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						skPath.LineTo(currentX, currentY);
						break;

					case 2:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						float x3 = (float)path.Points[pointIndex++];
						float y3 = (float)path.Points[pointIndex++];
						skPath.CubicTo(x1, y1, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;

					// Code 3 uses the current point as the first control point, so every drawing
					// case must update currentX and currentY.
					case 3:
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						skPath.CubicTo(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;

					// Code 4 repeats the end point as the second control point.
					case 4:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						skPath.CubicTo(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;

					// Close consumes no points.
					case 5:
						skPath.Close();
						break;
				}
			}

			return skPath;
		}
	}
}
