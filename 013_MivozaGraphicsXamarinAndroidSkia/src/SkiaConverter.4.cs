/*
 * Converts the rendering library's geometry and images into SkiaSharp objects or packed ARGB pixel
 * surfaces. It turns an operator-coded path into an SKPath, a PDF matrix into an SKMatrix and a
 * double array into floats. It also expands 1-bit stencil masks and palette-indexed images into
 * 32-bit pixels, reading only the first strip of each image stream.
 */
using System;

using SkiaSharp;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class SkiaConverter
	{
		/// <summary>
		/// Walks OperatorsCount operator codes from OperatorsStart and consumes Points in order
		/// from PointsStart. Codes 0 and 1 take 2 values, code 2 takes 6, codes 3 and 4 take 4, and
		/// code 5 takes none. Any other code is skipped without consuming points, which shifts
		/// nothing.
		/// </summary>
		internal static SKPath ToSkPath(GraphicPath graphicPath)
		{
			var path = new SKPath();
			// Tracks the current end point, which code 3 needs as its first control point.
			float x = 0;
			float y = 0;
			int pointIndex = graphicPath.PointsStart;
			for (int operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++)
			{
				switch (graphicPath.Operators[operatorIndex])
				{
					case 0:
						{
							x = (float)graphicPath.Points[pointIndex++];
							y = (float)graphicPath.Points[pointIndex++];
							path.MoveTo(x, y);
							break;
						}
					case 1:
						{
							x = (float)graphicPath.Points[pointIndex++];
							y = (float)graphicPath.Points[pointIndex++];
							path.LineTo(x, y);
							break;
						}
					case 2:
						{
							var x1 = (float)graphicPath.Points[pointIndex++];
							var y1 = (float)graphicPath.Points[pointIndex++];
							var x2 = (float)graphicPath.Points[pointIndex++];
							var y2 = (float)graphicPath.Points[pointIndex++];
							var x3 = (float)graphicPath.Points[pointIndex++];
							var y3 = (float)graphicPath.Points[pointIndex++];
							path.CubicTo(x1, y1, x2, y2, x3, y3);
							x = x3;
							y = y3;
							break;
						}
					// The first control point is the current point, so only the second control
					// point and the end point are stored.
					case 3:
						{
							var x2 = (float)graphicPath.Points[pointIndex++];
							var y2 = (float)graphicPath.Points[pointIndex++];
							var x3 = (float)graphicPath.Points[pointIndex++];
							var y3 = (float)graphicPath.Points[pointIndex++];
							path.CubicTo(x, y, x2, y2, x3, y3);
							x = x3;
							y = y3;
							break;
						}
					// The second control point equals the end point, so only the first control
					// point and the end point are stored.
					case 4:
						{
							var x1 = (float)graphicPath.Points[pointIndex++];
							var y1 = (float)graphicPath.Points[pointIndex++];
							var x3 = (float)graphicPath.Points[pointIndex++];
							var y3 = (float)graphicPath.Points[pointIndex++];
							path.CubicTo(x1, y1, x3, y3, x3, y3);
							x = x3;
							y = y3;
							break;
						}
					case 5:
						{
							path.Close();
							break;
						}
				}
			}

			return path;
		}

		/// <summary>
		/// With x' = M11·x + M21·y + TX, M21 becomes SkewX and M12 becomes SkewY. Persp2 = 1 with
		/// the other perspective terms left at 0 keeps the matrix affine.
		/// </summary>
		internal static SKMatrix ToSkMatrix(PdfMatrix pdfMatrix)
		{
			var matrix = new SKMatrix
				{
					Persp2 = 1f,
					ScaleX = (float)pdfMatrix.M11,
					SkewX = (float)pdfMatrix.M21,
					SkewY = (float)pdfMatrix.M12,
					ScaleY = (float)pdfMatrix.M22,
					TransX = (float)pdfMatrix.TX,
					TransY = (float)pdfMatrix.TY
				};
			return matrix;
		}

		/// <summary>
		/// Each element is narrowed to float, so precision beyond float is lost.
		/// </summary>
		internal static float[] ToFloatArray(double[] values)
		{
			var floats = new float[values.Length];
			for (int index = 0; index < values.Length; index++)
			{
				floats[index] = (float)values[index];
			}
			return floats;
		}

		/// <summary>
		/// The mask has 1 bit per pixel, with each row padded to whole bytes and the first pixel in
		/// the top bit. color holds R, G and B in bytes 0 to 2 and alpha in byte 3. Set bits get
		/// that alpha; clear bits get alpha 0 but keep the RGB.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
		{
			var rs = image.Image as ImageRenderingSurface;
			var imageStream = rs.VisualImage.ImageStream as PdfImageStream;
			int surfaceWidth = rs.Width;
			int surfaceHeight = rs.Height;
			byte[] imageStrip = imageStream.Strips[0];
			// Example: a width of 10 gives 2 bytes per row, with pixels 8 and 9 in the top two
			// bits of the second byte.
			var stripRowWidth = (surfaceWidth + 7) / 8;
			var surface = new PdfArgbRenderingSurface<int>(surfaceWidth, surfaceHeight);
			var bitmap = surface.Bitmap;
			for (int y = 0; y < surfaceHeight; y++)
			{
				for (int blockX = 0; blockX < surfaceWidth; blockX += 8)
				{
					int byteIndex = y * stripRowWidth + blockX / 8;
					int count = Math.Min(surfaceWidth - blockX, 8);
					for (int x = 0; x < count; x++)
					{
						// At x = 0 the shift is 7, which reads the most significant bit.
						int value = (imageStrip[byteIndex] >> 7 - x) & 1;
						// The multiplication binds before the shift, so alpha is color[3] or 0,
						// placed above R, G and B.
						bitmap[y * surfaceWidth + blockX + x] = (color[3] * value << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return surface;
		}

		/// <summary>
		/// Expands palette indices to ARGB using 4 palette bytes per entry: R, G and B at offsets 0
		/// to 2 and alpha at 3. Depths other than 8, 4, 2 and 1 skip every fill loop, and the
		/// surface is returned as constructed.
		/// </summary>
		internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
		{
			var rs = image.Image as ImageRenderingSurface;
			var imageStream = rs.VisualImage.ImageStream as PdfImageStream;

			int surfaceWidth = rs.Width;
			int surfaceHeight = rs.Height;

			byte[] surfacePalette = rs.VisualImage.Palette;

			var surface = new PdfArgbIntRenderingSurface(surfaceWidth, surfaceHeight);
			int[] bitmap = surface.Bitmap;

			byte[] imageStrip = imageStream.Strips[0];

			int index;
			int count;
			int value;

			var bpc = rs.VisualImage.BitsPerComponent;
			switch (bpc)
			{
				// One byte per pixel, with rows exactly surfaceWidth bytes long.
				case 8:
					{
						for (int y = 0; y < surfaceHeight; y++)
						{
							for (int x = 0; x < surfaceWidth; x++)
							{
								value = imageStrip[y * surfaceWidth + x];
								bitmap[y * surfaceWidth + x] = (surfacePalette[value * 4 + 3] << 24) + (surfacePalette[value * 4 + 0] << 16) + (surfacePalette[value * 4 + 1] << 8) + surfacePalette[value * 4 + 2];
							}
						}

						break;
					}
				case 4:
					{
						// Two pixels per byte; a width of 5 gives 3 bytes per row.
						var stripRowWidth = (surfaceWidth + 1) / 2;
						index = 0;
						for (int y = 0; y < surfaceHeight; y++)
						{
							for (int blockX = 0; blockX < surfaceWidth; blockX += 2)
							{
								int byteIndex = y * stripRowWidth + blockX / 2;
								count = Math.Min(surfaceWidth - blockX, 2);
								for (int x = 0; x < count; x++)
								{
									// At x = 0 the shift is 4, so the high nibble is the first
									// pixel.
									index = (imageStrip[byteIndex] >> 4 * (1 - x)) & 15;
									bitmap[y * surfaceWidth + blockX + x] = (surfacePalette[index * 4 + 3] << 24) + (surfacePalette[index * 4 + 0] << 16) + (surfacePalette[index * 4 + 1] << 8) + surfacePalette[index * 4 + 2];
								}
							}
						}

						break;
					}
				case 2:
					{
						// Four pixels per byte; a width of 5 gives 2 bytes per row.
						var stripRowWidth = (surfaceWidth + 3) / 4;
						index = 0;
						for (int y = 0; y < surfaceHeight; y++)
						{
							for (int blockX = 0; blockX < surfaceWidth; blockX += 4)
							{
								int byteIndex = y * stripRowWidth + blockX / 4;
								count = Math.Min(surfaceWidth - blockX, 4);
								for (int x = 0; x < count; x++)
								{
									// At x = 0 the shift is 6, so the top two bits are the first
									// pixel.
									index = (imageStrip[byteIndex] >> 2 * (3 - x)) & 3;
									bitmap[y * surfaceWidth + blockX + x] = (surfacePalette[index * 4 + 3] << 24) + (surfacePalette[index * 4 + 0] << 16) + (surfacePalette[index * 4 + 1] << 8) + surfacePalette[index * 4 + 2];
								}
							}
						}

						break;
					}
				case 1:
					{
						// Eight pixels per byte, with the same layout as the stencil mask.
						var stripRowWidth = (surfaceWidth + 7) / 8;
						count = 8;
						index = 0;
						for (int y = 0; y < surfaceHeight; y++)
						{
							for (int blockX = 0; blockX < surfaceWidth; blockX += 8)
							{
								int byteIndex = y * stripRowWidth + blockX / 8;
								count = Math.Min(surfaceWidth - blockX, 8);
								for (int x = 0; x < count; x++)
								{
									index = (imageStrip[byteIndex] >> 7 - x) & 1;
									bitmap[y * surfaceWidth + blockX + x] = (surfacePalette[index * 4 + 3] << 24) + (surfacePalette[index * 4 + 0] << 16) + (surfacePalette[index * 4 + 1] << 8) + surfacePalette[index * 4 + 2];
								}
							}
						}

						break;
					}
			}

			return surface;
		}
	}
}
