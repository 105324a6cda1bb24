/*
 * Turns PDF graphics objects into the forms Skia draws with. It maps a PDF matrix to an SKMatrix
 * and converts double arrays to float arrays. It also unpacks the first strip of an image into a
 * 32-bit ARGB surface: a 1-bit stencil mask is painted with a single color, and an indexed image
 * of 1, 2, 4 or 8 bits per pixel is looked up in a 4-byte RGBA palette.
 */
using System;

using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
	partial class PaneDictionary
	{
		internal static SKMatrix DeleteMenu(PdfMatrix matrix)
		{
			// The matrix maps x' = M11*x + M21*y + TX, so M21 becomes SkewX and M12 becomes SkewY;
			// Persp2 = 1 keeps the bottom row affine.
			return new SKMatrix() { Persp2 = 1, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
		}


		internal static float[] FindCondition(double[] values)
		{
			float[] v = new float[values.Length];
			for (int n = 0; n < values.Length; n++)
			{
				v[n] = (float)values[n];
			}
			return v;
		}


		/// <summary>
		/// color holds R, G, B, A. A set bit gives alpha color[3], and a clear bit gives alpha 0
		/// with the same RGB.
		/// </summary>
		internal static PdfArgbRenderingSurface<Int32> SaveQueue(GraphicImage image, byte[] color)
		{
			ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			Int32 width = imageSurface.Width;
			Int32 height = imageSurface.Height;
			byte[] bitmap = imageStream.Strips[0];
			// Rows are padded to whole bytes: a width of 10 takes 2 bytes per row, and only 2 bits
			// of the second byte are used.
			Int32 sep = (width + 7) / 8;
			PdfArgbRenderingSurface<Int32> maskBmp = new PdfArgbRenderingSurface<Int32>(width, height);
			Int32[] p = maskBmp.Bitmap;
			Int32 bit, col, index, xs, b;
			for (Int32 row = 0; row < height; row++)
			{
				col = 0;
				while (col < width)
				{
					index = row * sep + col / 8;
					// If the strip is shorter than expected, the rest of the row stays unwritten.
					if (index >= bitmap.Length)
						break;
					xs =  Math.Min(width - col, 8);
					for (bit = 0; bit < xs; ++bit)
					{
						b = (bitmap[index] >> (7 - bit)) & 0x01;
						p[row * width + col + bit] = color[3] * b << 24 | color[0] << 16 | color[1] << 8 | color[2];
					}
					col += 8;
				}
			}

			return maskBmp;
		}


		/// <summary>
		/// Only depths of 8, 4, 2 and 1 are unpacked; any other depth returns the surface without
		/// writing to it.
		/// </summary>
		internal static PdfArgbIntRenderingSurface InsertAspect(GraphicImage image)
		{
			ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			Int32 width = imageSurface.Width;
			Int32 height = imageSurface.Height;
			byte[] palette = imageSurface.VisualImage.Palette;

			PdfArgbIntRenderingSurface target = new PdfArgbIntRenderingSurface(width, height);
			Int32[] data = target.Bitmap;

			byte[] bitmap = imageStream.Strips[0];
			Int32 val;

			switch (imageSurface.VisualImage.BitsPerComponent)
			{
				// 8-bit data has one byte per pixel and no row padding, so the index is just row *
				// width + col.
				case 8:
					Int32 index;
					int row, col;
					for (row = 0; row < height; row++)
					{
						for (col = 0; col < width; col++)
						{
							if (row * width + col >= bitmap.Length)
								break;
							index = bitmap[row * width + col];
							data[row * width + col] = PaletteArgb(palette, index);
						}
					}
					break;
				case 4:
					Int32 xt, val2;
					// Two pixels per byte, with rows padded: a width of 5 takes 3 bytes per row.
					Int32 sep = (width + 1) / 2;
					val = 0;
					for (row = 0; row < height; row++)
					{
						for (col = 0; col < width; col += 2)
						{
							index = row * sep + col / 2;
							if (index >= bitmap.Length)
								break;
							xt = Math.Min(width - col, 2);
							for (Int32 bit = 0; bit < xt; ++bit)
							{
								// The high nibble holds the left pixel: bit 0 shifts by 4 and bit
								// 1 by 0.
								val = (bitmap[index] >> (4 * (1 - bit))) & 0x0F;
								data[row * width + col + bit] = PaletteArgb(palette, val);
							}
						}
					}
					break;
				case 2:
					sep = (width + 3) / 4;
					val2 = 0;
					for (row = 0; row < height; row++)
					{
						for (col = 0; col < width; col += 4)
						{
							index = row * sep + col / 4;
							if (index >= bitmap.Length)
								break;
							xt = Math.Min(width - col, 4);
							for (Int32 bit = 0; bit < xt; ++bit)
							{
								// The leftmost of the four pixels sits in the top two bits, so the
								// shifts are 6, 4, 2 and 0.
								val2 = (bitmap[index] >> (2 * (3 - bit))) & 0x03;
								data[row * width + col + bit] = PaletteArgb(palette, val2);
							}
						}
					}
					break;
				case 1:
					sep = (width + 7) / 8;
					xt = 8;
					Int32 b = 0;
					for (row = 0; row < height; row++)
					{
						for (col = 0; col < width; col += 8)
						{
							index = row * sep + col / 8;
							if (index >= bitmap.Length)
								break;
							xt = Math.Min(width - col, 8);
							for (Int32 bit = 0; bit < xt; ++bit)
							{
								b = (bitmap[index] >> (7 - bit)) & 0x01;
								data[row * width + col + bit] = PaletteArgb(palette, b);
							}
						}
					}
					break;
			}
			return target;
		}


		/// <summary>
		/// Each palette entry is 4 bytes in R, G, B, A order: index 2 reads bytes 8 to 11. An index
		/// outside the palette gives 0, which is transparent black.
		/// </summary>
		private static Int32 PaletteArgb(byte[] palette, Int32 index)
		{
			Int32 i = 4 * index;
			if (i < 0 || i + 3 >= palette.Length)
				return 0;
			return palette[i + 3] << 24 | palette[i] << 16 | palette[i + 1] << 8 | palette[i + 2];
		}
	}
}
