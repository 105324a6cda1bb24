/*
 * Converts the renderer's paths, matrices, double arrays and images into SkiaSharp types and ARGB
 * pixel buffers. The two image methods unpack the packed rows of the first strip into 32-bit ARGB
 * pixels. They read bytes through GetStripByte and palette entries through GetPaletteColor, both
 * of which yield 0 for out-of-range indices. Short data therefore produces zero pixels or bits
 * instead of exceptions.
 */
#region Using Directives

using MivaFen;
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using SkiaSharp;

#endregion

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class SkiaConverter
    {
		#region Implementation

		/// <summary>
		/// Walks the operators in order, and each one consumes its points from a single shared
		/// cursor. Code 0 moves and code 1 draws a line, each taking 2 values. Code 2 is a full
		/// cubic taking 6 values. Code 3 takes 4 values and uses the current point as the first
		/// control point, and code 4 takes 4 values and repeats the end point as the second control
		/// point. Code 5 closes the subpath; it and unknown codes consume no points.
		/// </summary>
		internal static SKPath ToSKPath(Pdf.Rendering.Core.GraphicPath graphicPath)
        {
            SKPath path = new SKPath();
            float currentX = 0;
            float currentY = 0;

            int pointIndex = graphicPath.PointsStart;
            int operatorIndex = graphicPath.OperatorsStart;
            while (operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    case 0:
                        currentX = (float)graphicPath.Points[pointIndex++];
                        currentY = (float)graphicPath.Points[pointIndex++];
                        path.MoveTo(currentX, currentY);
                        break;

                    case 1:
                        currentX = (float)graphicPath.Points[pointIndex++];
                        currentY = (float)graphicPath.Points[pointIndex++];
                        path.LineTo(currentX, currentY);
                        break;

                    case 2:
                        var x1 = (float)graphicPath.Points[pointIndex++];
                        var y1 = (float)graphicPath.Points[pointIndex++];
                        var x2 = (float)graphicPath.Points[pointIndex++];
                        var y2 = (float)graphicPath.Points[pointIndex++];
                        var x3 = (float)graphicPath.Points[pointIndex++];
                        var y3 = (float)graphicPath.Points[pointIndex++];
                        path.CubicTo(x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    case 3:
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        path.CubicTo(currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    case 4:
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        path.CubicTo(x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    case 5:
                        path.Close();
                        break;
                }
                operatorIndex++;
            }
            return path;
        }

		/// <summary>
		/// For a PDF matrix, x' = M11·x + M21·y + TX and y' = M12·x + M22·y + TY. The
		/// ScaleX/SkewX/TransX and SkewY/ScaleY/TransY rows give the same mapping. Persp0 and
		/// Persp1 stay 0 and Persp2 is set to 1, so the matrix is affine rather than degenerate.
		/// </summary>
		internal static SKMatrix ToSKMatrix(PdfMatrix pdfMatrix)
        {
            SKMatrix matrix = new SKMatrix();

            matrix.Persp2 = 1;

            matrix.ScaleX = (float)pdfMatrix.M11;
            matrix.SkewX = (float)pdfMatrix.M21;

            matrix.SkewY = (float)pdfMatrix.M12;
            matrix.ScaleY = (float)pdfMatrix.M22;

            matrix.TransX = (float)pdfMatrix.TX;
            matrix.TransY = (float)pdfMatrix.TY;

            return matrix;
        }

		/// <summary>
		/// Narrows each element to float; an empty input gives an empty array.
		/// </summary>
		internal static float[] ToFloatArray(double[] values)
        {
            var array = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                array[i] = (float)values[i];
            }

            return array;
        }

		/// <summary>
		/// Expands a 1-bit stencil from the first strip, where each row is padded to whole bytes
		/// and bits are read most significant first. For example, width 10 gives 2 bytes per row,
		/// and the second byte uses only its top 2 bits. Every pixel takes its RGB from
		/// color[0..2]; it gets alpha color[3] where the bit is 1 and alpha 0 where it is 0.
		/// </summary>
		internal static Pdf.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> CreateStencilMaskSurface(Pdf.Rendering.Core.GraphicImage graphicImage, byte[] color)
        {
            var imageSurface = graphicImage.Image as Pdf.Rendering.RenderingSurfaces.ImageRenderingSurface;
            var stream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            byte[] strip = stream.Strips[0];
            int stripLength = (width + 7) / 8;

            var renderingSurface = new Pdf.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height); 

            var bitmap = renderingSurface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col += 8)
                {
                    var x = row * stripLength + col / 8;
                    int length = Math.Min(width - col, 8);
                    for (int j = 0; j < length; j++)
                    {
                        // Subtraction binds tighter than the shift, and the shift tighter than &,
                        // so this reads as (byte >> (7 - j)) & 1.
                        int d = (GetStripByte(strip, x) >> 7 - j & 1);
                        // The multiplication happens before the shift, so alpha is either color[3]
                        // or 0. An alpha above 127 makes the int negative, but the ARGB bit
                        // pattern is unchanged.
                        bitmap[row * width + col + j] = (color[3] * d << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return renderingSurface;
        }

		/// <summary>
		/// Maps each pixel's palette index, unpacked at 1, 2, 4 or 8 bits per component, to an ARGB
		/// colour. Any other depth matches no case, and the surface is returned without writing
		/// pixels.
		/// </summary>
		internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface CreateIndexedImageSurface(Pdf.Rendering.Core.GraphicImage graphicImage)
		{
			var imageSurface = graphicImage.Image as Pdf.Rendering.RenderingSurfaces.ImageRenderingSurface;
			var stream = imageSurface.VisualImage.ImageStream as PdfImageStream;

			int width = imageSurface.Width;
			int height = imageSurface.Height;

			byte[] palette = imageSurface.VisualImage.Palette;

			var renderingSurface = new Pdf.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);

			var bitmap = renderingSurface.Bitmap;


			byte[] strip = stream.Strips[0];
			int stripLength, length, d;
			switch (imageSurface.VisualImage.BitsPerComponent)
			{
				case 1:
					{
						stripLength = (width + 7) / 8;
						d = 0;
						for (int row = 0; row < height; row++)
						{
							for (int col = 0; col < width; col += 8)
							{
								var x = row * stripLength + col / 8;
								length = Math.Min(width - col, 8);
								for (int j = 0; j < length; j++)
								{
									d = (GetStripByte(strip, x) >> 7 - j & 1);
									bitmap[row * width + col + j] = GetPaletteColor(palette, d);
								}
							}
						}
						break;
					}

				case 2:
					{
						// Four 2-bit pixels share a byte, highest bits first; width 5 gives (5 +
						// 3) / 4 = 2 bytes per row.
						stripLength = (width + 3) / 4;
						int b = 0;
						for (int row = 0; row < height; row++)
						{
							for (int col = 0; col < width; col += 4)
							{
								var x = row * stripLength + col / 4;
								length = Math.Min(width - col, 4);
								for (int j = 0; j < length; j++)
								{
									b = (GetStripByte(strip, x) >> 2 * (3 - j) & 3); 
									bitmap[row * width + col + j] = GetPaletteColor(palette, b);
								}
							}
						}
						break;
					}

				case 4:
					{
						stripLength = (width + 1) / 2;
						int b = 0;
						for (int row = 0; row < height; row++)
						{
							for (int col = 0; col < width; col += 2)
							{
								var x = row * stripLength + col / 2;
								length = Math.Min(width - col, 2);
								for (int j = 0; j < length; j++)
								{
									// Two pixels per byte, with the high nibble first.
									b = (GetStripByte(strip, x) >> 4 * (1 - j) & 15);  
									bitmap[row * width + col + j] = GetPaletteColor(palette, b);
								}
							}
						}
						break;
					}
				case 8:
					{
						for (int row = 0; row < height; row++)
						{
							for (int col = 0; col < width; col++)
							{
								// At 8 bits, rows are taken as unpadded, so the byte index is
								// simply row × width + col.
								d = GetStripByte(strip, row * width + col);
								bitmap[row * width + col] = GetPaletteColor(palette, d);
							}
						}
						break;
					}
				
			}

			return renderingSurface;
		}

		/// <summary>
		/// The uint cast turns a negative index into a very large value, so one comparison rejects
		/// both negative and too-large indices.
		/// </summary>
		private static int GetStripByte(byte[] strip, int index)
		{
			return (uint)index < (uint)strip.Length ? strip[index] : 0;
		}

		/// <summary>
		/// Each palette entry is 4 bytes: bytes 0 to 2 become red, green and blue, and byte 3
		/// becomes alpha. Index 2 reads bytes 8 to 11. An entry that does not fit inside the
		/// palette gives 0.
		/// </summary>
		private static int GetPaletteColor(byte[] palette, int index)
		{
			int offset = 4 * index;
			if (offset < 0 || offset + 3 >= palette.Length)
			{
				return 0;
			}
			return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
		}

		#endregion
	}
}
