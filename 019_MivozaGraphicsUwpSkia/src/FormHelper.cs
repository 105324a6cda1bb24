/*
 * Converts rendering-library data into SkiaSharp forms. It turns graphic paths into SKPath and
 * PdfMatrix into SKMatrix, and turns double colours into float arrays. It also unpacks 1-bit masks
 * and palette-indexed images into 32-bit ARGB bitmaps. All methods are static and share no state.
 * Both image unpackers read only the first strip and stop a row early when the strip is too short,
 * leaving the rest of the bitmap as allocated.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;

namespace Mivoza.Graphics.Uwp.Skia
{
	class FormHelper
	{
		/// <summary>
		/// Walks the Operators from OperatorsStart for OperatorsCount entries, while a separate
		/// index i moves through Points. MoveTo and LineTo consume 2 values, Bezier consumes 6, and
		/// Bezier2 and Bezier3 consume 4. Unknown operators consume none. currentX and currentY
		/// keep the last end point.
		/// </summary>
		internal static SKPath DisableSelection(GraphicPath path)
		{
			//Skia graphic path
			SKPath graphicPath = new SKPath();

			float currentX = 0;
			float currentY = 0;

			for (int i = path.PointsStart, j = path.OperatorsStart; j < path.OperatorsStart + path.OperatorsCount; j++)
			{
				switch (path.Operators[j])
				{
					case (int)GraphicPathOperator.MoveTo:
						currentX = (float)path.Points[i++];
						currentY = (float)path.Points[i++];

						graphicPath.MoveTo(currentX, currentY);
						break;
					case (int)GraphicPathOperator.LineTo:
						currentX = (float)path.Points[i++];
						currentY = (float)path.Points[i++];

						graphicPath.LineTo(currentX, currentY);
						break;
					case (int)GraphicPathOperator.Bezier:
						float p1x = (float)path.Points[i++];
						float p1y = (float)path.Points[i++];
						float p2x = (float)path.Points[i++];
						float p2y = (float)path.Points[i++];
						float p3x = (float)path.Points[i++];
						float p3y = (float)path.Points[i++];

						graphicPath.CubicTo(p1x, p1y, p2x, p2y, p3x, p3y);
						currentX = p3x;
						currentY = p3y;
						break;
					case (int)GraphicPathOperator.Bezier2:
						p2x = (float)path.Points[i++];
						p2y = (float)path.Points[i++];
						p3x = (float)path.Points[i++];
						p3y = (float)path.Points[i++];

						// Bezier2 supplies only the second control point and the end point, so the
						// current point serves as the first control point.
						graphicPath.CubicTo(currentX, currentY, p2x, p2y, p3x, p3y);
						currentX = p3x;
						currentY = p3y;
						break;
					case (int)GraphicPathOperator.Bezier3:
						p1x = (float)path.Points[i++];
						p1y = (float)path.Points[i++];
						p3x = (float)path.Points[i++];
						p3y = (float)path.Points[i++];

						// Bezier3 supplies only the first control point and the end point, so the
						// end point also serves as the second control point.
						graphicPath.CubicTo(p1x, p1y, p3x, p3y, p3x, p3y);
						currentX = p3x;
						currentY = p3y;
						break;
					case (int)GraphicPathOperator.CloseFigure:

						graphicPath.Close();

						break;
				}
			}

			return graphicPath;
		}

		internal static SKMatrix RegisterToolbox(PdfMatrix matrix)
		{
			// Maps the affine PDF matrix to Skia: x' = M11·x + M21·y + TX, so M21 becomes SkewX
			// and M12 becomes SkewY. Persp2 = 1 with the other perspective terms left at zero
			// keeps the matrix affine.
			return new SKMatrix()
			{
				Persp2 = 1.0f,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,
				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY
			};
		}

		internal static float[] ViewResource(double[] color)
		{
			float[] outColor = new float[color.Length];

			for (int i = 0; i < color.Length; i++)
			{
				outColor[i] = (float)color[i];
			}

			return outColor;
		}

		/// <summary>
		/// Turns a 1-bit mask into ARGB using argb in the order red, green, blue, alpha. Set bits
		/// get alpha argb[3], and clear bits get alpha 0 with the same RGB.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> SearchRegistry(GraphicImage image, byte[] argb)
		{
			ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;

			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;

			byte[] strip = imageStream.Strips[0];

			// Each row is padded to whole bytes, so a width of 10 uses 2 bytes per row.
			int scanLineLength = (width + 7) / 8;

			PdfArgbRenderingSurface<int> resultingSurface = new PdfArgbRenderingSurface<int>(width, height);

			int[] bitmap = resultingSurface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x += 8)
				{
					int pos = y * scanLineLength + x / 8;

					if (pos >= strip.Length)
					{
						break;
					}

					// The last byte of a row may hold fewer than 8 pixels; for a width of 10, at x
					// = 8 only 2 are read.
					int bits = Math.Min(width - x, 8);

					for (int i = 0; i < bits; i++)
					{
						// Pixels are taken from the most significant bit first.
						int index = (strip[pos] >> (7 - i)) & 0x01;

						// Multiplying by the bit makes alpha either 0 or argb[3].
						bitmap[y * width + x + i] = (argb[3] * index << 24 | argb[0] << 16 | argb[1] << 8 | argb[2]);
					}
				}
			}

			return resultingSurface;
		}

		/// <summary>
		/// Expands a palette-indexed image into ARGB according to BitsPerComponent. Any depth other
		/// than 8, 4, 2 or 1 returns the bitmap untouched.
		/// </summary>
		internal static PdfArgbIntRenderingSurface SaveIcon(GraphicImage image)
		{
			ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;

			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;

			byte[] colorTable = imageRenderingSurface.VisualImage.Palette;

			PdfArgbIntRenderingSurface resultingSurface = new PdfArgbIntRenderingSurface(width, height);

			int[] bitmap = resultingSurface.Bitmap;

			byte[] strip = imageStream.Strips[0];

			switch (imageRenderingSurface.VisualImage.BitsPerComponent)
			{
				case 8: // counting colors from palette in max order
					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x++)
						{
							// At 8 bits, rows are not padded and each byte is one pixel index.
							if (y * width + x >= strip.Length)
							{
								break;
							}

							int index = strip[y * width + x];

							bitmap[y * width + x] = PaletteColor(colorTable, index);
						}
					}
					break;
				case 4: // counting colors from palette in max order
					// Two pixels per byte, high nibble first; a width of 5 gives 3 bytes per row.
					int scanLineLength4 = (width + 1) / 2;

					int index4 = 0;

					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x += 2)
						{
							int pos = y * scanLineLength4 + x / 2;

							if (pos >= strip.Length)
							{
								break;
							}

							int bits = Math.Min(width - x, 2);

							for (int i = 0; i < bits; i++)
							{
								index4 = (strip[pos] >> (4 * (1 - i))) & 0xF;

								bitmap[y * width + x + i] = PaletteColor(colorTable, index4);
							}
						}
					}
					break;
				case 2: // counting colors from palette in max order
					// Four pixels per byte, top bit pair first; a width of 5 gives 2 bytes per
					// row.
					int scanLineLength2 = (width + 3) / 4;

					int index2 = 0;

					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x += 4)
						{
							int pos = y * scanLineLength2 + x / 4;

							if (pos >= strip.Length)
							{
								break;
							}

							int bits = Math.Min(width - x, 4);

							for (int i = 0; i < bits; i++)
							{
								index2 = (strip[pos] >> (2 * (3 - i))) & 0x3;

								bitmap[y * width + x + i] = PaletteColor(colorTable, index2);
							}
						}
					}
					break;
				case 1: // counting colors from palette in max order
					// Eight pixels per byte, most significant bit first, with rows padded to whole
					// bytes.
					int scanLineLength1 = (width + 7) / 8;
					int bits1 = 8;
					int index1 = 0;

					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x += 8)
						{
							int pos = y * scanLineLength1 + x / 8;

							if (pos >= strip.Length)
							{
								break;
							}

							bits1 = Math.Min(width - x, 8);

							for (int i = 0; i < bits1; i++)
							{
								index1 = (strip[pos] >> (7 - i)) & 0x01;

								bitmap[y * width + x + i] = PaletteColor(colorTable, index1);
							}
						}
					}
					break;
				default:
					break;
			}

			return resultingSurface;
		}

		/// <summary>
		/// Palette entries are 4 bytes each, assembled with byte 3 as alpha and bytes 0 to 2 as
		/// red, green and blue. For example, index 2 reads bytes 8 to 11. A missing table or an
		/// index past the end of the table yields 0.
		/// </summary>
		private static int PaletteColor(byte[] colorTable, int index)
		{
			int offset = 4 * index;

			if (colorTable == null || offset + 3 >= colorTable.Length)
			{
				return 0;
			}

			return colorTable[offset + 3] << 24 | colorTable[offset] << 16 | colorTable[offset + 1] << 8 | colorTable[offset + 2];
		}
	}
}
