/*
 * Static conversions from the library's path, matrix, value and image objects into SkiaSharp paths
 * and matrices and into ARGB integer surfaces. The path conversion walks the operator list and
 * reads point values in step with it, keeping the current point for curves that reuse it. Both
 * image converters read only the first strip. They unpack pixels that are packed
 * most-significant-bit first into rows padded to whole bytes, and write one 32-bit value per
 * pixel. The converters share no state, so each call stands alone.
 */
using System;

using SkiaSharp;

using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class ToolboxStack
	{
		/// <summary>
		/// Operators and point values are consumed in step: Move and Line take 2 values, Bezier
		/// takes 6, Bezier23 and Bezier13 take 4 each, and CloseFigure takes none.
		/// </summary>
		internal static SKPath ReduceResource(GraphicPath graphicPath)
		{
			SKPath path = new SKPath();
			
			// The current point starts at 0,0, which is what a Bezier23 would use if it came
			// before any Move.
			float x = 0F;
			float y = 0F;

			int pointIndex = graphicPath.PointsStart;
		
			int operatorIndex = graphicPath.OperatorsStart;

			while (operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
			{
				switch (graphicPath.Operators[operatorIndex])
				{
					case PointType.Move:
						x = (float) graphicPath.Points[pointIndex++];
						y = (float) graphicPath.Points[pointIndex++];
						path.MoveTo(x, y);
						break;
					case PointType.Line:
						x = (float) graphicPath.Points[pointIndex++];
						y = (float) graphicPath.Points[pointIndex++];
						path.LineTo(x, y);
						break;
					case PointType.Bezier:
						{
							float x1 = (float) graphicPath.Points[pointIndex++];
							float y1 = (float)graphicPath.Points[pointIndex++];
							float x2 = (float)graphicPath.Points[pointIndex++];
							float y2 = (float)graphicPath.Points[pointIndex++];
							float width = (float) graphicPath.Points[pointIndex++];
							float height = (float) graphicPath.Points[pointIndex++];
							path.CubicTo(x1, y1, x2, y2, width, height);
							x = width;
							y = height;
						}
						break;
					// The first control point is the current point, so only the second control
					// point and the end point are read.
					case PointType.Bezier23:
						{
							float x2 = (float) graphicPath.Points[pointIndex++];
							float y2 = (float) graphicPath.Points[pointIndex++];
							float width = (float) graphicPath.Points[pointIndex++];
							float height = (float) graphicPath.Points[pointIndex++];
							path.CubicTo(x, y, x2, y2, width, height);
							x = width;
							y = height;
						}
						break;
					// The second control point is set equal to the end point.
					case PointType.Bezier13:
						{
							float x1 = (float)graphicPath.Points[pointIndex++];
							float y1 = (float)graphicPath.Points[pointIndex++];
							float width = (float)graphicPath.Points[pointIndex++];
							float height = (float)graphicPath.Points[pointIndex++];
							path.CubicTo(x1, y1, width, height, width, height);
							x = width;
							y = height;
						}
						break;
					case PointType.CloseFigure:
						path.Close();
						break;
				}
				operatorIndex++;
			}

			return path;
		}

		/// <summary>
		/// PDF places M21 and M12 the other way round from SkiaSharp's skew fields, so M21 goes to
		/// SkewX; Persp2 of 1 with the other perspective terms at zero keeps the matrix affine, and
		/// a translation of 10,20 gives TransX 10 and TransY 20.
		/// </summary>
		internal static SKMatrix DisconnectOutline(PdfMatrix matrix)
		{
			SKMatrix result = new SKMatrix {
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

        /// <summary>
        /// Narrows each value to float in a new array of the same length.
        /// </summary>
        internal static float[] HideAddin(double[] values)
		{
			float[] result = new float[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = (float) values[i];
			}

			return result;
		}

        /// <summary>
        /// Turns a 1-bit mask into colour: color is read as red, green, blue, alpha, and a set bit
        /// gets alpha color[3] while a clear bit gets alpha 0 with the same RGB.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> PublishStub(GraphicImage graphicImage, byte[] color)
        {
            var imageSurface = graphicImage.Image as ImageRenderingSurface;

            var image = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            var data = image.Strips[0];

            // Rows are padded to whole bytes, so a width of 10 gives a stride of 2, with the last
            // 6 bits of each second byte unused.
            int stride = (width + 7)/8;

			var bitmap = new PdfArgbRenderingSurface<int>(width, height);
            var pixels = bitmap.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x += 8)
                {
                    int offset = y * stride + x / 8;
                    // When the strip is too short, the rest of that row is left as the new surface
                    // holds it.
                    if (offset >= data.Length)
                        break;

                    int count = Math.Min(width - x, 8);
                    for (int j = 0; j < count; j++)
                    {
                        // Bit 7 holds the leftmost pixel, so j = 0 reads the highest bit.
                        int v = (data[offset] >> (7 - j)) & 0x01;

                        // Example: color 255,0,0,200 gives 0xC8FF0000 for a set bit and 0x00FF0000
                        // for a clear one.
                        pixels[y * width + x + j] = ((color[3] * v) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }

            }

            return bitmap;
        }

        /// <summary>
        /// Expands a palette-indexed image into ARGB using palette entries of 4 bytes in red,
        /// green, blue, alpha order. An index whose entry would run past the palette becomes 0,
        /// which is transparent black.
        /// </summary>
        internal static PdfArgbIntRenderingSurface NavigateServer(GraphicImage graphicImage)
        {
            var imageSurface = graphicImage.Image as ImageRenderingSurface;

            var image = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            var palette = imageSurface.VisualImage.Palette;

            var bitmap = new PdfArgbIntRenderingSurface(width, height);
            var pixels = bitmap.Bitmap;

            var data = image.Strips[0];

            // A bit depth other than 1, 2, 4 or 8 leaves the new surface unwritten.
            switch (imageSurface.VisualImage.BitsPerComponent)
            {
                case 1:
                    {
                        int stride = (width + 7) / 8;

                        int count = 8;
                        int v = 0;

                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x += 8)
                            {
                                int offset = y*stride + x/8;
                                if (offset >= data.Length)
                                    break;

                                count = Math.Min(width - x, 8);
                                for (int j = 0; j < count; j++)
                                {
                                    v = (data[offset] >> (7 - j)) & 0x01;
                                    pixels[y*width + x + j] = v*4 + 3 < palette.Length
                                                              ? (palette[v*4 + 3] << 24) + (palette[v*4 + 0] << 16) +
                                                                (palette[v*4 + 1] << 8) + palette[v*4 + 2]
                                                              : 0;
                                }
                            }

                        }
                    }
                    break;
                case 2:
                    {
                        // Four pixels fit in each byte, so a width of 5 needs a stride of 2.
                        int stride = (width + 3) / 4;

                        int v = 0;

                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x += 4)
                            {
                                int offset = y * stride + x / 4;
                                if (offset >= data.Length)
                                    break;

                                int count = Math.Min(width - x, 4);
                                for (int j = 0; j < count; j++)
                                {
                                    // The shift 2 * (3 - j) takes bits 7-6 for j = 0 and bits 1-0
                                    // for j = 3.
                                    v = (data[offset] >> (2 * (3 - j))) & 0x03;
                                    pixels[y * width + x + j] = v * 4 + 3 < palette.Length
                                                              ? (palette[v * 4 + 3] << 24) + (palette[v * 4 + 0] << 16) +
                                                                (palette[v * 4 + 1] << 8) + palette[v * 4 + 2]
                                                              : 0;
                                }
                            }

                        }
                    }
                    break;
                case 4:
                    {
                        // Two pixels fit in each byte, so a width of 3 needs a stride of 2.
                        int stride = (width + 1) / 2;

                        int v = 0;

                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x += 2)
                            {
                                int offset = y * stride + x / 2;
                                if (offset >= data.Length)
                                    break;

                                int count = Math.Min(width - x, 2);
                                for (int j = 0; j < count; j++)
                                {
                                    // j = 0 takes the high nibble and j = 1 the low one.
                                    v = (data[offset] >> (4 * (1 - j))) & 0x0F;
                                    pixels[y * width + x + j] = v * 4 + 3 < palette.Length
                                                              ? (palette[v * 4 + 3] << 24) + (palette[v * 4 + 0] << 16) +
                                                                (palette[v * 4 + 1] << 8) + palette[v * 4 + 2]
                                                              : 0;
                                }
                            }
                        }
                    }
                    break;
                case 8:
                    {
                        // 8-bit rows carry no padding, so one index addresses both the strip and
                        // the surface.
                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x++)
                            {
                                int index = y * width + x;
                                if (index >= data.Length)
                                    break;
                                int v = data[index];
                                // Example: with a two-entry, 8-byte palette, index 2 needs byte
                                // 11, so that pixel becomes 0.
                                pixels[index] = v * 4 + 3 < palette.Length
                                                          ? (palette[v * 4 + 3] << 24) + (palette[v * 4 + 0] << 16) +
                                                            (palette[v * 4 + 1] << 8) + palette[v * 4 + 2]
                                                          : 0;
                            }
                        }
                    }
                    break;
            }

            return bitmap;
        }
    }
}
