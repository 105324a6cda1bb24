/*
 * Converts the library's paths, matrices and images into SkiaSharp objects and ARGB pixel
 * surfaces. Paths are read as a linked list of items, walked from Start through Next. The image
 * helpers unpack packed rows from the image stream's first strip into one int per pixel.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	using System;
	using SkiaSharp;
	using MivaFen.Core;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Graphics;

	internal sealed class SkiaConverter
	{
		internal static SKPath ToSKPath(GraphicPath graphicPath)
		{
			var path = new SKPath();

			// Holds the current end point, which CurveTo1 reuses as its first control point.
			float lastControlPointX = 0;
			float lastControlPointY = 0;

			var lastPoint = graphicPath.Start;

			while (lastPoint != null)
			{
				switch (lastPoint.ItemCommand)
				{
					case GraphicPathCommand.MoveTo:

						lastControlPointX = (float)lastPoint.Points[0];
						lastControlPointY = (float)lastPoint.Points[1];

						path.MoveTo(lastControlPointX, lastControlPointY);

						break;

					case GraphicPathCommand.LineTo:

						lastControlPointX = (float)lastPoint.Points[0];
						lastControlPointY = (float)lastPoint.Points[1];
						path.LineTo(lastControlPointX, lastControlPointY);

						break;

					case GraphicPathCommand.CurveToFull:

						lastControlPointX = (float)lastPoint.Points[4];
						lastControlPointY = (float)lastPoint.Points[5];
						path.CubicTo((float)lastPoint.Points[0], (float)lastPoint.Points[1], (float)lastPoint.Points[2], (float)lastPoint.Points[3], (float)lastPoint.Points[4], (float)lastPoint.Points[5]);

						break;

					// Points holds the second control point and the end point; the current point
					// is used as the first control point.
					case GraphicPathCommand.CurveTo1:
						
						path.CubicTo(lastControlPointX, lastControlPointY, (float)lastPoint.Points[0], (float)lastPoint.Points[1], (float)lastPoint.Points[2], (float)lastPoint.Points[3]);

						lastControlPointX = (float)lastPoint.Points[2];
						lastControlPointY = (float)lastPoint.Points[3];

						break;

					// Points holds the first control point and the end point; the end point is
					// repeated as the second control point.
					case GraphicPathCommand.CurveTo2:

						lastControlPointX = (float)lastPoint.Points[2];
						lastControlPointY = (float)lastPoint.Points[3];

						path.CubicTo((float)lastPoint.Points[0], (float)lastPoint.Points[1], (float)lastPoint.Points[2], (float)lastPoint.Points[3], lastControlPointX, lastControlPointY);

						break;

					// ClosePath leaves the tracked point unchanged.
					case GraphicPathCommand.ClosePath:

						path.Close();

						break;
				}

				lastPoint = lastPoint.Next;
			}

			return path;
		}

		internal static SKMatrix ToSKMatrix(PdfMatrix matrix)
		{
			// M21 feeds SkewX and M12 feeds SkewY, so x' = M11·x + M21·y + TX and y' = M12·x +
			// M22·y + TY; with Persp2 = 1 and the other perspective terms left at 0, the matrix
			// stays affine.
			return new SKMatrix { Persp2 = 1, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
		}

		/// <summary>
		/// Requires a MoveTo, exactly three LineTo items that each change exactly one coordinate,
		/// and then a ClosePath as the last item, where the closing edge also changes one
		/// coordinate. Example: (0,0), (10,0), (10,5), (0,5), close passes; any diagonal step
		/// fails.
		/// </summary>
		internal static bool IsAxisAlignedRectangle(GraphicPath graphicPath)
		{
			GraphicPathItem lastPoint = graphicPath.Start;

			if (lastPoint.ItemCommand != GraphicPathCommand.MoveTo)
			{
				return false;
			}

			double p1 = lastPoint.Points[0];
			double p2 = lastPoint.Points[1];

			double py1 = p1;
			double py2 = p2;

			double pr1 = 0;
			double pr2 = 0;

			// Counts the accepted edges.
			int co = 0;

			lastPoint = lastPoint.Next;

			while (lastPoint != null)
			{
				if (lastPoint.ItemCommand != GraphicPathCommand.LineTo)
				{
					return false;
				}

				pr1 = lastPoint.Points[0];
				pr2 = lastPoint.Points[1];

				if ((p1 == pr1 && p2 != pr2) || (p1 != pr1 && p2 == pr2))
				{
					p1 = pr1;
					p2 = pr2;
					co++;
				}
				else
				{
					return false;
				}

				lastPoint = lastPoint.Next;

				// Stops after the third edge so the item after it must be the ClosePath.
				if (co == 3)
				{
					break;
				}
			}

			if (co != 3)
			{
				return false;
			}

			if (lastPoint == null)
			{
				return false;
			}

			return lastPoint.ItemCommand == GraphicPathCommand.ClosePath && ((p1 == py1 && p2 != py2) || (p1 != py1 && p2 == py2)) && lastPoint.Next == null;
		}

		internal static float[] ToFloatArray(double[] values)
		{
			float[] colors = new float[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				colors[i] = (float)values[i];
			}

			return colors;
		}


		/// <summary>
		/// Builds a one-bit mask image in which a set bit takes alpha color[3] and a clear bit gets
		/// alpha 0. Every pixel takes RGB from color[0], color[1] and color[2].
		/// </summary>
		internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
		{
			var imageRenderingSurface = image.Image as ImageRenderingSurface;

			var stream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;

			int w = imageRenderingSurface.Width;
			int h = imageRenderingSurface.Height;

			byte[] strip = stream.Strips[0];

			// Each row is padded to a whole byte: w = 10 gives 2 bytes per row.
			int nb = (w + 7) / 8; 

			var spp = new PdfArgbRenderingSurface<int>(w, h);

			int[] bitmap = spp.Bitmap;

			for (int i = 0; i < h; i++)
			{
				for (int j = 0; j < w; j = j + 8)
				{
					int k = i * nb + j / 8;

					int trp = Math.Min(w - j, 8);

					for (int r = 0; r < trp; r++)
					{
						// Bit 7 is the leftmost pixel of each byte.
						int index = (strip[k] >> (7 - r)) & 1;

						bitmap[(i * w) + j + r] = (color[3] * index << 24) | (color[0] << 16) | (color[1] << 8) | color[2];
					}
				}
			}
			return spp;
		}

		/// <summary>
		/// Expands palette indices of 1, 2, 4 or 8 bits into ARGB, reading 4 palette bytes per
		/// entry in R, G, B, A order. Any other bit depth skips the unpacking.
		/// </summary>
		internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
		{
			var imageRenderingSurface = image.Image as ImageRenderingSurface;

			var stream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;

			int w = imageRenderingSurface.Width;
			int h = imageRenderingSurface.Height;

			byte[] palette = imageRenderingSurface.VisualImage.Palette;

			var spi = new PdfArgbIntRenderingSurface(w, h);

			int[] bitmap = spi.Bitmap;

			byte[] strip = stream.Strips[0];

			int bpp = imageRenderingSurface.VisualImage.BitsPerComponent;

			switch (bpp)
			{
				case 1:

					int hb = (w + 7) / 8;

					int nx;

					for (int i = 0; i < h; i++)
					{
						for (int j = 0; j < w; j = j + 8)
						{
							int k = i * hb + j / 8;

							int trp = Math.Min(w - j, 8);

							for (int r = 0; r < trp; r++)
							{
								nx = strip[k] >> (7 - r) & 1;

								bitmap[i * w + j + r] = (palette[4 * nx + 3] << 24) | (palette[4 * nx] << 16) | (palette[4 * nx + 1] << 8) | palette[4 * nx + 2];
							}
						}
					}
					break;

				case 2:

					// Four 2-bit pixels per byte, rows padded: w = 5 gives 2 bytes.
					int nb = (w + 3) / 4;

					int ny;

					for (int i = 0; i < h; i++)
					{
						for (int j = 0; j < w; j = j + 4)
						{
							int k = i * nb + j / 4;

							int trp = Math.Min(w - j, 4);

							for (int r = 0; r < trp; r++)
							{
								// Leftmost pixel uses the top two bits; r = 1 reads bits 5–4.
								ny = (strip[k] >> ((3 - r) * 2)) & 3;

								bitmap[i * w + j + r] = (palette[4 * ny + 3] << 24) | (palette[4 * ny] << 16) | (palette[4 * ny + 1] << 8) | palette[4 * ny + 2];
							}
						}
					}
					break;

				case 4:

					int nd = (w + 1) / 2;

					int nz;

					for (int i = 0; i < h; i++)
					{
						for (int j = 0; j < w; j = j + 2)
						{
							int k = i * nd + j / 2;

							int trp = Math.Min(w - j, 2);

							for (int r = 0; r < trp; r++)
							{
								// The high nibble is the left pixel.
								nz = (strip[k] >> ((1 - r) * 4)) & 15;

								bitmap[i * w + j + r] = (palette[4 * nz + 3] << 24) | (palette[4 * nz] << 16) | (palette[4 * nz + 1] << 8) | palette[4 * nz + 2];
							}
						}
					}
					break;

				case 8:

					int x;

					for (int i = 0; i < h; i++)
					{
						for (int j = 0; j < w; j++)
						{
							// 8-bit rows are unpadded, one byte per pixel.
							x = strip[i * w + j];

							bitmap[i * w + j] = (palette[4 * x + 3] << 24) | (palette[4 * x] << 16) | (palette[4 * x + 1] << 8) | palette[4 * x + 2];
						}
					}
					break;
			}
			return spi;
		}
	}
}
