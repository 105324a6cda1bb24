/*
 * Converts rendering data into SkiaSharp and ARGB bitmap forms: path operator and point arrays
 * into an SKPath, a PDF matrix into an SKMatrix, doubles into floats, and packed image bits into
 * one int per pixel. The image methods read only the first strip of a PdfImageStream, whose rows
 * are padded to whole bytes. They put alpha in the top byte. Stencil masks paint set bits in one
 * given color, while indexed images look each index up through PaletteColor.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Processors;

namespace Mivoza.Graphics.Win.Skia
{
	internal class ConnectionSite
	{
		#region constructor

		public ConnectionSite()
		{

		}

		#endregion

		internal static SKPath ToSKPath(GraphicPath graphicPath)
		{
			SKPath path = new SKPath();

			// x and y track the current point, which operator 3 uses as its first control point;
			// operators 0 to 4 each leave it at their end point.
			float x = 0;
			float y = 0;
			float x1, y1, x2, y2, x3, y3;
			// Points are consumed in order from PointsStart, two per coordinate pair; an unknown
			// operator code reads no points.
			int pointIndex = graphicPath.PointsStart;
			for (int op = graphicPath.OperatorsStart; op < graphicPath.OperatorsStart + graphicPath.OperatorsCount; op++)
			{
				switch (graphicPath.Operators[op])
				{
					case 0:
						x = (float)graphicPath.Points[pointIndex++];
						y = (float)graphicPath.Points[pointIndex++];
						path.MoveTo(x, y);
						break;
					case 1:
						x = (float)graphicPath.Points[pointIndex++];
						y = (float)graphicPath.Points[pointIndex++];
						path.LineTo(x, y);
						break;
					case 2:
						x1 = (float)graphicPath.Points[pointIndex++];
						y1 = (float)graphicPath.Points[pointIndex++];
						x2 = (float)graphicPath.Points[pointIndex++];
						y2 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];
						path.CubicTo(x1, y1, x2, y2, x3, y3);
						x = x3;
						y = y3;
						break;
					// The first control point is the current point: from (0,0) with points
					// 10,0,20,20 this appends CubicTo(0,0,10,0,20,20).
					case 3:
						x2 = (float)graphicPath.Points[pointIndex++];
						y2 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];
						path.CubicTo(x, y, x2, y2, x3, y3);
						x = x3;
						y = y3;
						break;
					// The end point doubles as the second control point, so only four values are
					// read.
					case 4:
						x1 = (float)graphicPath.Points[pointIndex++];
						y1 = (float)graphicPath.Points[pointIndex++];
						x3 = (float)graphicPath.Points[pointIndex++];
						y3 = (float)graphicPath.Points[pointIndex++];
						path.CubicTo(x1, y1, x3, y3, x3, y3);
						x = x3;
						y = y3;
						break;
					case 5:
						path.Close();
						break;
				}
			}
			return path;
		}

		/// <summary>
		/// The initializer leaves the perspective fields at zero, so Persp2 must be 1 for an affine
		/// matrix; in Skia x' = ScaleX·x + SkewX·y + TransX.
		/// </summary>
		internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
		{
			return new SKMatrix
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
		/// Expects image.Image to be an ImageRenderingSurface over a PdfImageStream; color is read
		/// as red, green, blue, alpha.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> StencilMaskToBitmap(GraphicImage image, byte[] color)
		{
			ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
			int width = surface.Width;
			int height = surface.Height;
			int bit, x, y, position, bitCount, value;

			byte[] data = imageStream.Strips[0];
			// Each row is padded to a whole byte: a width of 10 gives a stride of 2 bytes.
			int stride = (width + 7) / 8;
			PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);
			int[] pixels = result.Bitmap;
			for (y = 0; y < height; y++)
			{
				for (x = 0; x < width; x += 8)
				{
					position = y * stride + x / 8;
					if (position >= data.Length)
					{
						break;
					}
					for (bitCount = Math.Min(width - x, 8), bit = 0; bit < bitCount; bit++)
					{
						// Shift binds tighter than &, so this picks bit 7 - bit, reading the most
						// significant bit first.
						value = data[position] >> 7 - bit & 1;
						// A set bit gets alpha color[3], a clear bit alpha 0; color {255,0,0,255}
						// turns a set bit into 0xFFFF0000.
						pixels[y * width + x + bit] = (color[3] * value << 24) + ((color[0] << 16) + (color[1] << 8) + color[2]);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Unpacks 8, 4, 2 or 1-bit palette indexes into ARGB pixels; any other bit depth returns
		/// the surface without writing to it.
		/// </summary>
		internal static PdfArgbIntRenderingSurface IndexedImageToBitmap(GraphicImage image)
		{
			ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
			int width = surface.Width;
			int height = surface.Height;
			int pixel, x, y, position, stride;
			int count;
			Byte[] palette = surface.VisualImage.Palette;
			PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
			int[] pixels = result.Bitmap;
			byte[] data = imageStream.Strips[0];
			int index4, index2, index1;
			switch (surface.VisualImage.BitsPerComponent)
			{
				case 8:
					for (y = 0; y < height; y++)
					{
						for (x = 0; x < width; x++)
						{
							if (y * width + x >= data.Length)
							{
								break;
							}
							position = data[y * width + x];
							pixels[y * width + x] = PaletteColor(palette, position);
						}
					}
					break;
				case 4:
					// Two pixels share a byte, high nibble first: byte 0x3A gives indexes 3 then
					// 10, and a width of 5 gives a stride of 3.
					stride = (width + 1) / 2;
					index4 = 0;
					for (y = 0; y < height; y++)
					{
						for (x = 0; x < width; x += 2)
						{
							position = y * stride + x / 2;
							if (position >= data.Length)
							{
								break;
							}
							count = Math.Min(width - x, 2);
							for (pixel = 0; pixel < count; pixel++)
							{
								index4 = data[position] >> 4 * (1 - pixel) & 15;
								pixels[y * width + x + pixel] = PaletteColor(palette, index4);
							}
						}
					}
					break;
				case 2:
					stride = (width + 3) / 4;
					index2 = 0;
					for (y = 0; y < height; y++)
					{
						for (x = 0; x < width; x += 4)
						{
							position = y * stride + x / 4;
							if (position >= data.Length)
							{
								break;
							}
							count = Math.Min(width - x, 4);
							for (pixel = 0; pixel < count; pixel++)
							{
								index2 = data[position] >> 2 * (3 - pixel) & 3;
								pixels[y * width + x + pixel] = PaletteColor(palette, index2);
							}
						}
					}
					break;
				case 1:
					stride = (width + 7) / 8;
					count = 8;
					index1 = 0;
					for (y = 0; y < height; y++)
					{
						for (x = 0; x < width; x += 8)
						{
							position = y * stride + x / 8;
							if (position >= data.Length)
							{
								break;
							}
							count = Math.Min(width - x, 8);
							for (pixel = 0; pixel < count; pixel++)
							{
								index1 = data[position] >> 7 - pixel & 1;
								pixels[y * width + x + pixel] = PaletteColor(palette, index1);
							}
						}
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Entries are four bytes, red, green, blue, alpha; index 2 reads bytes 8 to 11, and an
		/// index past the palette yields 0.
		/// </summary>
		private static int PaletteColor(byte[] palette, int index)
		{
			int offset = 4 * index;
			if (offset + 3 >= palette.Length)
			{
				return 0;
			}
			return (palette[offset + 3] << 24) + ((palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2]);
		}
	}
}
