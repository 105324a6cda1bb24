/*
 * Static helpers that carry PDF-side rendering data into SkiaSharp or ARGB bitmaps. They turn an
 * operator-and-point path into an SKPath, a PDF affine matrix into an SKMatrix, a double array
 * into floats, and packed image samples into 32-bit ARGB pixels. The two image methods read only
 * the first strip of the image stream and unpack rows padded to whole bytes. They write one int
 * per pixel with alpha in the top byte.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class PageStack
	{
		/// <summary>
		///     Converts a graphic path to a Skia path
		/// </summary>
		/// <param name="graphicPath">Path</param>
		/// <returns>Skia path</returns>
		internal static SkiaSharp.SKPath ConnectTemplate(GraphicPath graphicPath)
		{
			var path = new SkiaSharp.SKPath();
			// The current point is the last end point, which CurveToLC uses as its first control
			// point; before any MoveTo it is the origin.
			var currentX = 0.0f;
			var currentY = 0.0f;
			float x1;
			float y1;
			var x2 = 0.0f;
			var y2 = 0.0f;
			float x3;
			float y3;

			// Points have their own cursor because operators consume different counts: MoveTo and
			// LineTo 2, CurveToCCC 6, CurveToLC and CurveToCL 4, Close none; any other operator
			// adds nothing and consumes no points.
			var pointsIndex = graphicPath.PointsStart;
			for (var operatorsIndex = graphicPath.OperatorsStart;
				operatorsIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount;
				operatorsIndex++)
			{
				switch (graphicPath.Operators[operatorsIndex])
				{
					case GraphicPathOperator.MoveTo:
						currentX = (float)graphicPath.Points[pointsIndex++];
						currentY = (float)graphicPath.Points[pointsIndex++];

						path.MoveTo(currentX, currentY);
						break;

					case GraphicPathOperator.LineTo:
						currentX = (float)graphicPath.Points[pointsIndex++];
						currentY = (float)graphicPath.Points[pointsIndex++];

						path.LineTo(currentX, currentY);
						break;

					case GraphicPathOperator.CurveToCCC:
						x1 = (float)graphicPath.Points[pointsIndex++];
						y1 = (float)graphicPath.Points[pointsIndex++];
						x2 = (float)graphicPath.Points[pointsIndex++];
						y2 = (float)graphicPath.Points[pointsIndex++];
						x3 = (float)graphicPath.Points[pointsIndex++];
						y3 = (float)graphicPath.Points[pointsIndex++];

						path.CubicTo(x1, y1, x2, y2, x3, y3);

						currentX = x3;
						currentY = y3;
						break;

					case GraphicPathOperator.CurveToLC:
						x2 = (float)graphicPath.Points[pointsIndex++];
						y2 = (float)graphicPath.Points[pointsIndex++];
						x3 = (float)graphicPath.Points[pointsIndex++];
						y3 = (float)graphicPath.Points[pointsIndex++];

						path.CubicTo(currentX, currentY, x2, y2, x3, y3);

						currentX = x3;
						currentY = y3;
						break;

					case GraphicPathOperator.CurveToCL:
						x1 = (float)graphicPath.Points[pointsIndex++];
						y1 = (float)graphicPath.Points[pointsIndex++];
						x3 = (float)graphicPath.Points[pointsIndex++];
						y3 = (float)graphicPath.Points[pointsIndex++];

						// The second control point repeats the end point.
						path.CubicTo(x1, y1, x3, y3, x3, y3);

						currentX = x3;
						currentY = y3;
						break;

					case GraphicPathOperator.Close:
						path.Close();
						break;
				}
			}


			return path;
		}

		/// <summary>
		///     Converts a PDF matrix to a Skia matrix
		/// </summary>
		/// <returns>Matrix</returns>
		internal static SkiaSharp.SKMatrix BatchBuildMethod(PdfMatrix matrix)
		{
			// PDF maps x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY, so M21 goes to SkewX
			// and M12 to SkewY; the unset perspective entries stay 0 and Persp2 = 1 keeps the
			// matrix affine.
			var skMatrix = new SkiaSharp.SKMatrix
			{
				Persp2   = 1.0f,
				ScaleX   = (float)matrix.M11,
				SkewX    = (float)matrix.M21,
				SkewY    = (float)matrix.M12,
				ScaleY   = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY
			};

			return skMatrix;
		}

		internal static float[] GenerateIcon(double[] values)
		{
			// Narrows each value to float; an empty array gives an empty result.
			float[] floatPt = new float[values.Length];
			for (int index = 0; index < values.Length; index++)
			{
				floatPt[index] = (float)values[index];
			}

			return floatPt;
		}

		/// <summary>
		/// Expands a 1-bit mask: set bits get alpha color[3], clear bits alpha 0, and every pixel
		/// gets color[0], color[1], color[2] in its red, green and blue bytes.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> AttachEmulator(GraphicImage image,
			byte[]                                                               color)
		{
			var rs = image.Image as ImageRenderingSurface;
			var cosStream = rs.VisualImage.ImageStream as PdfImageStream;
			var width = rs.Width;
			var height = rs.Height;
			var strip = cosStream.Strips[0];
			// Each source row is padded to whole bytes, so width 10 takes 2 bytes.
			var sourceStride = (width + 7) / 8;

			var imageRenderingSurface = new PdfArgbRenderingSurface<int>(width, height);
			var bmp = imageRenderingSurface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x += 8)
				{
					int i = y * sourceStride + x / 8;
					// When data runs short the row is abandoned; later rows start further on and
					// stop too, so the remaining pixels keep their initial values.
					if (i >= strip.Length)
					{
						break;
					}

					// The last byte of a row may hold padding: width 10 at x = 8 reads only 2
					// bits.
					int numberOfBits = Math.Min(width - x, 8);
					for (int j = 0; j < numberOfBits; j++)
					{
						// Bits are taken most significant first, so j = 0 is the leftmost pixel of
						// the byte.
						var val = (strip[i] >> (7 - j)) & 0x01;
						// Alpha is multiplied by the bit before the shift; the four fields do not
						// overlap, so the additions act as a bitwise OR.
						bmp[y * width + x + j] = (color[3] * val << 24) + (color[0] << 16) +
						                       (color[1]  << 8)      + color[2];
					}
				}
			}

			return imageRenderingSurface;
		}

		/// <summary>
		/// Expands palette-indexed samples at 8, 4, 2 or 1 bits into ARGB; any other depth returns
		/// the bitmap as created.
		/// </summary>
		internal static PdfArgbIntRenderingSurface LoadDisk(GraphicImage image)
		{
			var rs = image.Image as ImageRenderingSurface;
			var cosStream = rs.VisualImage.ImageStream as PdfImageStream;

			var width = rs.Width;
			var height = rs.Height;
			// The palette holds four bytes per entry: entry e starts at 4 * e, its byte 3 becomes
			// alpha, and bytes 0, 1 and 2 fill bits 16, 8 and 0.
			var strip = rs.VisualImage.Palette;
			var imageRenderingSurface = new PdfArgbIntRenderingSurface(width, height);
			var bmp = imageRenderingSurface.Bitmap;
			var strips = cosStream.Strips[0];

			switch (rs.VisualImage.BitsPerComponent)
			{
				case 8:
					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x++)
						{
							// At 8 bits each byte is one pixel and rows are not padded.
							int sourceIndex = y * width + x;
							if (sourceIndex >= strips.Length)
							{
								break;
							}

							int sourceValue = strips[sourceIndex];
							// Indices past the end of the palette are skipped, leaving that pixel
							// unwritten; the same check guards the other depths.
							if (4 * sourceValue + 3 >= strip.Length)
							{
								continue;
							}

							bmp[y * width + x] = (strip[4 * sourceValue + 3] << 24) + (strip[4 * sourceValue] << 16)  +
							                (strip[4 * sourceValue + 1] << 8)  + strip[4 * sourceValue    + 2];
						}
					}

					break;

				case 4:
					// Two pixels per byte, rows padded: width 5 takes 3 bytes.
					var sourceStride4 = (width + 1) / 2;
					int sourceValue4 = 0;

					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x += 2)
						{
							int i = y * sourceStride4 + x / 2;
							if (i >= strips.Length)
							{
								break;
							}

							int numberOfBits = Math.Min(width - x, 2);
							for (int j = 0; j < numberOfBits; j++)
							{
								// High nibble first: j = 0 shifts by 4, j = 1 by 0.
								sourceValue4           = (strips[i] >> (4 * (1 - j))) & 0xF;
								if (4 * sourceValue4 + 3 >= strip.Length)
								{
									continue;
								}

								bmp[y * width + x + j] = (strip[4 * sourceValue4 + 3] << 24) + (strip[4 * sourceValue4] << 16) +
								                (strip[4 * sourceValue4 + 1] << 8)  + strip[4 * sourceValue4    + 2];
							}
						}
					}

					break;

				case 2:
					// Four pixels per byte; width 5 takes 2 bytes per row.
					var sourceStride2 = (width + 3) / 4;
					int sourceValue2 = 0;

					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x += 4)
						{
							int i = y * sourceStride2 + x / 4;
							if (i >= strips.Length)
							{
								break;
							}

							int numberOfBits = Math.Min(width - x, 4);
							for (int j = 0; j < numberOfBits; j++)
							{
								// Shifts of 6, 4, 2 and 0 take the fields from the high end, so
								// byte 0xE4 gives indices 3, 2, 1, 0.
								sourceValue2           = (strips[i] >> (2 * (3 - j))) & 3;
								if (4 * sourceValue2 + 3 >= strip.Length)
								{
									continue;
								}

								bmp[y * width + x + j] = (strip[4 * sourceValue2 + 3] << 24) + (strip[4 * sourceValue2] << 16) +
								                (strip[4 * sourceValue2 + 1] << 8)  + strip[4 * sourceValue2    + 2];
							}
						}
					}

					break;

				case 1:
					var sourceStride = (width + 7) / 8;
					var numberOfBits1 = 8;
					int sourceValue1 = 0;

					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x += 8)
						{
							int i = y * sourceStride + x / 8;
							if (i >= strips.Length)
							{
								break;
							}

							numberOfBits1 = Math.Min(width - x, 8);
							for (int j = 0; j < numberOfBits1; j++)
							{
								// One bit per pixel, so only palette entries 0 and 1 (bytes 0 to
								// 7) can be reached.
								sourceValue1           = (strips[i] >> (7 - j)) & 0x01;
								if (4 * sourceValue1 + 3 >= strip.Length)
								{
									continue;
								}

								bmp[y * width + x + j] = (strip[4 * sourceValue1 + 3] << 24) + (strip[4 * sourceValue1] << 16) +
								                (strip[4 * sourceValue1 + 1] << 8)  + strip[4 * sourceValue1    + 2];
							}
						}
					}

					break;
			}

			return imageRenderingSurface;
		}
	}
}
