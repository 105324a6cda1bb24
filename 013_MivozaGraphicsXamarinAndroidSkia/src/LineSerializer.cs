/*
 * Converts renderer data into SkiaSharp and bitmap forms. It turns GraphicPath operator and point
 * arrays into an SKPath, and a PdfMatrix into an SKMatrix. It widens double arrays to float, and
 * expands 1-bit stencil masks and 1-, 2-, 4- or 8-bit palette images into packed ARGB int
 * surfaces. Each method is static and stands alone, with no shared state.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	using System;
	using SkiaSharp;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.PdfFunctions;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	internal class LineSerializer
	{
		/// <summary>
		/// Walks the operators from OperatorsStart and consumes points in step with them: two for a
		/// move or line, six for a full curve, four for either short curve, and none for a close.
		/// </summary>
		internal static SKPath ConnectForm(GraphicPath path)
		{
			var skPath = new SKPath();
			// The current point is tracked because CurveV uses it as its first control point.
			var currentX = 0f;
			var currentY = 0f;
			float endY, control1X, control1Y, control2X, control2Y, endX;
			int pointIndex = path.PointsStart;
			int operatorIndex = path.OperatorsStart;
			while (operatorIndex < (path.OperatorsStart + path.OperatorsCount))
			{
				switch (path.Operators[operatorIndex])
				{
					case GraphicPath.Move:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						skPath.MoveTo(currentX, currentY);
						break;
					case GraphicPath.Line:
						currentX = (float)path.Points[pointIndex++];
						currentY = (float)path.Points[pointIndex++];
						skPath.LineTo(currentX, currentY);
						break;
					case GraphicPath.Curve:
						control1X = (float)path.Points[pointIndex++];
						control1Y = (float)path.Points[pointIndex++];
						control2X = (float)path.Points[pointIndex++];
						control2Y = (float)path.Points[pointIndex++];
						endX = (float)path.Points[pointIndex++];
						endY = (float)path.Points[pointIndex++];
						skPath.CubicTo(control1X, control1Y, control2X, control2Y, endX, endY);
						currentX = endX;
						currentY = endY;
						break;
					case GraphicPath.CurveV:
						control2X = (float)path.Points[pointIndex++];
						control2Y = (float)path.Points[pointIndex++];
						endX = (float)path.Points[pointIndex++];
						endY = (float)path.Points[pointIndex++];
						// The first control point is the current point.
						skPath.CubicTo(currentX, currentY, control2X, control2Y, endX, endY);
						currentX = endX;
						currentY = endY;
						break;
					case GraphicPath.CurveY:
						control1X = (float)path.Points[pointIndex++];
						control1Y = (float)path.Points[pointIndex++];
						endX = (float)path.Points[pointIndex++];
						endY = (float)path.Points[pointIndex++];
						// The second control point repeats the end point.
						skPath.CubicTo(control1X, control1Y, endX, endY, endX, endY);
						currentX = endX;
						currentY = endY;
						break;
					case GraphicPath.Close:
						skPath.Close();
						break;
				}
				operatorIndex++;
			}
			return skPath;
		}

		/// <summary>
		/// SkewX multiplies y in Skia's x' = ScaleX·x + SkewX·y + TransX, so M21 is the term that
		/// feeds y into x'. Persp2 = 1, with Persp0 and Persp1 left at zero, keeps the matrix
		/// affine.
		/// </summary>
		internal static SKMatrix ShowDomain(PdfMatrix matrix)
		{
			return new SKMatrix()
			{
				Persp2 = 1,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,
				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY,
			};
		}

		internal static float[] JoinImage(double[] values)
		{
			var result = new float[values.Length];
			for (int index = 0; (index < values.Length); index++)
			{
				result[index] = (float)values[index];
			}
			return result;
		}

		/// <summary>
		/// Treats the first strip as a 1-bit mask, read most significant bit first. A set bit gives
		/// alpha color[3], and a clear bit gives alpha 0. Red, green and blue come from color[0..2]
		/// for every pixel. Only strip 0 is read, so the whole mask must be in it.
		/// </summary>
		internal static PdfArgbRenderingSurface<int> ReduceOutline(GraphicImage image, byte[] color)
		{
			var surface = image.Image as ImageRenderingSurface;
			var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
			int width = surface.Width;
			int height = surface.Height;
			int bit, x, y, byteIndex, count, value;
			byte[] data = imageStream.Strips[0];
			// Rows are padded to whole bytes, so a width of 10 gives a stride of 2.
			int stride = (width + 7) / 8;
			var result = new PdfArgbRenderingSurface<int>(width, height);
			int[] pixels = result.Bitmap;
			for (y = 0; y < height; y++)
			{
				for (x = 0; x < width; x += 0x8)
				{
					byteIndex = y * stride + x / 8;
					for (count = Math.Min(width - x, 8), bit = 0; bit < count; bit++)
					{
						value = (data[byteIndex] >> (7 - bit)) & 1;
						// Packs the pixel as A<<24 | R<<16 | G<<8 | B. Multiplication binds
						// tighter than the shift, so the alpha is computed first.
						pixels[y * width + x + bit] = (color[3] * value << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Expands palette indices into ARGB pixels. Each palette entry is four bytes, in the order
		/// red, green, blue, alpha. Any bit depth other than 8, 4, 2 or 1 matches no case and
		/// returns the surface as constructed.
		/// </summary>
		internal static PdfArgbIntRenderingSurface ConnectServer(GraphicImage image)
		{
			var surface = image.Image as ImageRenderingSurface;
			var imageStream = surface.VisualImage.ImageStream as PdfImageStream;
			int width = surface.Width;
			int height = surface.Height;
			int bit, x, y, byteIndex, stride, count;
			byte[] palette = surface.VisualImage.Palette;
			var result = new PdfArgbIntRenderingSurface(width, height);
			int[] pixels = result.Bitmap;
			byte[] data = imageStream.Strips[0];
			int paletteIndex;
			switch (surface.VisualImage.BitsPerComponent)
			{
				case 8:
					for (y = 0; y < height; y++)
					{
						for (x = 0; x < width; x++)
						{
							// At 8 bits there is one index per byte with no row padding, so the
							// stride is the width.
							paletteIndex = data[y * width + x];
							pixels[y * width + x] = (palette[4 * paletteIndex + 3] << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + palette[4 * paletteIndex + 2];
						}
					}
					break;
				case 4:
					// Two pixels share a byte, so a width of 5 gives a stride of 3.
					stride = (width + 1) / 2;
					for (y = 0; y < height; y++)
					{
						for (x = 0; x < width; x += 2)
						{
							byteIndex = y * stride + x / 2;
							count = Math.Min(width - x, 2);
							for (bit = 0; bit < count; bit++)
							{
								// The high nibble holds the first pixel: bit 0 shifts by 4, and
								// bit 1 shifts by 0.
								paletteIndex = data[byteIndex] >> 4 * (1 - bit) & 0xF;
								pixels[y * width + x + bit] = (palette[4 * paletteIndex + 3] << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + palette[4 * paletteIndex + 2];
							}
						}
					}
					break;
				case 2:
					stride = (width + 3) / 4;
					for (y = 0; y < height; y++)
					{
						for (x = 0; x < width; x += 0x4)
						{
							byteIndex = y * stride + x / 4;
							count = Math.Min(width - x, 0x4);
							for (bit = 0; bit < count; bit++)
							{
								// The first pixel sits in the top two bits. Shifts of 6, 4, 2 and
								// 0 pick pixels 0 to 3.
								paletteIndex = data[byteIndex] >> 2 * (3 - bit) & 3;
								pixels[y * width + x + bit] = (palette[4 * paletteIndex + 3] << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + palette[4 * paletteIndex + 2];
							}
						}
					}
					break;
				case 1:
					stride = (width + 7) / 8;
					for (y = 0; y < height; y++)
					{
						for (x = 0; x < width; x += 0x8)
						{
							byteIndex = y * stride + x / 8;
							count = Math.Min(width - x, 0x8);
							for (bit = 0; bit < count; bit++)
							{
								// Pixels are read most significant bit first, giving index 0 or 1
								// into a two-entry palette.
								paletteIndex = data[byteIndex] >> (7 - bit) & 1;
								pixels[y * width + x + bit] = (palette[4 * paletteIndex + 3] << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + palette[4 * paletteIndex + 2];
							}
						}
					}
					break;
			}
			return result;
		}
	}
}
