/*
 * Converts path, matrix, number and image data into SkiaSharp objects or ARGB pixel buffers for
 * drawing. Paths are rebuilt from a list of operator codes that consume coordinates from a shared
 * point array. Packed 1, 2, 4 or 8-bit image rows are unpacked most significant bits first into
 * 32-bit ARGB ints. Two helpers return 0 instead of throwing, so short data reads as zero bits and
 * a bad palette index gives a zero pixel.
 */
using System;
using System.Linq;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Win.Skia
{
	internal class SkiaConverter
	{
		/// <summary>
		/// Codes 0 and 1 are move and line, 5 is close, and 2 to 4 are cubic curves taking 6, 4 and
		/// 4 coordinates; x and y track the current point for code 3. Unknown codes consume no
		/// points.
		/// </summary>
		internal static SKPath ToSKPath(GraphicPath path)
		{
			SKPath skpath = new SKPath();
			float x = 0f;
			float y = 0f;
			int pointIndex = path.PointsStart;
			for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
			{
				switch (path.Operators[i])
				{
				case 0:
					x = (float)path.Points[pointIndex++];
					y = (float)path.Points[pointIndex++];
					skpath.MoveTo(x, y);
					break;
				case 1:
					x = (float)path.Points[pointIndex++];
					y = (float)path.Points[pointIndex++];
					skpath.LineTo(x, y);
					break;
				case 2:
				{
					float x1 = (float)path.Points[pointIndex++];
					float y1 = (float)path.Points[pointIndex++];
					float x2 = (float)path.Points[pointIndex++];
					float y2 = (float)path.Points[pointIndex++];
					float x3 = (float)path.Points[pointIndex++];
					float y3 = (float)path.Points[pointIndex++];
					skpath.CubicTo(x1, y1, x2, y2, x3, y3);
					x = x3;
					y = y3;
					break;
				}
				case 3:
				{
					float x2 = (float)path.Points[pointIndex++];
					float y2 = (float)path.Points[pointIndex++];
					float x3 = (float)path.Points[pointIndex++];
					float y3 = (float)path.Points[pointIndex++];
					// The first control point is the current point, so only the second control
					// point and the end point are stored.
					skpath.CubicTo(x, y, x2, y2, x3, y3);
					x = x3;
					y = y3;
					break;
				}
				case 4:
				{
					float x1 = (float)path.Points[pointIndex++];
					float y1 = (float)path.Points[pointIndex++];
					float x3 = (float)path.Points[pointIndex++];
					float y3 = (float)path.Points[pointIndex++];
					// The second control point coincides with the end point.
					skpath.CubicTo(x1, y1, x3, y3, x3, y3);
					x = x3;
					y = y3;
					break;
				}
				case 5:
					skpath.Close();
					break;
				}
			}
			return skpath;
		}
		
		internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
		{
			// M21 multiplies y in the x result, hence SkewX; Persp0 and Persp1 stay zero and
			// Persp2 is 1, so Skia treats the matrix as affine.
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
		
		/// <summary>
		/// Narrows each element, losing any precision beyond float.
		/// </summary>
		internal static float[] ToFloatArray(double[] values)
		{
			float[] array = new float[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				array[i] = (float)values[i];
			}
			return array;
		}
		
		/// <summary>
		/// Unpacks a 1-bit mask: every pixel takes RGB from bytes 0 to 2 of backgroundColorBytes,
		/// and alpha from byte 3 when its bit is 1, otherwise alpha 0.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] backgroundColorBytes)
		{
			ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
			PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;
			byte[] data = pdfImageStream.Strips[0];
			// Rows are padded to whole bytes: width 10 gives stride 2, and pixel 9 of a row reads
			// bit 6 of that row's second byte.
			int stride = (width + 7) / 8;
			PdfArgbRenderingSurface<int> pdfArgbRenderingSurface = new PdfArgbRenderingSurface<int>(width, height);
			int[] bitmap = pdfArgbRenderingSurface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j += 8)
				{
					int byteIndex = i * stride + j / 8;
					int count = Math.Min(width - j, 8);
					for (int k = 0; k < count; k++)
					{
						int bit = (int)(ByteAt(data, byteIndex) >> 7 - k & 1);
						int pixelIndex = i * width + j + k;
						// Alpha is multiplied by the bit, so a zero bit clears only the alpha
						// byte.
						bitmap[pixelIndex] = ((int)backgroundColorBytes[3] * bit << 24) + ((int)backgroundColorBytes[0] << 16) + ((int)backgroundColorBytes[1] << 8) + (int)backgroundColorBytes[2];
					}
				}
			}
			return pdfArgbRenderingSurface;
		}
		
		/// <summary>
		/// Expands palette indices at 1, 2, 4 or 8 bits per pixel into ARGB; any other depth leaves
		/// the bitmap as allocated.
		/// </summary>
		internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
		{
			ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
			PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;
			byte[] palette = imageRenderingSurface.VisualImage.Palette;
			PdfArgbIntRenderingSurface pdfArgbIntRenderingSurface = new PdfArgbIntRenderingSurface(width, height);
			int[] bitmap = pdfArgbIntRenderingSurface.Bitmap;
			byte[] data = pdfImageStream.Strips[0];
			int bitsPerComponent = imageRenderingSurface.VisualImage.BitsPerComponent;
			if (bitsPerComponent != 1)
			{
				if (bitsPerComponent != 4)
				{
					if (bitsPerComponent != 8)
					{
						if (bitsPerComponent == 2)
						{
							// Four 2-bit indices per byte, the first pixel in the top two bits.
							int stride = (width + 3) / 4;
							int index = 0;
							for (int i = 0; i < height; i++)
							{
								for (int j = 0; j < width; j += 4)
								{
									int byteIndex = i * stride + j / 4;
									int count = Math.Min(width - j, 4);
									for (int k = 0; k < count; k++)
									{
										index = (int)(ByteAt(data, byteIndex) >> 2 * (3 - k) & 3);
										int pixelIndex = i * width + j + k;
										bitmap[pixelIndex] = PaletteColor(palette, index);
									}
								}
							}
						}
					}
					else
					{
						for (int i = 0; i < height; i++)
						{
							for (int j = 0; j < width; j++)
							{
								// 8-bit rows have no padding, so the stride is the width.
								int byteIndex = i * width + j;
								int index = (int)ByteAt(data, byteIndex);
								int pixelIndex = i * width + j;
								bitmap[pixelIndex] = PaletteColor(palette, index);
							}
						}
					}
				}
				else
				{
					int stride = (width + 1) / 2;
					int index = 0;
					for (int i = 0; i < height; i++)
					{
						for (int j = 0; j < width; j += 2)
						{
							int byteIndex = i * stride + j / 2;
							int count = Math.Min(width - j, 2);
							for (int k = 0; k < count; k++)
							{
								// A byte 0xAB gives index 10 for the first pixel and 11 for the
								// second.
								index = (int)(ByteAt(data, byteIndex) >> 4 * (1 - k) & 15);
								int pixelIndex = i * width + j + k;
								bitmap[pixelIndex] = PaletteColor(palette, index);
							}
						}
					}
				}
			}
			else
			{
				int stride = (width + 7) / 8;
				int count = 8;
				int index = 0;
				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j += 8)
					{
						int byteIndex = i * stride + j / 8;
						count = Math.Min(width - j, 8);
						for (int k = 0; k < count; k++)
						{
							index = (int)(ByteAt(data, byteIndex) >> 7 - k & 1);
							int pixelIndex = i * width + j + k;
							bitmap[pixelIndex] = PaletteColor(palette, index);
						}
					}
				}
			}
			return pdfArgbIntRenderingSurface;
		}
		
		private static byte ByteAt(byte[] data, int index)
		{
			// Out-of-range reads yield 0, so truncated data decodes as index 0 or a clear bit.
			return (data != null && index >= 0 && index < data.Length) ? data[index] : (byte)0;
		}
		
		/// <summary>
		/// Palette entries take 4 bytes each; bytes 0, 1 and 2 go to bits 16, 8 and 0, and byte 3
		/// becomes alpha. An index past the palette gives 0.
		/// </summary>
		private static int PaletteColor(byte[] palette, int index)
		{
			int offset = 4 * index;
			if (palette == null || offset < 0 || offset + 3 >= palette.Length)
			{
				return 0;
			}
			return ((int)palette[offset + 3] << 24) + ((int)palette[offset] << 16) + ((int)palette[offset + 1] << 8) + (int)palette[offset + 2];
		}
	}
}
