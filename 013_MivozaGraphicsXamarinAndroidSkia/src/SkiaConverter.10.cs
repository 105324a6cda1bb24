/*
 * Converts the renderer's paths, matrices and images into SkiaSharp objects or packed 0xAARRGGBB
 * pixel surfaces. ToSkPath walks the linked path items and tracks the current point, which lets it
 * expand the short curve forms into full cubics. IsRectangle checks for a move, three
 * axis-parallel lines and an axis-parallel closing edge. The two surface builders unpack 1-bit
 * masks or 1-, 2-, 4- or 8-bit palette indices from the image stream's first strip, one row at a
 * time.
 */
using SkiaSharp;
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class SkiaConverter
	{
		internal static SKPath ToSkPath(GraphicPath path)
		{
			SKPath result = new SKPath();

			// Current point. CurveTo2 needs it as its first control point.
			float x = 0, y = 0;

			for (GraphicPathItem item = path.Start; item != null; item = item.Next)
			{
				switch (item.ItemCommand)
				{
					case GraphicPathItemCommand.MoveTo:
						{
							x = (float)item.Points[0];
							y = (float)item.Points[1];

							result.MoveTo(x, y);
							break;
						}
					case GraphicPathItemCommand.LineTo:
						{
							x = (float)item.Points[0];
							y = (float)item.Points[1];

							result.LineTo(x, y);
							break;
						}
					// Six values: two control points and then the end point.
					case GraphicPathItemCommand.CurveTo3:
						{
							x = (float)item.Points[4];
							y = (float)item.Points[5];

							result.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
							break;
						}
					// Four values: the second control point and the end point. The current point
					// is the first control point, so the cubic is added before x and y move on.
					case GraphicPathItemCommand.CurveTo2:
						{
							result.CubicTo(x, y, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);

							x = (float)item.Points[2];
							y = (float)item.Points[3];
							break;
						}
					// Four values: the first control point and the end point. The end point is
					// also used as the second control point.
					case GraphicPathItemCommand.CurveTo1:
						{
							x = (float)item.Points[2];
							y = (float)item.Points[3];

							result.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], x, y);
							break;
						}
					case GraphicPathItemCommand.CloseSubpath:
						{
							result.Close();
							break;
						}
				}
			}

			return result;
		}

		/// <summary>
		/// Skia computes x' = ScaleX·x + SkewX·y + TransX, so M21 goes into SkewX and M12 into
		/// SkewY. Persp0 and Persp1 stay 0 and Persp2 is 1, giving an affine matrix.
		/// </summary>
		internal static SKMatrix ToSkMatrix(PdfMatrix matrix)
		{
			return new SKMatrix()
			{
				Persp2 = 1f,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,
				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY
			};
		}


		/// <summary>
		/// For example, (0,0) (10,0) (10,5) (0,5) followed by a close passes. An explicit fourth
		/// LineTo back to the start fails, because the item after the third edge must be
		/// CloseSubpath and nothing may follow it.
		/// </summary>
		internal static bool IsRectangle(GraphicPath path)
		{
			GraphicPathItem item = path.Start;

			if (item.ItemCommand != GraphicPathItemCommand.MoveTo)
			{
				return false;
			}

			double lastX = item.Points[0], lastY = item.Points[1], startX = lastX, startY = lastY;

			double x = 0, y = 0;
			int edgeCount = 0;

			item = item.Next;

			while (item != null)
			{
				if (item.ItemCommand != GraphicPathItemCommand.LineTo)
				{
					return false;
				}

				x = item.Points[0];
				y = item.Points[1];


				// Exactly one coordinate may change. A zero-length or diagonal segment rejects the
				// path.
				if (lastX == x && lastY != y || lastX != x && lastY == y)
				{
					lastX = x;
					lastY = y;
					edgeCount++;
				}
				else
				{
					return false;
				}


				item = item.Next;

				// Stops after three edges so the next item can be checked separately as the
				// closing one.
				if (edgeCount == 3)
				{
					break;
				}
			}

			if (edgeCount != 3)
			{
				return false;
			}

			if (item == null)
			{
				return false;
			}

			if (item.ItemCommand == GraphicPathItemCommand.CloseSubpath)
			{
				// Checks that the implied edge from the last point back to the start is also
				// axis-parallel.
				if (lastX == startX && lastY != startY || lastX != startX && lastY == startY)
				{
					return item.Next == null;
				}
				return false;
			}

			return false;
		}

		internal static float[] ToFloatArray(double[] values)
		{
			float[] result = new float[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (float)values[i];
			}

			return result;
		}

		/// <summary>
		/// Unpacks a 1-bit mask, most significant bit first, with each row padded to whole bytes;
		/// for example, width 10 gives a stride of 2. Pixels whose byte lies past the strip are
		/// left as they were.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage image, byte[] color)
		{
			ImageRenderingSurface surface = image.Image as ImageRenderingSurface;

			PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

			int width = surface.Width, height = surface.Height, bit, x, y, offset, count, value;

			var data = stream.Strips[0];


			int stride = (width + 7) / 8;

			var result = new PdfArgbRenderingSurface<int>(width, height);

			var pixels = result.Bitmap;

			for (y = 0; y < height; y++)
			{
				for (x = 0; x < width; x += 8)
				{
					offset = y * stride + x / 8;

					if (offset >= data.Length)
					{
						continue;
					}

					for (count = Math.Min(width - x, 8), bit = 0; bit < count; bit++)
					{
						value = (data[offset] >> (7 - bit)) & 1;

						// Every pixel gets the RGB of color[0..2], and only set bits get alpha
						// color[3]. For example, color {255,0,0,128} with a set bit gives
						// 0x80FF0000.
						pixels[y * width + x + bit] = (color[3] * value << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Palette entries are four bytes, read as R, G, B, A and packed as ARGB. Pixels are
		/// skipped, keeping the surface's initial value, when their index runs past the palette or
		/// their byte lies past the strip. Depths other than 1, 2, 4 and 8 leave the surface
		/// unfilled.
		/// </summary>
		internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage image)
		{
			ImageRenderingSurface surface = image.Image as ImageRenderingSurface;

			PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

			int width = surface.Width, height = surface.Height, pixel, x, y, offset, stride, count;

			var palette = surface.VisualImage.Palette;

			PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);

			var pixels = result.Bitmap;

			var data = stream.Strips[0];

			int index, twoBitIndex, oneBitIndex;


			switch (surface.VisualImage.BitsPerComponent)
			{
				case 8:
					{
						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 1)
							{
								// 8-bit rows have no padding, so the stride equals the width.
								offset = y * width + x;

								if (offset >= data.Length)
								{
									continue;
								}

								index = data[offset];

								if (index * 4 + 3 >= palette.Length)
								{
									continue;
								}

								pixels[offset] = (palette[index * 4 + 3] << 24) + (palette[index * 4] << 16) + (palette[index * 4 + 1] << 8) + palette[index * 4 + 2];
							}

						}
						break;
					}
				case 4:
					{
						// Two pixels per byte, high nibble first. For example, width 5 gives a
						// stride of 3, and the last low nibble of each row goes unused.
						stride = (width + 1) / 2;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 2)
							{
								offset = y * stride + x / 2;

								if (offset >= data.Length)
								{
									continue;
								}

								count = Math.Min(width - x, 2);

								for (pixel = 0; pixel < count; pixel++)
								{
									// Pixel 0 shifts right by 4 to take the high nibble, and pixel
									// 1 by 0 to take the low nibble.
									index = (data[offset] >> ((1 - pixel) * 4)) & 0xF;

									if (index * 4 + 3 >= palette.Length)
									{
										continue;
									}

									pixels[y * width + x + pixel] = (palette[index * 4 + 3] << 24) + (palette[index * 4] << 16) + (palette[index * 4 + 1] << 8) + palette[index * 4 + 2];
								}
							}

						}
						break;
					}
				case 2:
					{
						// Four pixels per byte, the leftmost in the top two bits.
						stride = (width + 3) / 4;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 4)
							{
								offset = y * stride + x / 4;

								if (offset >= data.Length)
								{
									continue;
								}

								count = Math.Min(width - x, 4);

								for (pixel = 0; pixel < count; pixel++)
								{
									twoBitIndex = (data[offset] >> ((3 - pixel) * 2)) & 3;

									if (twoBitIndex * 4 + 3 >= palette.Length)
									{
										continue;
									}

									pixels[y * width + x + pixel] = (palette[twoBitIndex * 4 + 3] << 24) + (palette[twoBitIndex * 4] << 16) + (palette[twoBitIndex * 4 + 1] << 8) + palette[twoBitIndex * 4 + 2];
								}
							}

						}
						break;
					}
				case 1:
					{
						// Eight pixels per byte, the leftmost in the top bit.
						stride = (width + 7) / 8;

						count = 8;

						oneBitIndex = 0;

						for (y = 0; y < height; y++)
						{
							for (x = 0; x < width; x += 8)
							{
								offset = y * stride + x / 8;

								if (offset >= data.Length)
								{
									continue;
								}

								count = Math.Min(width - x, 8);

								for (pixel = 0; pixel < count; pixel++)
								{
									oneBitIndex = (data[offset] >> (7 - pixel)) & 1;

									if (oneBitIndex * 4 + 3 >= palette.Length)
									{
										continue;
									}

									pixels[y * width + x + pixel] = (palette[oneBitIndex * 4 + 3] << 24) + (palette[oneBitIndex * 4] << 16) + (palette[oneBitIndex * 4 + 1] << 8) + palette[oneBitIndex * 4 + 2];
								}
							}

						}
						break;
					}
			}

			return result;
		}
	}
}
