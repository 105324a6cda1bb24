using System;

using SkiaSharp;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal
	#if MIVOZA_INTERNALS_VISIBLE
	public
	#endif
	class
	SkiaHelper
	{
		internal static SKPath ToSKPath(GraphicPath path)
		{
			SKPath skPath = new SKPath();
			float currentX = 0;
			float currentY = 0;
			float x1, y1, x2, y2, x3, y3;
			int pointIndex = path.PointsStart;
			for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
			{
				switch (path.Operators[operatorIndex])
				{
				// moveTo
				case 0:
					currentX = (float) path.Points[pointIndex++];
					currentY = (float) path.Points[pointIndex++];
					skPath.MoveTo(currentX, currentY);
					break;
				// LineTo
				case 1:
					currentX = (float) path.Points[pointIndex++];
					currentY = (float) path.Points[pointIndex++];
					skPath.LineTo(currentX, currentY);
					break;
				// Curve3
				case 2:
					x1 = (float) path.Points[pointIndex++];
					y1 = (float) path.Points[pointIndex++];
					x2 = (float) path.Points[pointIndex++];
					y2 = (float) path.Points[pointIndex++];
					x3 = (float) path.Points[pointIndex++];
					y3 = (float) path.Points[pointIndex++];
					skPath.CubicTo(x1, y1, x2, y2, x3, y3);
					currentX = x3;
					currentY = y3;
					break;
				// Curve2
				case 3:
					x2 = (float) path.Points[pointIndex++];
					y2 = (float) path.Points[pointIndex++];
					x3 = (float) path.Points[pointIndex++];
					y3 = (float) path.Points[pointIndex++];
					skPath.CubicTo(currentX, currentY, x2, y2, x3, y3);
					currentX = x3;
					currentY = y3;
					break;
				// Curve1
				case 4:
					x1 = (float) path.Points[pointIndex++];
					y1 = (float) path.Points[pointIndex++];
					x3 = (float) path.Points[pointIndex++];
					y3 = (float) path.Points[pointIndex++];
					skPath.CubicTo(x1, y1, x3, y3, x3, y3);
					currentX = x3;
					currentY = y3;
					break;
				// Close
				case 5:
					skPath.Close();
					break;
				}
			}
			return skPath;
		}

		internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
		{
			return new SKMatrix { Persp2 = 1, ScaleX = (float) matrix.M11, SkewX = (float) matrix.M21, SkewY = (float) matrix.M12, ScaleY = (float) matrix.M22, TransX = (float) matrix.TX, TransY = (float) matrix.TY };
		}

		internal static float[] ToFloatArray(double[] values)
		{
			float[] result = new float[values.Length];

			for(int i = 0; i < values.Length; i++)
			{
				result[i] = (float) values[i];
			}

			return result;
		}

		internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
		{
			ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageSurface.Width;
			int height = imageSurface.Height;

			int bit, x, y, index, count, value;
			byte[] data = imageStream.Strips[0];

			int bytesPerRow = (width + 7) / 8;

			PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(width, height);

			int[] pixels = surface.Bitmap;

			int rows = AvailableRows(data.Length, bytesPerRow, height);

			for (y = 0; y < rows; y++)
			{
				for (x = 0; x < width; x += 8)
				{
					index = y * bytesPerRow + x / 8;
					for (count = System.Math.Min(width - x, 8), bit = 0; bit < count; bit++)
					{
						value = data[index] >> (7 - bit) & 1; // 1 bit per component
						pixels[y * width + x + bit] = (color[3] * value << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return surface;
		}

		internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
		{
			ImageRenderingSurface imageSurface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageSurface.Width;
			int height = imageSurface.Height;

			int bit, x, y, index, bytesPerRow, count, rows;

			byte[] palette = imageSurface.VisualImage.Palette;

			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(width, height);

			int[] pixels = surface.Bitmap;

			byte[] data = imageStream.Strips[0];

			int nibble, value;

			switch (imageSurface.VisualImage.BitsPerComponent)
			{
			    default:
			        break;
			    case 8:
		            rows = AvailableRows(data.Length, width, height);
		            for(y = 0; y < rows; y++)
		            {
		                for (x = 0; x < width; x++)
		                {
		                    index = data[y * width + x];
		                    pixels[y * width + x] = PaletteColor(palette, index);
		                }
		            }
			        break;
			    case 4:
		            bytesPerRow = (width + 1) / 2;
		            nibble = 0;
		            rows = AvailableRows(data.Length, bytesPerRow, height);
		            for (y = 0; y < rows; y++)
		            {
		                for (x = 0; x < width; x += 2)
		                {
		                    index = y * bytesPerRow + x / 2;
		                    for (count = System.Math.Min(width - x, 2), bit = 0; bit < count; bit++)
		                    {
		                        nibble = data[index] >> (4 * (1 - bit)) & 0xf; // 4 bits per component
		                        pixels[y * width + x + bit] = PaletteColor(palette, nibble);
		                    }
		                }
		            }
		            break;
			    case 2:
		            bytesPerRow = (width + 3) / 4;
		            value = 0;
		            rows = AvailableRows(data.Length, bytesPerRow, height);
		            for (y = 0; y < rows; y++)
		            {
		                for (x = 0; x < width; x += 4)
		                {
		                    index = y * bytesPerRow + x / 4;
		                    for (count = System.Math.Min(width - x, 4), bit = 0; bit < count; bit++)
		                    {
		                        value = data[index] >> (2 * (3 - bit)) & 3; // 2 bits per component
		                        pixels[y * width + x + bit] = PaletteColor(palette, value);
		                    }
		                }
		            }
			        break;
			    case 1:
		            bytesPerRow = (width + 7) / 8;
			        int pixelsInByte = 8;
		            value = 0;
		            rows = AvailableRows(data.Length, bytesPerRow, height);
		            for (y = 0; y < rows; y++)
		            {
		                for (x = 0; x < width; x += 8)
		                {
		                    index = y * bytesPerRow + x / 8;
		                    pixelsInByte = System.Math.Min(width - x, 8);
		                    for (bit = 0; bit < pixelsInByte; bit++)
		                    {
		                        value = data[index] >> (7 - bit) & 1; // 1 bit per component
		                        pixels[y * width + x + bit] = PaletteColor(palette, value);
		                    }
		                }
		            }
			        break;
			}

			return surface;
		}

		private static int AvailableRows(int dataLength, int bytesPerRow, int height)
		{
			return bytesPerRow > 0 ? System.Math.Min(height, dataLength / bytesPerRow) : 0;
		}

		private static int PaletteColor(byte[] palette, int index)
		{
			int offset = 4 * index;
			if (offset < 0 || offset + 3 >= palette.Length)
			{
				return 0;
			}
			return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
		}
	}
}
