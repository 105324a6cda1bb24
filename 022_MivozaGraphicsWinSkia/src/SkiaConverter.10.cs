/*
 * Converts library graphics objects into SkiaSharp forms: paths into SKPath, matrices into
 * SKMatrix, and double arrays into floats. It also converts 1-bit stencil masks and
 * palette-indexed images into ARGB integer bitmaps. Every method is static and keeps no state.
 * Path conversion walks the linked path items and tracks the current point. The image converters
 * read the first strip of the image stream as rows padded to whole bytes, and end a row early when
 * the data runs short, leaving the rest of that row unwritten by this code.
 */
using SkiaSharp;
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia
{
	internal class SkiaConverter
	{
		public SkiaConverter()
		{

		}

		/// <summary>
		/// Follows Next links from path.Start and skips commands not listed. currentX and currentY
		/// keep the last end point, because the CubicCurveFirst case needs it as a control point.
		/// </summary>
		internal static SKPath ConvertPath(GraphicPath path)
		{
			var b = new SKPath();
			float currentX = 0;
			float currentY = 0;

			var item = path.Start;
			while (item != null)
			{
				switch (item.ItemCommand)
				{
					case GraphicPathItemCommand.MoveTo:
						{
							currentX = (float)item.Points[0];
							currentY = (float)item.Points[1];
							b.MoveTo(currentX, currentY);
						}
						break;

					case GraphicPathItemCommand.LineTo:
						{
							currentX = (float)item.Points[0];
							currentY = (float)item.Points[1];
							b.LineTo(currentX, currentY);
						}
						break;

					case GraphicPathItemCommand.CubicCurve:
						{
							currentX = (float)item.Points[4];
							currentY = (float)item.Points[5];

							b.CubicTo(
								(float)item.Points[0],
								(float)item.Points[1],
								(float)item.Points[2],
								(float)item.Points[3],
								(float)item.Points[4],
								(float)item.Points[5]
							);
						}
						break;

					// The first control point is the current point; Points[0..1] are the second
					// control point and Points[2..3] are the end point.
					case GraphicPathItemCommand.CubicCurveFirst:
						b.CubicTo(
							(float)currentX, (float)currentY,
							(float)item.Points[0], (float)item.Points[1],
							(float)item.Points[2], (float)item.Points[3]
						);

						currentX = (float)item.Points[2];
						currentY = (float)item.Points[3];
						break;

					// The end point doubles as the second control point, so the current point is
					// updated first and the same values are passed for both.
					case GraphicPathItemCommand.CubicCurveSecond:
						currentX = (float)item.Points[2];
						currentY = (float)item.Points[3];

						b.CubicTo(
							(float)item.Points[0], (float)item.Points[1],
							(float)item.Points[2], (float)item.Points[3],
							(float)currentX, (float)currentY
						);

						break;

					case GraphicPathItemCommand.Close:
						b.Close();
						break;
				}
				item = item.Next;
			}
			return b;
		}

		internal static SKMatrix ConvertMatrix(PdfMatrix matrix)
		{
			// Skia computes x' as ScaleX·x + SkewX·y + TransX, so M21 goes to SkewX and M12 to
			// SkewY. Persp2 is 1 while Persp0 and Persp1 stay 0, which keeps the matrix affine.
			return new SKMatrix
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

		//Detects an axis-aligned rectangle
		internal static bool IsRectangle(GraphicPath path)
		{
			// Accepts a MoveTo, then exactly three LineTo items that each change only x or only y,
			// then a Close whose implied edge back to the start is also axis-aligned, and nothing
			// after. Example: (0,0), (10,0), (10,5), (0,5), Close gives true.
			var item = path.Start;
			if (item.ItemCommand != GraphicPathItemCommand.MoveTo) return false;

			double x = item.Points[0];
			double y = item.Points[1];
			var startX = x;
			var startY = y;

			var nextX = 0.0;
			var nextY = 0.0;
			var segmentCount = 0;

			item = item.Next;
			while (item != null)
			{
				if (item.ItemCommand != GraphicPathItemCommand.LineTo) return false;
				nextX = item.Points[0];
				nextY = item.Points[1];

				if ((x == nextX && y != nextY) || (x != nextX && y == nextY))
				{
					x = nextX;
					y = nextY;
					segmentCount++;
				}
				else return false;

				item = item.Next;
				if (segmentCount == 3) break;
			}
			if (segmentCount != 3) return false;

			// A path that ends with a fourth LineTo instead of Close is rejected here.
			if (item == null) return false;
			if (item.ItemCommand == GraphicPathItemCommand.Close)
			{
				if ((x == startX && y != startY) || (x != startX && y == startY)) return item.Next == null;
				return false;
			}
			return false;
		}

		internal static float[] ToFloatArray(double[] values)
		{
			var b = new float[values.Length];
			for (int i = 0; i < values.Length; i++) b[i] = (float)values[i];
			return b;
		}

		/// <summary>
		/// Each set bit becomes the RGB in color[0..2] with alpha color[3], and each clear bit gets
		/// the same RGB with alpha 0. image.Image must be an ImageRenderingSurface, because the
		/// cast result is used without a check.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
		{
			var imageSurface = image.Image as ImageRenderingSurface;
			var imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

			int width = imageSurface.Width;
			int height = imageSurface.Height;
			int offset, column, row, bit, value;
			int count;

			var data = imageStream.Strips[0];
			// Rows are padded to whole bytes; for example, a width of 10 gives a stride of 2.
			var stride = (width + 7) / 8;

			var result = new PdfArgbRenderingSurface<int>(width, height);
			var bitmap = result.Bitmap;
			for (row = 0; row < height; row++)
			{
				for (column = 0; column < width; column += 8)
				{
					offset = row * stride + column / 8;
					if (offset >= data.Length) break;
					count = Math.Min(width - column, 8);
					for (bit = 0; bit < count; bit++)
					{
						value = (1 & (data[offset] >> (7 - bit)));
						// Multiplication binds before the shift, so value selects alpha 0 or
						// color[3]. An alpha of 255 sets the sign bit, which still holds the
						// intended ARGB bit pattern.
						bitmap[row * width + column + bit] = (color[3] * value << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The palette stores 4 bytes per entry in the order R, G, B, A. Indices past the palette
		/// leave their pixel unwritten, and bit depths other than 1, 2, 4 and 8 leave the whole
		/// bitmap unwritten.
		/// </summary>
		internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
		{
			var b = image.Image as ImageRenderingSurface;
			var imageStream = b.VisualImage.ImageStream as PdfImageStream;

			int width = b.Width;
			int height = b.Height;
			int row, column, pixel, count;
			int stride, offset, index1;

			var palette = b.VisualImage.Palette;

			var result = new PdfArgbIntRenderingSurface(width, height);
			var bitmap = result.Bitmap;

			var data = imageStream.Strips[0];

			var index = 0;

			switch (b.VisualImage.BitsPerComponent)
			{
				case 1:
					{
						stride = (width + 7) / 8;
						count = 8;
						index1 = 0;
						for (row = 0; row < height; row++)
						{
							for (column = 0; column < width; column += 8)
							{
								offset = row * stride + column / 8;
								if (offset >= data.Length) break;
								count = Math.Min(width - column, 8);
								for (pixel = 0; pixel < count; pixel++)
								{
									index1 = (1 & (data[offset] >> (7 - pixel)));
									if (index1 * 4 + 3 >= palette.Length) continue;
									bitmap[row * width + column + pixel] = (palette[index1 * 4 + 3] << 24) + (palette[index1 * 4 + 0] << 16) + (palette[index1 * 4 + 1] << 8) + palette[index1 * 4 + 2];
								}
							}
						}
					}
					break;

				case 2:
					{
						stride = (width + 3) / 4;
						for (row = 0; row < height; row++)
						{
							for (column = 0; column < width; column += 4)
							{
								offset = row * stride + column / 4;
								if (offset >= data.Length) break;
								count = Math.Min(width - column, 4);
								for (pixel = 0; pixel < count; pixel++)
								{
									// The leftmost pixel sits in the high bits. Example: byte
									// 11010010 gives indices 3, 1, 0, 2.
									index = (3 & (data[offset] >> (2 * (3 - pixel))));
									if (index * 4 + 3 >= palette.Length) continue;
									bitmap[row * width + column + pixel] = (palette[index * 4 + 3] << 24) + (palette[index * 4 + 0] << 16) + (palette[index * 4 + 1] << 8) + palette[index * 4 + 2];
								}
							}
						}
					}
					break;

				case 4:
					{
						stride = (width + 1) / 2;
						for (row = 0; row < height; row++)
						{
							for (column = 0; column < width; column += 2)
							{
								offset = row * stride + column / 2;
								if (offset >= data.Length) break;
								count = Math.Min(width - column, 2);
								for (pixel = 0; pixel < count; pixel++)
								{
									// The high nibble is the left pixel; for example, byte 0x3A
									// gives indices 3 then 10.
									index = (15 & (data[offset] >> (4 * (1 - pixel))));
									if (index * 4 + 3 >= palette.Length) continue;
									bitmap[row * width + column + pixel] = (palette[index * 4 + 3] << 24) + (palette[index * 4 + 0] << 16) + (palette[index * 4 + 1] << 8) + palette[index * 4 + 2];
								}
							}
						}
					}
					break;

				case 8:
					for (row = 0; row < height; row++)
					{
						for (column = 0; column < width; column++)
						{
							// At 8 bits each pixel is one byte, so rows have no padding and the
							// stride equals the width.
							if (row * width + column >= data.Length) break;
							index1 = data[row * width + column];
							if (index1 * 4 + 3 >= palette.Length) continue;
							bitmap[row * width + column] = (palette[index1 * 4 + 3] << 24) + (palette[index1 * 4 + 0] << 16) + (palette[index1 * 4 + 1] << 8) + palette[index1 * 4 + 2];
						}
					}
					break;
			}
			return result;
		}
	}
}
