/*
 * Converts renderer types to SkiaSharp: path operator lists become SKPath, affine matrices become
 * SKMatrix, and 1-bit masks or palette-indexed images become ARGB int surfaces. The image helpers
 * unpack the first data strip row by row. For sub-byte depths each row is padded to whole bytes,
 * and pixels are taken most significant bits first. Reads outside the data give 0, and palette
 * indices outside the table give transparent black, so short data yields pixels instead of
 * exceptions.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class SkiaConverter
	{
		internal static SKPath ToSKPath(GraphicPath path)
		{
			SKPath skPath = new SKPath();
			float currentX = 0f;
			float currentY = 0f;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			// Walks the operators in order, consuming two coordinates per point; an operator code
			// outside 0 to 5 consumes none.
			while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[operatorIndex])
				{
				case 0:
					currentX = (float)path.Points[pointIndex++];
					currentY = (float)path.Points[pointIndex++];
					skPath.MoveTo(currentX, currentY);
					break;
				case 1:
					currentX = (float)path.Points[pointIndex++];
					currentY = (float)path.Points[pointIndex++];
					skPath.LineTo(currentX, currentY);
					break;
				case 2:
				{
					float x1 = (float)path.Points[pointIndex++];
					float y1 = (float)path.Points[pointIndex++];
					float x2 = (float)path.Points[pointIndex++];
					float y2 = (float)path.Points[pointIndex++];
					float x3 = (float)path.Points[pointIndex++];
					float y3 = (float)path.Points[pointIndex++];
					skPath.CubicTo(x1, y1, x2, y2, x3, y3);
					currentX = x3;
					currentY = y3;
					break;
				}
				// This curve's first control point is the current point: at current (10,10) with
				// points 20,0,30,10 it calls CubicTo(10,10,20,0,30,10).
				case 3:
				{
					float x2 = (float)path.Points[pointIndex++];
					float y2 = (float)path.Points[pointIndex++];
					float x3 = (float)path.Points[pointIndex++];
					float y3 = (float)path.Points[pointIndex++];
					skPath.CubicTo(currentX, currentY, x2, y2, x3, y3);
					currentX = x3;
					currentY = y3;
					break;
				}
				// This curve's second control point coincides with its end point.
				case 4:
				{
					float x1 = (float)path.Points[pointIndex++];
					float y1 = (float)path.Points[pointIndex++];
					float x3 = (float)path.Points[pointIndex++];
					float y3 = (float)path.Points[pointIndex++];
					skPath.CubicTo(x1, y1, x3, y3, x3, y3);
					currentX = x3;
					currentY = y3;
					break;
				}
				case 5:
					skPath.Close();
					break;
				}
				operatorIndex++;
			}
			return skPath;
		}

		internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
		{
			// ScaleX and SkewX feed x', so M11 and M21 weight x and y for x', while M12 and M22 do
			// the same for y'. Persp2 is 1 and the unset perspective terms stay 0, keeping the
			// matrix affine.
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
			float[] array = new float[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				array[i] = (float)values[i];
			}
			return array;
		}

		internal static PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage image, byte[] color)
		{
			ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageSurface.Width;
			int height = imageSurface.Height;
			int bit = 0;
			byte[] data = imageStream.Strips[0];
			// Rows are padded to whole bytes, so width 10 gives 2 bytes per row.
			int bytesPerRow = (width + 7) / 8;
			PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(width, height);
			int[] pixels = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column += 8)
				{
					int byteIndex = row * bytesPerRow + column / 8;
					int count = Math.Min(width - column, 8);
					for (int i = 0; i < count; i++)
					{
						bit = ((GetDataByte(data, byteIndex) >> 7 - i) & 1);
						// Colour holds red, green, blue, alpha; set bits get alpha color[3], while
						// clear bits get alpha 0 with the same RGB.
						pixels[row * width + column + i] = (color[3] * bit << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}
			return surface;
		}

		internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage image)
		{
			ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageSurface.Width;
			int height = imageSurface.Height;
			int twoBitIndex = 0;
			byte[] palette = imageSurface.VisualImage.Palette;
			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(width, height);
			int[] pixels = surface.Bitmap;
			byte[] data = imageStream.Strips[0];
			int fourBitIndex = 0;
			// Depths other than 8, 4, 2 or 1 leave the surface as created.
			switch (imageSurface.VisualImage.BitsPerComponent)
			{
			case 8:
			{
				int index = 0;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						// 8-bit rows are unpadded, so the byte offset is row * width + column.
						index = GetDataByte(data, row * width + column);
						pixels[row * width + column] = GetPaletteColor(palette, index);
					}
				}
				break;
			}
			case 4:
			{
				int bytesPerRow = (width + 1) / 2;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column += 2)
					{
						int byteIndex = row * bytesPerRow + column / 2;
						int count = Math.Min(width - column, 2);
						for (int i = 0; i < count; i++)
						{
							// The high nibble comes first: i = 0 shifts by 4, i = 1 by 0.
							fourBitIndex = (GetDataByte(data, byteIndex) >> 4 * (1 - i)) & 0xF;
							pixels[row * width + column + i] = GetPaletteColor(palette, fourBitIndex);
						}
					}
				}
				break;
			}
			case 2:
			{
				int bytesPerRow = (width + 3) / 4;
				twoBitIndex = 0;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column += 4)
					{
						int byteIndex = row * bytesPerRow + column / 4;
						int count = Math.Min(width - column, 4);
						for (int i = 0; i < count; i++)
						{
							// For byte 0b11100100 the four indices are 3, 2, 1, 0.
							twoBitIndex = (GetDataByte(data, byteIndex) >> 2 * (3 - i)) & 3;
							pixels[row * width + column + i] = GetPaletteColor(palette, twoBitIndex);
						}
					}
				}
				break;
			}
			case 1:
			{
				int bytesPerRow = (width + 7) / 8;
				int count = 8;
				int bitIndex = 0;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column += 8)
					{
						int byteIndex = row * bytesPerRow + column / 8;
						count = Math.Min(width - column, 8);
						for (int i = 0; i < count; i++)
						{
							bitIndex = (GetDataByte(data, byteIndex) >> 7 - i) & 1;
							pixels[row * width + column + i] = GetPaletteColor(palette, bitIndex);
						}
					}
				}
				break;
			}
			}
			return surface;
		}

		private static int GetDataByte(byte[] data, int index)
		{
			// Out-of-range reads return 0, so truncated data maps to zero bits or palette index 0.
			if (data == null || index < 0 || index >= data.Length)
			{
				return 0;
			}
			return data[index];
		}

		private static int GetPaletteColor(byte[] palette, int index)
		{
			// Palette entries are four bytes (red, green, blue, alpha); index 2 needs bytes 8 to
			// 11, so the palette must hold at least 12.
			int offset = 4 * index;
			if (palette == null || offset < 0 || offset + 3 >= palette.Length)
			{
				return 0;
			}
			// Reorders the entry into an ARGB int with alpha in the top byte.
			return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
		}
	}
}
