/*
 * Static helpers that turn rendering data into SkiaSharp or ARGB form: path operator lists become
 * an SKPath, an affine PdfMatrix becomes an SKMatrix, and a double array becomes floats. Two of
 * the helpers expand images into 32-bit ARGB surfaces. AttachStub paints a 1-bit mask in one
 * color, and CloseActivity looks up 1-, 2-, 4- or 8-bit indexes in a palette. Both image helpers
 * read only the first strip, and they treat bytes past its end as zero.
 */
using SkiaSharp;
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using BitStreamReader = MivaFen.Core.BitStreamReader;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class ServerSerializer
	{
		/// <summary>
		/// Walks OperatorsCount operators from OperatorsStart, and each one consumes its own number
		/// of values from Points. Code 0 is a move and code 1 is a line, each taking 2 values. Code
		/// 2 is a full cubic taking 6, and codes 3 and 4 are shortened cubics taking 4. Code 5
		/// closes the subpath. Any other code consumes no points.
		/// </summary>
		internal static SKPath EditView(GraphicPath graphicPath)
		{
			var path = new SKPath();
			// The current point is tracked because code 3 uses it as its first control point.
			float currentX = 0, currentY = 0;
			var x1 = (float)0;
			var y1 = (float)0;
			var x2 = (float)0;
			var y2 = (float)0;
			var x3 = (float)0;
			var y3 = (float)0;
			var pointOffset = graphicPath.PointsStart;
			int operatorOffset = graphicPath.OperatorsStart;
			while (operatorOffset < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
			{
				switch (graphicPath.Operators[operatorOffset])
				{
					case 0:
						currentX = (float)graphicPath.Points[pointOffset++];
						currentY = (float)graphicPath.Points[pointOffset++];
						path.MoveTo(currentX, currentY);
						break;
					case 1:
						currentX = (float)graphicPath.Points[pointOffset++];
						currentY = (float)graphicPath.Points[pointOffset++];
						path.LineTo(currentX, currentY);
						break;
					case 2:
						x1 = (float)graphicPath.Points[pointOffset++];
						y1 = (float)graphicPath.Points[pointOffset++];
						x2 = (float)graphicPath.Points[pointOffset++];
						y2 = (float)graphicPath.Points[pointOffset++];
						x3 = (float)graphicPath.Points[pointOffset++];
						y3 = (float)graphicPath.Points[pointOffset++];
						path.CubicTo(x1, y1, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 3:
						x2 = (float)graphicPath.Points[pointOffset++];
						y2 = (float)graphicPath.Points[pointOffset++];
						x3 = (float)graphicPath.Points[pointOffset++];
						y3 = (float)graphicPath.Points[pointOffset++];
						// The first control point is the current point, so only the second control
						// point and the end point are read.
						path.CubicTo(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 4:
						x1 = (float)graphicPath.Points[pointOffset++];
						y1 = (float)graphicPath.Points[pointOffset++];
						x3 = (float)graphicPath.Points[pointOffset++];
						y3 = (float)graphicPath.Points[pointOffset++];
						// The end point is repeated as the second control point.
						path.CubicTo(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 5:
						// Close leaves currentX and currentY at the last end point.
						path.Close();
						break;
				}
				operatorOffset++;
			}
			return path;
		}
		/// <summary>
		/// A PDF matrix maps a row vector, so x' = x*M11 + y*M21 + TX. SKMatrix uses x' = ScaleX*x
		/// + SkewX*y + TransX, which is why M21 goes to SkewX and M12 to SkewY. Persp2 is set to 1
		/// because the default struct is all zeros, and the perspective row has to be 0 0 1 for an
		/// affine matrix.
		/// </summary>
		internal static SKMatrix DetachMethod(PdfMatrix pdfMatrix)
		{
			var matrix = new SKMatrix();
			matrix.Persp2 = 1.0f;
			matrix.ScaleX = (float)pdfMatrix.M11;
			matrix.SkewX = (float)pdfMatrix.M21;
			matrix.SkewY = (float)pdfMatrix.M12;
			matrix.ScaleY = (float)pdfMatrix.M22;
			matrix.TransX = (float)pdfMatrix.TX;
			matrix.TransY = (float)pdfMatrix.TY;
			return matrix;
		}
		/// <summary>
		/// Narrows each element to float one by one, keeping the same length and order.
		/// </summary>
		internal static float[] ProcessImage(double[] values)
		{
			var result = new float[values.Length];
			for (int i = 0; i < values.Length; ++i)
			{
				result[i] = (float)values[i];
			}
			return result;
		}
		/// <summary>
		/// Rows are padded to whole bytes and read most significant bit first. For example, a width
		/// of 10 gives 2 bytes per row.
		/// </summary>
		internal static PdfArgbRenderingSurface<Int32> AttachStub(GraphicImage image, Byte[] color)
		{
			var surface = (image.Image as ImageRenderingSurface);
			var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
			int sourceWidth = surface.Width;
			int sourceHeight = surface.Height;
			int dx, x, y, xEnd, bitOffset, maskPixel;
			var sourceBitmap = imageStream.Strips[0];
			var scanlineSize = (sourceWidth + 7) / 8;
			var returnBounds = new PdfArgbRenderingSurface<Int32>(sourceWidth, sourceHeight);
			var returnBitmap = returnBounds.Bitmap;
			for (y = 0; y < sourceHeight; ++y)
			{
				for (x = 0; x < sourceWidth; x += 8)
				{
					bitOffset = y * scanlineSize + x / 8;
					xEnd = Math.Min(sourceWidth - x, 8);
					int maskByte = bitOffset < sourceBitmap.Length ? sourceBitmap[bitOffset] : 0;
					for (dx = 0; dx < xEnd; ++dx)
					{
						maskPixel = (maskByte >> (7 - dx)) & 1;
						// A set bit gives alpha color[3] and a clear bit gives alpha 0, and both
						// use RGB color[0..2]. For example, color {255, 0, 0, 128} with the bit
						// set gives 0x80FF0000.
						returnBitmap[y * sourceWidth + x + dx] = color[3] * maskPixel << 24 | color[0] << 16 | color[1] << 8 | color[2];
					}
				}
			}
			return returnBounds;
		}
		/// <summary>
		/// Palette entries are 4 bytes each, ordered R, G, B, A, and every index is clamped to the
		/// last entry. Bit depths other than 1, 2, 4 and 8 leave the surface as it was created.
		/// </summary>
		internal static PdfArgbIntRenderingSurface CloseActivity(GraphicImage image)
		{
			var surface = (image.Image as ImageRenderingSurface);
			var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
			int width = surface.Width;
			int height = surface.Height;
			int dx, x, y, pixel;
			var palette = surface.VisualImage.Palette;
			var results = new PdfArgbIntRenderingSurface(width, height);
			var bitmap = results.Bitmap;
			var bitmapSource = imageStream.Strips[0];
			Int32 pos, rb, index;
			int maxIndex = palette.Length / 4 - 1;
			// A palette shorter than 4 bytes has no entries, so the blank surface is returned.
			if (maxIndex < 0)
			{
				return results;
			}
			switch (surface.VisualImage.BitsPerComponent)
			{
				case 1:
					{
						int alignedBytes = (width + 7) / 8, bitPosition = 8;
						for (y = 0; y < height; ++y)
						{
							for (x = 0; x < width; x += 8)
							{
								pos = y * alignedBytes + x / 8;
								// The last byte of a row can hold fewer than 8 pixels.
								bitPosition = Math.Min(width - x, 8);
								int sourceByte = pos < bitmapSource.Length ? bitmapSource[pos] : 0;
								for (dx = 0; dx < bitPosition; ++dx)
								{
									pixel = Math.Min((sourceByte >> (7 - dx)) & 1, maxIndex);
									bitmap[y * width + x + dx] = palette[pixel * 4 + 3] << 24 | palette[pixel * 4] << 16 | palette[pixel * 4 + 1] << 8 | palette[pixel * 4 + 2];
								}
							}
						}
					}
					break;
				case 2:
					{
						int alignedBytes = (width + 3) / 4, count;
						rb = 0;
						for (y = 0; y < height; ++y)
						{
							for (x = 0; x < width; x += 4)
							{
								pos = y * alignedBytes + x / 4;
								count = Math.Min(width - x, 4);
								int sourceByte = pos < bitmapSource.Length ? bitmapSource[pos] : 0;
								for (dx = 0; dx < count; ++dx)
								{
									// Pixel dx sits at shift (3 - dx) * 2, so dx 0 is read from
									// bits 7 and 6.
									rb = Math.Min((sourceByte >> ((3 - dx) * 2)) & 3, maxIndex);
									bitmap[y * width + x + dx] = palette[rb * 4 + 3] << 24 | palette[rb * 4 + 0] << 16 | palette[rb * 4 + 1] << 8 | palette[rb * 4 + 2];
								}
							}
						}
					}
					break;
				case 4:
					{
						int alignedBytes = (width + 1) / 2, count;
						index = 0;
						for (y = 0; y < height; ++y)
						{
							for (x = 0; x < width; x += 2)
							{
								pos = y * alignedBytes + x / 2;
								count = Math.Min(width - x, 2);
								int sourceByte = pos < bitmapSource.Length ? bitmapSource[pos] : 0;
								for (dx = 0; dx < count; ++dx)
								{
									// The high nibble holds the first pixel.
									index = Math.Min((sourceByte >> ((1 - dx) * 4)) & 0xf, maxIndex);
									bitmap[y * width + x + dx] = palette[index * 4 + 3] << 24 | palette[index * 4] << 16 | palette[index * 4 + 1] << 8 | palette[index * 4 + 2];
								}
							}
						}
					}
					break;
				case 8:
					{
						// Rows are not padded at 8 bits, so the byte offset is simply y * width +
						// x.
						for (y = 0; y < height; ++y)
						{
							for (x = 0; x < width; ++x)
							{
								pos = y * width + x;
								index = pos < bitmapSource.Length ? bitmapSource[pos] : 0;
								index = Math.Min(index, maxIndex);
								bitmap[y * width + x] = palette[index * 4 + 3] << 24 | palette[index * 4] << 16 | palette[index * 4 + 1] << 8 | palette[index * 4 + 2];
							}
						}
					}
					break;
			}
			return results;
		}
	}
}
