/*
 * Converts renderer paths, matrices, double arrays and images into SkiaSharp types or ARGB integer
 * surfaces. The methods are static and share no state. The image methods read the first strip of
 * the image stream and write one packed ARGB int per pixel, row by row.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class SkiaConverter
	{
		/// <summary>
		/// Each operator code consumes its own number of coordinates from a running point index
		/// that starts at PointsStart, so points and operators must line up. Codes outside 0 to 5
		/// consume nothing.
		/// </summary>
		internal static SkiaSharp.SKPath ToSkPath(MivaFen.Rendering.Core.GraphicPath path)
		{
			SkiaSharp.SKPath skPath = new SkiaSharp.SKPath();
			float currentX = 0;
			float currentY = 0;
			float control1X;
			float control1Y;
			float control2X;
			float control2Y;
			float endX;
			float endY;
			int pointIndex = path.PointsStart;
			for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
			{
				switch (path.Operators[operatorIndex])
				{
					case 0:
						{
							currentX = (float)path.Points[pointIndex++];
							currentY = (float)path.Points[pointIndex++];

							skPath.MoveTo(currentX, currentY);
							break;
						}
					case 1:
						{
							currentX = (float)path.Points[pointIndex++];
							currentY = (float)path.Points[pointIndex++];

							skPath.LineTo(currentX, currentY);
							break;
						}
					case 2:
						{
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
						}
					// Only the second control and the end point are stored; the current point
					// tracked by the other cases serves as the first control.
					case 3:
						{
							control2X = (float)path.Points[pointIndex++];
							control2Y = (float)path.Points[pointIndex++];
							endX = (float)path.Points[pointIndex++];
							endY = (float)path.Points[pointIndex++];

							skPath.CubicTo(currentX, currentY, control2X, control2Y, endX, endY);
							currentX = endX;
							currentY = endY;
							break;
						}
					// The end point is repeated as the second control, giving a curve with one
					// stored control point.
					case 4:
						{
							control1X = (float)path.Points[pointIndex++];
							control1Y = (float)path.Points[pointIndex++];
							endX = (float)path.Points[pointIndex++];
							endY = (float)path.Points[pointIndex++];

							skPath.CubicTo(control1X, control1Y, endX, endY, endX, endY);
							currentX = endX;
							currentY = endY;
							break;
						}
					case 5:
						{
							skPath.Close();
							break;
						}
				}
			}

			return skPath;
		}

		/// <summary>
		/// Skia computes x' = ScaleX*x + SkewX*y + TransX and y' = SkewY*x + ScaleY*y + TransY, so
		/// M21 goes to SkewX and M12 to SkewY. The perspective row stays 0, 0, 1, which keeps the
		/// transform affine.
		/// </summary>
		internal static SkiaSharp.SKMatrix ToSkMatrix(MivaFen.Graphics.PdfMatrix matrix)
		{
			return new SkiaSharp.SKMatrix()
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

		internal static float[] ToFloatArray(double[] values)
		{
			float[] result = new float[values.Length];
			for (int index = 0; index < values.Length; index++)
			{
				result[index] = (float)values[index];
			}

			return result;
		}

		/// <summary>
		/// Builds a surface from a 1-bit mask read most significant bit first. Every pixel takes
		/// color[0..2] as red, green and blue; set bits use color[3] as alpha and clear bits get
		/// alpha 0. For example, color {255, 0, 0, 128} turns a set bit into 0x80FF0000.
		/// </summary>
		internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> CreateMaskSurface(MivaFen.Rendering.Core.GraphicImage image, byte[] color)
		{
			MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface imageSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
			MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
			int width = imageSurface.Width;
			int height = imageSurface.Height;
			byte[] maskData = imageStream.Strips[0];
			// Rows start on byte boundaries: width 10 gives a stride of 2 bytes, leaving the last
			// 6 bits of each row unused.
			int stride = (width + 7) / 8;
			MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> result = new MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);

			int[] pixels = result.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x = x + 8)
				{
					int byteIndex = y * stride + x / 8;
					// If the data is shorter than the image, the rest of this row is skipped and
					// its pixels keep whatever the new surface held.
					if (byteIndex >= maskData.Length)
					{
						break;
					}

					int bitCount = System.Math.Min(width - x, 8);
					for (int bit = 0; bit < bitCount; bit++)
					{
						int bitValue = (maskData[byteIndex] >> (7 - bit)) & 1;
						pixels[y * width + x + bit] = (color[3] * bitValue << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Expands 1, 2, 4 or 8-bit palette indices into ARGB pixels through GetPaletteColor; other
		/// bit depths leave the surface as created. Packed depths are read most significant bits
		/// first with byte-padded rows, while 8-bit data has one byte per pixel and no padding.
		/// </summary>
		internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface CreateIndexedSurface(MivaFen.Rendering.Core.GraphicImage image)
		{
			MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface imageSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
			MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
			int width = imageSurface.Width;
			int height = imageSurface.Height;
			byte[] palette = imageSurface.VisualImage.Palette;
			MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface result = new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);
			int[] pixels = result.Bitmap;
			byte[] data = imageStream.Strips[0];
			int nibbleIndex;
			int pairIndex;
			int bitIndex;

			int bitsPerComponent = imageSurface.VisualImage.BitsPerComponent;
			switch (bitsPerComponent)
			{
				case 1:
					{
						int stride = (width + 7) / 8;
						int count = 8;
						bitIndex = 0;

						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x = x + 8)
							{
								int byteIndex = y * stride + x / 8;
								if (byteIndex >= data.Length)
								{
									break;
								}
								count = System.Math.Min(width - x, 8);
								for (int position = 0; position < count; position++)
								{
									bitIndex = (data[byteIndex] >> (7 - position)) & 1;
									pixels[y * width + x + position] = GetPaletteColor(palette, bitIndex);
								}
							}
						}


						break;
					}
				case 2:
					{
						int stride = (width + 3) / 4;
						pairIndex = 0;

						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x = x + 4)
							{
								int byteIndex = y * stride + x / 4;
								if (byteIndex >= data.Length)
								{
									break;
								}
								int count = System.Math.Min(width - x, 4);
								for (int position = 0; position < count; position++)
								{
									// Position 0 takes bits 7-6 and position 3 takes bits 1-0, so
									// byte 0xE4 gives indices 3, 2, 1, 0.
									pairIndex = (data[byteIndex] >> (2 * (3 - position))) & 3;
									pixels[y * width + x + position] = GetPaletteColor(palette, pairIndex);
								}
							}
						}

						break;
					}
				case 4:
					{
						int stride = (width + 1) / 2;
						nibbleIndex = 0;

						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x = x + 2)
							{
								int byteIndex = y * stride + x / 2;
								if (byteIndex >= data.Length)
								{
									break;
								}
								int count = System.Math.Min(width - x, 2);
								for (int position = 0; position < count; position++)
								{
									// The high nibble is the left pixel: byte 0x5A gives 5 then
									// 10.
									nibbleIndex = (data[byteIndex] >> (4 * (1 - position))) & 0xF;
									pixels[y * width + x + position] = GetPaletteColor(palette, nibbleIndex);
								}
							}
						}
						break;
					}
				case 8:
					{
						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x++)
							{
								// The pixel index doubles as the data index because 8-bit rows
								// have no padding.
								int dataIndex = y * width + x;
								if (dataIndex >= data.Length)
								{
									break;
								}
								int paletteIndex = data[dataIndex];
								pixels[dataIndex] = GetPaletteColor(palette, paletteIndex);
							}
						}
						break;
					}
			}

			return result;
		}

		/// <summary>
		/// Palette entries are four bytes in red, green, blue, alpha order and are packed as alpha,
		/// red, green, blue; index 2 reads bytes 8 to 11. A null palette or an index past the end
		/// yields 0.
		/// </summary>
		private static int GetPaletteColor(byte[] palette, int index)
		{
			int offset = index * 4;
			if (palette == null || offset + 3 >= palette.Length)
			{
				return 0;
			}

			return (palette[offset + 3] << 24) + (palette[offset + 0] << 16) + (palette[offset + 1] << 8) + (palette[offset + 2]);
		}
	}
}
