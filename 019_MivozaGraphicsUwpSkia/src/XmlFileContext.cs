/*
 * Converts PDF-side drawing data into Skia and ARGB forms: a PDF matrix to an SKMatrix, doubles to
 * floats, operator-coded paths to an SKPath, and packed image rows to ARGB int surfaces. Both
 * bitmap builders read the first strip of the image stream as byte-padded rows and write one
 * alpha-red-green-blue int per pixel. Every method is static and keeps no state between calls.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Colorspaces;
using MivaFen.Graphics;
using SkiaSharp;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class XmlFileContext
	{
		#region internal methods

		internal static SKMatrix DisconnectActivity(PdfMatrix matrix)
		{
			// PDF maps x' = M11*x + M21*y + TX, while Skia computes x' = ScaleX*x + SkewX*y +
			// TransX, so M21 goes to SkewX and M12 to SkewY; Persp2 = 1, with the other
			// perspective terms left at zero, keeps the matrix affine.
			return new SKMatrix() { Persp2 = 1, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
		}

		/// <summary>
		/// Narrows each double to a float in the same order; an empty input gives an empty array.
		/// </summary>
		internal static float[] ShowDirectory(double[] values)
		{
			float[] result = new float[values.Length];
			for (int index = 0; index < values.Length; index++)
			{
				result[index] = (float)values[index];
			}

			return result;
		}

		/// <summary>
		/// Constructs the path corresponding to the specified PDF path.
		/// </summary>
		/// <param name="path">PDF path.</param>
		/// <returns>Path geometry object.</returns>
		internal static SKPath SplitResource(GraphicPath path)
		{
			// Walks the operator codes in order and takes values from Points as each code needs
			// them: move and line take 2, a full curve 6, the two short curves 4, and close none.
			var geometry = new SKPath();

			//current offset to control points
			int pointIndex = path.PointsStart;

			// currentX and currentY hold the end of the last segment, which case 3 uses as its
			// first control point.
			float currentX = 0;

			//current offset to operators
			int operatorIndex = path.OperatorsStart;

			float currentY = 0f;
			float x1, y1, x2, y2, x3, y3;

			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				// Codes other than 0 to 5 add nothing and take no points.
				switch (path.Operators[operatorIndex])
				{
					//Move to operator
					case 0:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						geometry.MoveTo(currentX, currentY);
						break;
					//Line to operator
					case 1:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						geometry.LineTo(currentX, currentY);
						break;
					//Curve to operator
					case 2:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						geometry.CubicTo(x1, y1, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					//Curve to with first point equal to current point operator
					case 3:
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						geometry.CubicTo(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					//Curve to with second point equal to final point operator
					case 4:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						// The second control point is the end point itself, so only x1, y1, x3 and
						// y3 are read, and x3, y3 is passed twice.
						geometry.CubicTo(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					//Close geometry operator
					case 5:
						geometry.Close();
						break;
				}

				operatorIndex++;
			}

			return geometry;
		}

		/// <summary>
		/// Creates the masked bitmap.
		/// </summary>
		/// <param name="image">The stencil image.</param>
		/// <param name="maskColor">The mask color.</param>
		/// <returns>The stencil bitmap.</returns>
		internal static PdfArgbRenderingSurface<int> CleanSymbol(GraphicImage image, byte[] maskColor)
		{
			// Reads only the first strip, at 1 bit per pixel, most significant bit first.
			var surface = image.Image as ImageRenderingSurface;
			var imageStream = surface.VisualImage.ImageStream as PdfImageStream;

			int width = surface.Width;
			int height = surface.Height;

			var data = imageStream.Strips[0];
			// Rows are padded to whole bytes, so width 10 gives (10 + 7) / 8 = 2 bytes per row.
			int bytesPerLine = (width + 7) / 8;

			PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
			int[] bitmap = result.Bitmap;

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column += 8)
				{
					int byteIndex = row * bytesPerLine + column / 8;
					// A short strip ends the row early, and pixels that are not reached keep the
					// new surface's starting value.
					if (byteIndex >= data.Length)
						break;
					// The last byte of a row may hold fewer pixels: with width 10, column 8 gives
					// count 2.
					int count = Math.Min(width - column, 8);
					for (int bit = 0; bit < count; bit++)
					{
						int pixelBit = (data[byteIndex] >> 7 - bit) & 0x1;
						// A set bit gives the mask color with alpha maskColor[3]; a clear bit
						// gives the same RGB with alpha 0, so maskColor is read as R, G, B, A.
						bitmap[row * width + column + bit] = (maskColor[3] * pixelBit << 24) + (maskColor[0] << 16) + (maskColor[1] << 8) + maskColor[2];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Creates the bitmap with transparency from the image palette.
		/// </summary>
		/// <param name="image">Indexed image instance.</param>
		/// <returns>Bitmap with transparency.</returns>
		internal static PdfArgbIntRenderingSurface CheckNode(GraphicImage image)
		{
			var surface = image.Image as ImageRenderingSurface;
			var imageStream = surface.VisualImage.ImageStream as PdfImageStream;

			int width = surface.Width;
			int height = surface.Height;

			// The palette holds 4 bytes per entry as R, G, B, A, so entry n starts at 4 * n, and
			// its byte 3 becomes the pixel alpha.
			var palette = surface.VisualImage.Palette;
			var result = new PdfArgbIntRenderingSurface(width, height);
			var bitmap = result.Bitmap;

			var data = imageStream.Strips[0];

			int column, row, byteIndex, count, bit, paletteIndex = 0;
			int bitsPerComponent = surface.VisualImage.BitsPerComponent;

			// Only depths 8, 4, 2 and 1 are decoded; any other depth returns the surface with no
			// pixels written.
			switch (bitsPerComponent)
			{
				case 8:

					for (row = 0; row < height; row++)
					{
						for (column = 0; column < width; column++)
						{
							int dataIndex = row * width + column;
							if (dataIndex >= data.Length)
								break;
							byteIndex = data[dataIndex];
							// An index whose entry lies past the end of the palette leaves that
							// pixel unwritten instead of failing.
							if ((4 * byteIndex) + 3 >= palette.Length)
								continue;
							bitmap[row * width + column] = (palette[(4 * byteIndex) + 3] << 24) + (palette[(4 * byteIndex)] << 16) + (palette[(4 * byteIndex) + 1] << 8) + (palette[(4 * byteIndex) + 2]);
						}
					}
					break;

				case 4:

					// Two pixels fit in each byte, and an odd width pads the row, so width 5 gives
					// 3 bytes.
					int bitsPerLine4 = (width + 1) / 2;

					for (row = 0; row < height; row++)
					{
						for (column = 0; column < width; column += 2)
						{
							byteIndex = row * bitsPerLine4 + column / 2;
							if (byteIndex >= data.Length)
								break;
							count = Math.Min(width - column, 2);
							for (bit = 0; bit < count; bit++)
							{
								// The high nibble is the first pixel, so byte 0xA3 gives indices
								// 10 and then 3.
								paletteIndex = (data[byteIndex] >> (4 * (1 - bit))) & 0xF;
								if ((4 * paletteIndex) + 3 >= palette.Length)
									continue;
								bitmap[row * width + column + bit] = (palette[(4 * paletteIndex) + 3] << 24) + (palette[(4 * paletteIndex)] << 16) + (palette[(4 * paletteIndex) + 1] << 8) + (palette[(4 * paletteIndex) + 2]);
							}
						}
					}

					break;

				case 2:

					int bitsPerLine2 = (width + 3) / 4;

					for (row = 0; row < height; row++)
					{
						for (column = 0; column < width; column += 4)
						{
							byteIndex = row * bitsPerLine2 + column / 4;
							if (byteIndex >= data.Length)
								break;
							count = Math.Min(width - column, 4);
							for (bit = 0; bit < count; bit++)
							{
								// Pairs of bits are read from the top down, so byte 0xE4 gives
								// indices 3, 2, 1, 0.
								paletteIndex = (data[byteIndex] >> (2 * (3 - bit))) & 3;
								if ((4 * paletteIndex) + 3 >= palette.Length)
									continue;
								bitmap[row * width + column + bit] = (palette[(4 * paletteIndex) + 3] << 24) + (palette[(4 * paletteIndex)] << 16) + (palette[(4 * paletteIndex) + 1] << 8) + (palette[(4 * paletteIndex) + 2]);
							}
						}
					}

					break;

				case 1:

					int bitsPerLine1 = (width + 7) / 8;
					count = 8;

					for (row = 0; row < height; row++)
					{
						for (column = 0; column < width; column += 8)
						{
							byteIndex = row * bitsPerLine1 + column / 8;
							if (byteIndex >= data.Length)
								break;
							count = Math.Min(width - column, 8);
							for (bit = 0; bit < count; bit++)
							{
								// Bit 7 is the first pixel, and only palette entries 0 and 1 can
								// be chosen.
								paletteIndex = (data[byteIndex] >> (7 - bit)) & 1;
								if ((4 * paletteIndex) + 3 >= palette.Length)
									continue;
								bitmap[row * width + column + bit] = (palette[(4 * paletteIndex) + 3] << 24) + (palette[(4 * paletteIndex)] << 16) + (palette[(4 * paletteIndex) + 1] << 8) + (palette[(4 * paletteIndex) + 2]);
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
