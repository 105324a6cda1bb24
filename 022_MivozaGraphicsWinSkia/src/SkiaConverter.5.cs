using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using SkiaSharp;
using MivaFen.Graphics;

#if UWP
namespace Mivoza.Graphics.Win.Skia
#else
namespace Mivoza.Graphics.Win.Skia
#endif
{
	internal class SkiaConverter
	{
		#region constructors


		public SkiaConverter()
		{
		}
		#endregion

		#region static methods

		internal static SKPath ToSkiaPath(GraphicPath graphicPath)
		{
			var path = new SKPath();
			float currentX = 0f;
			float currentY = 0f;

			var pointidx = graphicPath.PointsStart;
			for (var opidx = graphicPath.OperatorsStart; opidx < graphicPath.OperatorsStart + graphicPath.OperatorsCount; opidx++)
			{
				switch (graphicPath.Operators[opidx])
				{
					case 0: // move to
						{
							currentX = (float)graphicPath.Points[pointidx++];
							currentY = (float)graphicPath.Points[pointidx++];
							path.MoveTo(currentX, currentY);
							break;
						}
					case 1: // line
						{
							currentX = (float)graphicPath.Points[pointidx++];
							currentY = (float)graphicPath.Points[pointidx++];
							path.LineTo(currentX, currentY);
							break;
						}
					case 2: // curve1
						{
							var x1 = (float)graphicPath.Points[pointidx++];
							var y1 = (float)graphicPath.Points[pointidx++];
							var x2 = (float)graphicPath.Points[pointidx++];
							var y2 = (float)graphicPath.Points[pointidx++];
							var x3 = (float)graphicPath.Points[pointidx++];
							var y3 = (float)graphicPath.Points[pointidx++];

							path.CubicTo(x1, y1, x2, y2, x3, y3);
							currentX = x3;
							currentY = y3;
							break;
						}
					case 3: // curve 2
						{
							var x2 = (float)graphicPath.Points[pointidx++];
							var y2 = (float)graphicPath.Points[pointidx++];
							var x3 = (float)graphicPath.Points[pointidx++];
							var y3 = (float)graphicPath.Points[pointidx++];

							path.CubicTo(currentX, currentY, x2, y2, x3, y3);
							currentX = x3;
							currentY = y3;
							break;
						}
					case 4: // curve3
						{
							var x1 = (float)graphicPath.Points[pointidx++];
							var y1 = (float)graphicPath.Points[pointidx++];
							var x3 = (float)graphicPath.Points[pointidx++];
							var y3 = (float)graphicPath.Points[pointidx++];

							path.CubicTo(x1, y1, x3, y3, x3, y3);
							currentX = x3;
							currentY = y3;
							break;
						}
					case 5: // close path
						{
							path.Close();
							break;
						}
				}
			}

			return path;
		}

		internal static SKMatrix ToSkiaMatrix(PdfMatrix matrix)
		{
			var result = new SKMatrix
			{
				Persp2 = 1,
				ScaleX = (float)matrix.M11,
				SkewX = (float)matrix.M21,
				SkewY = (float)matrix.M12,
				ScaleY = (float)matrix.M22,
				TransX = (float)matrix.TX,
				TransY = (float)matrix.TY
			};

			return result;
		}

		internal static float[] ToFloatArray(double[] values)
		{
			var nodeCount = values.Length;
			var result = new float[nodeCount];
			
			for (int i = 0; i < nodeCount; i++)
			{
				result[i] = (float) values[i];
			}

			return result;
		}

		internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
		{
			var imgSurface = image.Image as ImageRenderingSurface;

			var visualImage = imgSurface.VisualImage.ImageStream as PdfImageStream;

			int w = imgSurface.Width;
			int h = imgSurface.Height;

			var strip = visualImage.Strips[0];

			int stride = (w + 7) / 8;
			var result = new PdfArgbRenderingSurface<int>(w, h);
			var pixels = result.Bitmap;

			for (var j = 0; j < h; j++)
			{
				for (int i = 0; i < w; i += 8)
				{
					var position = j * stride + i / 8;
					if (position >= strip.Length)
						break;
					var numpixels = Math.Min(w - i, 8);

					for (var k = 0; k < numpixels; k++)
					{
						var sample = (strip[position] >> (7 - k)) & 0x1;
						pixels[j * w + i + k] = ((byte)(color[3] * sample) << 24) +
						                        (color[0] << 16) + (color[1] << 8) + color[2];
					}
				}
			}

			return result;
		}

		internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
		{
			var imgSurface = image.Image as ImageRenderingSurface;

			var visualImage = imgSurface.VisualImage.ImageStream as PdfImageStream;

			int srcWidth = imgSurface.Width;
			int srcHeight = imgSurface.Height;

			var palette = imgSurface.VisualImage.Palette;
			int paletteEntries = palette.Length / 4;

			var surface = new PdfArgbIntRenderingSurface(srcWidth, srcHeight);
			var pixels = surface.Bitmap;

			byte[] strip = visualImage.Strips[0];
			int index;
			int stride;
			int i;
			int j;
			int k;
			int colorIndex;
			int packs;

			switch (imgSurface.VisualImage.BitsPerComponent)
			{
				case 1:
					stride = (srcWidth + 7) / 8;
					var numpixels = 8;

					for (j = 0; j < srcHeight; j++)
					{
						for (i = 0; i < srcWidth; i += 8)
						{
							index = j * stride + i / 8;
							if (index >= strip.Length)
								break;
							numpixels = Math.Min(srcWidth - i, 8);

							for (k = 0; k < numpixels; k++)
							{
								colorIndex = (strip[index] >> (7 - k)) & 0x1;
								if (colorIndex >= paletteEntries)
									continue;
								pixels[j * srcWidth + i + k] = ((byte)(palette[4 * colorIndex + 3]) << 24) +
																(palette[4 * colorIndex] << 16) +
																(palette[4 * colorIndex + 1] << 8) +
																(palette[4 * colorIndex + 2]);
							}
						}
					}

					break;

				case 2:
					stride = (srcWidth + 3) / 4;
					packs = 0;

					for (j = 0; j < srcHeight; j++)
					{
						for (i = 0; i < srcWidth; i += 4)
						{
							index = j * stride + i / 4;
							if (index >= strip.Length)
								break;
							numpixels = Math.Min(srcWidth - i, 4);

							for (k = 0; k < numpixels; k++)
							{
								colorIndex = (strip[index] >> (2 * (3 - k))) & 3;
								if (colorIndex >= paletteEntries)
									continue;
								pixels[j * srcWidth + i + k] = ((byte)(palette[4 * colorIndex + 3]) << 24) +
																(palette[4 * colorIndex] << 16) +
																(palette[4 * colorIndex + 1] << 8) +
																(palette[4 * colorIndex + 2]);
							}
						}
					}

					break;

				case 4:
					stride = (srcWidth + 1) / 2;
					packs = 0;
					for (j = 0; j < srcHeight; j++)
					{
						for (i = 0; i < srcWidth; i += 2)
						{
							index = j * stride + i / 2;
							if (index >= strip.Length)
								break;
							numpixels = Math.Min(srcWidth - i, 2);

							for (k = 0; k < numpixels; k++)
							{
								packs = (strip[index] >> (4 * (1 - k))) & 0xf;
								if (packs >= paletteEntries)
									continue;
								pixels[j * srcWidth + i + k] = ((byte)(palette[4 * packs + 3]) << 24) +
																(palette[4 * packs] << 16) + (palette[4 * packs + 1] << 8) +
																(palette[4 * packs + 2]);
							}
						}
					}

					break;

				case 8:
					for (j = 0; j < srcHeight; j++)
					{
						for (i = 0; i < srcWidth; i++)
						{
							index = j * srcWidth + i;
							if (index >= strip.Length)
								break;
							var val = strip[index];
							if (val >= paletteEntries)
								continue;
							pixels[j * srcWidth + i] = (palette[4 * val + 3] << 24) + (palette[4 * val] << 16) +
													   (palette[4 * val + 1] << 8) + palette[4 * val + 2];
						}
					}

					break;
			}

			return surface;
		}

		#endregion
	}
}
