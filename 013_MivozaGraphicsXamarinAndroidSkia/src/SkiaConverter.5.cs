/*
 * Converts rendering-core geometry and image data into SkiaSharp forms: operator-and-point paths
 * become an SKPath, a PdfMatrix becomes an SKMatrix, double arrays become float arrays, and 1-bit
 * stencil masks or palette-indexed images are unpacked into ARGB int bitmaps. Every method is
 * static and independent of the others, so they share no state and can be called in any order.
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
		/// <summary>
		/// Walks the operators from OperatorsStart and takes coordinates from Points starting at
		/// PointsStart in the same pass. Move and Line take 2 values, Curve takes 6, CurveNoP0 and
		/// CurveNoP1 take 4, and Close takes none. An operator matched by no case adds nothing and
		/// takes no points.
		/// </summary>
		internal static SKPath ConvertPath(GraphicPath graphicPath)
		{
			var path = new SKPath();
			float currentX = 0;
			float currentY = 0;

			float p0x;
			float p0y;

			float p1x;
			float p1y;

			float p2x;
			float p2y;

			int pointIndex = graphicPath.PointsStart;

			for (int pathIndex = graphicPath.OperatorsStart; pathIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; pathIndex++)
			{
				switch (graphicPath.Operators[pathIndex])
				{
					case GraphicsPathOperator.Move: // move to
						{
							currentX = (float)graphicPath.Points[pointIndex++];
							currentY = (float)graphicPath.Points[pointIndex++];

							path.MoveTo(currentX, currentY);

							break;
						}

					case GraphicsPathOperator.Line: // line to
						{
							currentX = (float)graphicPath.Points[pointIndex++];
							currentY = (float)graphicPath.Points[pointIndex++];

							path.LineTo(currentX, currentY);

							break;
						}

					case GraphicsPathOperator.Curve: // cubic bezier
						{
							p0x = (float)graphicPath.Points[pointIndex++];
							p0y = (float)graphicPath.Points[pointIndex++];
							p1x = (float)graphicPath.Points[pointIndex++];
							p1y = (float)graphicPath.Points[pointIndex++];
							p2x = (float)graphicPath.Points[pointIndex++];
							p2y = (float)graphicPath.Points[pointIndex++];

							path.CubicTo(p0x, p0y, p1x, p1y, p2x, p2y);

							// The end point is kept as the current point because a following
							// CurveNoP0 uses it as its first control point.
							currentX = p2x;
							currentY = p2y;

							break;
						}

					case GraphicsPathOperator.CurveNoP0: // cubic bezier, first control point is the current point
						{
							p1x = (float)graphicPath.Points[pointIndex++];
							p1y = (float)graphicPath.Points[pointIndex++];
							p2x = (float)graphicPath.Points[pointIndex++];
							p2y = (float)graphicPath.Points[pointIndex++];

							path.CubicTo(currentX, currentY, p1x, p1y, p2x, p2y);
							currentX = p2x;
							currentY = p2y;
							break;
						}

					case GraphicsPathOperator.CurveNoP1: // cubic bezier, second control point equals the end point
						{
							p0x = (float)graphicPath.Points[pointIndex++];
							p0y = (float)graphicPath.Points[pointIndex++];
							p2x = (float)graphicPath.Points[pointIndex++];
							p2y = (float)graphicPath.Points[pointIndex++];

							path.CubicTo(p0x, p0y, p2x, p2y, p2x, p2y);
							currentX = p2x;
							currentY = p2y;
							break;
						}

					case GraphicsPathOperator.Close: // close path

						// Close takes no points and leaves the tracked current point where the
						// last segment ended.
						path.Close();

						break;
				}
			}

			return path;
		}

		internal static SKMatrix ConvertMatrix(PdfMatrix matrix)
		{
			// Skia's affine row is x' = ScaleX*x + SkewX*y + TransX, so M21 goes to SkewX and M12
			// goes to SkewY. Persp2 = 1 keeps the homogeneous weight at one; left at zero it would
			// collapse every point.
			return new SKMatrix()
			{
				Persp2 = 1,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,
				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY,
			};
		}

		internal static float[] ConvertArray(double[] values)
		{
			var result = new float[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (float)values[i];
			}

			return result;
		}

		/// <summary>
		/// Unpacks a 1-bit mask read from the first strip, where rows are padded to whole bytes.
		/// For example, a width of 10 gives stripRowLength 2, and pixel 9 sits in byte 1. color
		/// holds R, G, B and then alpha. A set bit gets that alpha and a clear bit gets alpha 0,
		/// while every pixel keeps the RGB.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
		{
			var imageSurface = image.Image as ImageRenderingSurface;
			var imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			var width = imageSurface.Width;
			var height = imageSurface.Height;
			byte[] strip = imageStream.Strips[0];
			var stripRowLength = (width + 7) / 8;

			var surface = new PdfArgbRenderingSurface<int>(width, height);

			var bitmap = surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x += 8)
				{
					int index = y * stripRowLength + x / 8;

					int rest = Math.Min(width - x, 8);

					for (int xb = 0; xb < rest; xb++)
					{
						// Pixels are stored most significant bit first: xb 0 shifts by 7, and
						// pixel 9 of the example row (xb 1) shifts by 6.
						int value = (strip[index] >> 7 - xb) & 1;
						bitmap[y * width + x + xb] =
						  (color[3] * value) << 24 |
						  color[0] << 16 |
						  color[1] << 8 |
						  color[2];
					}
				}
			}
			return surface;
		}

		/// <summary>
		/// Looks up each pixel's index in a palette of 4-byte entries stored as R, G, B, A and
		/// packs the entry as ARGB. A bit depth other than 1, 2, 4 or 8 leaves the surface as it
		/// was created.
		/// </summary>
		internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
		{
			var imageSurface = image.Image as ImageRenderingSurface;
			var imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			var width = imageSurface.Width;
			var height = imageSurface.Height;

			byte[] palette = imageSurface.VisualImage.Palette;
			var surface = new PdfArgbIntRenderingSurface(width, height);
			int[] bitmap = surface.Bitmap;
			byte[] strip = imageStream.Strips[0];

			int colorComponentCount;
			int rest;
			int index;
			int currentStripComponentValue;

			switch (imageSurface.VisualImage.BitsPerComponent)
			{
				case 1:
					{
						int stripRowLength = (width + 7) / 8;
						rest = 8;

						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x += 8)
							{
								index = y * stripRowLength + x / 8;

								rest = Math.Min(width - x, 8);

								for (int xb = 0; xb < rest; xb++)
								{
									// The index can only be 0 or 1, so only the first two palette
									// entries are read.
									currentStripComponentValue = (strip[index] >> 7 - xb) & 1;
									bitmap[y * width + x + xb] = palette[currentStripComponentValue * 4 + 3] << 24 |
										palette[currentStripComponentValue * 4] << 16 |
										palette[currentStripComponentValue * 4 + 1] << 8 |
										palette[currentStripComponentValue * 4 + 2];
								}
							}
						}

						break;
					}

				case 2:
					{
						// Here colorComponentCount holds bytes per row, with four 2-bit pixels per
						// padded byte. A width of 5 gives 2 bytes, and pixel 4 is the top two bits
						// of the second byte (shift 6).
						colorComponentCount = (width + 3) / 4;

						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x += 4)
							{
								index = y * colorComponentCount + x / 4;

								rest = Math.Min(width - x, 4);

								for (int xb = 0; xb < rest; xb++)
								{
									currentStripComponentValue = (strip[index] >> 2 * (3 - xb)) & 3;

									bitmap[y * width + x + xb] = palette[currentStripComponentValue * 4 + 3] << 24 |
										palette[currentStripComponentValue * 4] << 16 |
										palette[currentStripComponentValue * 4 + 1] << 8 |
										palette[currentStripComponentValue * 4 + 2];
								}
							}
						}

						break;
					}

				case 4:
					{
						// Two 4-bit pixels share a byte, high nibble first. A width of 3 gives 2
						// bytes per row, and pixel 2 is the high nibble of the second byte.
						colorComponentCount = (width + 1) / 2;
						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x += 2)
							{
								index = y * colorComponentCount + x / 2;

								rest = Math.Min(width - x, 2);

								for (int xb = 0; xb < rest; xb++)
								{
									currentStripComponentValue = (strip[index] >> 4 * (1 - xb)) & 15;
									bitmap[y * width + x + xb] = palette[currentStripComponentValue * 4 + 3] << 24 |
										palette[currentStripComponentValue * 4] << 16 |
										palette[currentStripComponentValue * 4 + 1] << 8 |
										palette[currentStripComponentValue * 4 + 2];
								}
							}
						}

						break;
					}

				case 8:
					{
						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x++)
							{
								// At 8 bits each byte is one pixel and rows have no padding, so
								// the strip offset equals the bitmap offset.
								int paletteIndex = strip[y * width + x];
								bitmap[y * width + x] = palette[paletteIndex * 4 + 3] << 24 |
									palette[paletteIndex * 4] << 16 |
									palette[paletteIndex * 4 + 1] << 8 |
									palette[paletteIndex * 4 + 2];
							}
						}

						break;
					}
			}

			return surface;
		}
	}
}
