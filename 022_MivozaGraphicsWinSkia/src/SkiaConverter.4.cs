/*
 * Converts drawing data into SkiaSharp paths and matrices and builds ARGB surfaces for mask and
 * indexed images. ToSKPath walks the path operators in order and pulls coordinates from the point
 * array in step with them. ToSKMatrix maps a PDF affine matrix onto the affine part of an
 * SKMatrix. CreateMaskSurface and CreateIndexedSurface unpack the first strip of an image stream
 * row by row, where each row is padded to whole bytes. If the strip runs short, they return the
 * surface filled up to that point.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using SkiaSharp;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Win.Skia
{
	class SkiaConverter
	{
		public SkiaConverter()
		{
		}

		internal static SKPath ToSKPath(GraphicPath path)
		{
			SKPath skPath = new SKPath();
			float currentX = 0;
			float currentY = 0;
			float x1, y1, x2, y2, x3, y3;
			// The point cursor advances only for operators that consume coordinates, so it stays
			// in step with the operator list; unknown operators take no points.
			int pointIndex = path.PointsStart;

			for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
			{
				switch (path.Operators[operatorIndex])
				{
					case GraphicOperators.MoveTo:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						skPath.MoveTo(currentX, currentY);
						break;
					case GraphicOperators.LineTo:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						skPath.LineTo(currentX, currentY);
						break;
					case GraphicOperators.BezierCurve1:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						skPath.CubicTo(x1, y1, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					// The current point becomes the first control point, so it must be tracked
					// after every operator that moves it.
					case GraphicOperators.BezierCurve2:
						x2 = (float)path.Points[pointIndex++];
						y2 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						skPath.CubicTo(currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case GraphicOperators.BezierCurve3:
						x1 = (float)path.Points[pointIndex++];
						y1 = (float)path.Points[pointIndex++];
						x3 = (float)path.Points[pointIndex++];
						y3 = (float)path.Points[pointIndex++];
						// The end point is reused as the second control point.
						skPath.CubicTo(x1, y1, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case GraphicOperators.CloseSubpath:
						skPath.Close();
						break;
				}
			}
			return skPath;
		}

		/// <summary>
		/// PDF M21 and M12 become the skews, and Persp2 = 1 makes the matrix affine, with the other
		/// perspective terms left at zero.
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
				TransY = (float)matrix.TY,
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
			ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
			PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;
			// One bit per pixel, most significant bit first, with rows padded to a byte: width 10
			// gives 2 bytes per row.
			int bytesPerRow = (width + 7) / 8;
			PdfArgbRenderingSurface<int> pdfArgbRenderingSurface = new PdfArgbRenderingSurface<int>(width, height);
			int[] bitmap = pdfArgbRenderingSurface.Bitmap;
			
			byte[] strips = pdfImageStream.Strips[0];
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j += 8)
				{
					int byteIndex = i * bytesPerRow + (j / 8);
					if (byteIndex >= strips.Length)
					{
						return pdfArgbRenderingSurface;
					}
					// The last byte of a row may hold fewer than 8 pixels: width 10 gives 8, then
					// 2.
					int count = Math.Min(width - j, 8);
					for (int k = 0; k < count; k++)
					{
						int bit = (strips[byteIndex] >> 7 - k) & 1;
						// RGB comes from color[0..2] for every pixel, but alpha color[3] is
						// applied only where the bit is 1, so cleared bits become fully
						// transparent.
						bitmap[i * width + j + k] = (int)((color[3] * bit << 24) + (color[0] << 16) + (color[1] << 8) + color[2]);
					}
				}
			}
			return pdfArgbRenderingSurface;
		}

		internal static PdfArgbIntRenderingSurface CreateIndexedSurface(GraphicImage image)
		{
			ImageRenderingSurface imageRenderingSurface = image.Image as ImageRenderingSurface;
			PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
			int width = imageRenderingSurface.Width;
			int height = imageRenderingSurface.Height;
			byte[] palette = imageRenderingSurface.VisualImage.Palette;
			PdfArgbIntRenderingSurface pdfArgbIntRenderingSurface = new PdfArgbIntRenderingSurface(width, height);
			int[] bitmap = pdfArgbIntRenderingSurface.Bitmap;
			byte[] strips = pdfImageStream.Strips[0];
			int bitsPerComponent = imageRenderingSurface.VisualImage.BitsPerComponent;
			// Only 1, 2, 4 and 8 bits per index are unpacked; any other depth returns the surface
			// untouched.
			switch (bitsPerComponent)
			{
				case 1:
				case 2:
				case 4:
				case 8:
					int pixelsPerByte = 8 / bitsPerComponent;
					int bytesPerRow = (width + pixelsPerByte - 1) / pixelsPerByte;
					int indexMask = (1 << bitsPerComponent) - 1;
					for (int i = 0; i < height; i++)
					{
						for (int j = 0; j < width; j++)
						{
							// Pixels are packed high bits first: with 2 bits, pixel j = 5 sits in
							// byte 1 of the row at shift 2 * (3 - 1) = 4.
							int shift = bitsPerComponent * (pixelsPerByte - 1 - j % pixelsPerByte);
							int byteIndex = i * bytesPerRow + j / pixelsPerByte;
							if (byteIndex >= strips.Length)
							{
								return pdfArgbIntRenderingSurface;
							}
							int index = (strips[byteIndex] >> shift) & indexMask;
							// Indices with no full 4-byte palette entry are skipped, and the pixel
							// keeps whatever the surface held.
							if (4 * index + 3 >= palette.Length)
							{
								continue;
							}
							// Palette entries are read as R, G, B, A and packed into ARGB order.
							bitmap[i * width + j] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
						}
					}
					break;
			}
			return pdfArgbIntRenderingSurface;
		}
	}
}
