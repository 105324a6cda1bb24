/*
 * Converts the renderer's path, matrix, array and bitmap data into forms SkiaSharp can draw.
 * ToSkPath replays path operators against a shared point list, ToSkMatrix maps an affine PDF
 * matrix onto SKMatrix fields, and ToFloatArray narrows doubles. The two image builders unpack
 * bit-packed rows from the first image strip into packed ARGB ints, one as a colored stencil mask
 * and one through a palette. Both read bytes through StripByte, and the indexed case reads entries
 * through PaletteColor, so short data yields zeros.
 */
using System;

using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Tokens;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class SkiaConverter
	{
		#region Internal Static Methods

		internal static SKPath ToSkPath(GraphicPath sourcePath)
		{
			SKPath resultPath = new SKPath();

			// Tracks the current point, which Curve1 needs as its first control point; it starts
			// at the origin.
			float lastX = 0;
            float lastY = 0;

            float x1;
            float y1;
            float x2;
            float y2;
            float x3;
            float y3;

            // Points are consumed in operator order from PointsStart: two numbers for move and
            // line, six for Curve, four for Curve1 and Curve2; operators not handled here consume
            // none.
            int pointPosition = sourcePath.PointsStart;

            for (int i = sourcePath.OperatorsStart; 
                     i < sourcePath.OperatorsStart + sourcePath.OperatorsCount; i++)
            {
                switch (sourcePath.Operators[i])
                {
                    case PdfTokenType.Move:
                        lastX = (float)sourcePath.Points[pointPosition++];
                        lastY = (float)sourcePath.Points[pointPosition++];
                        resultPath.MoveTo(lastX, lastY);
                        break;

                    case PdfTokenType.Line:
                        lastX = (float)sourcePath.Points[pointPosition++];
                        lastY = (float)sourcePath.Points[pointPosition++];
                        resultPath.LineTo(lastX, lastY);
                        break;

                    case PdfTokenType.Curve:
                        x1 = (float)sourcePath.Points[pointPosition++];
                        y1 = (float)sourcePath.Points[pointPosition++];
                        x2 = (float)sourcePath.Points[pointPosition++];
                        y2 = (float)sourcePath.Points[pointPosition++];
                        x3 = (float)sourcePath.Points[pointPosition++];
                        y3 = (float)sourcePath.Points[pointPosition++];

                        resultPath.CubicTo(x1, y1, x2, y2, x3, y3);

                        lastX = x3;
                        lastY = y3;
                        break;

                    case PdfTokenType.Curve1:
                        x2 = (float)sourcePath.Points[pointPosition++];
                        y2 = (float)sourcePath.Points[pointPosition++];
                        x3 = (float)sourcePath.Points[pointPosition++];
                        y3 = (float)sourcePath.Points[pointPosition++];

                        // The current point doubles as the first control point.
                        resultPath.CubicTo(lastX, lastY, x2, y2, x3, y3);

                        lastX = x3;
                        lastY = y3;
                        break;

                    case PdfTokenType.Curve2:
                        x1 = (float)sourcePath.Points[pointPosition++];
                        y1 = (float)sourcePath.Points[pointPosition++];
                        x3 = (float)sourcePath.Points[pointPosition++];
                        y3 = (float)sourcePath.Points[pointPosition++];

                        // The end point is repeated as the second control point.
                        resultPath.CubicTo(x1, y1, x3, y3, x3, y3);

                        lastX = x3;
                        lastY = y3;
                        break;

					case PdfTokenType.Close:
						// Close leaves lastX and lastY at the last drawn point.
						resultPath.Close();
						break;
                }
            }

			return resultPath;
		}

		internal static SKMatrix ToSkMatrix(PdfMatrix sourceMatrix)
		{
			// Persp2 = 1, with the other perspective fields left at 0, keeps the matrix affine; a
			// point maps as x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY.
			var resultMatrix = new SKMatrix()
			{
				Persp2 = 1,
				ScaleX = (float) sourceMatrix.M11,
				SkewX = (float) sourceMatrix.M21,
				SkewY = (float) sourceMatrix.M12,
				ScaleY = (float) sourceMatrix.M22,
				TransX = (float) sourceMatrix.TX,
				TransY = (float) sourceMatrix.TY
			};

			return resultMatrix;
		}

		internal static float[] ToFloatArray(double[] sourceArray)
		{
			float[] resultArray = new float[sourceArray.Length];

            for (int i = 0; i < sourceArray.Length; i++)
            {
                // Narrowing to float drops precision beyond about seven significant digits.
                resultArray[i] = (float)sourceArray[i];
            }

            return resultArray;
		}

		internal static PdfArgbRenderingSurface<int> CreateMaskSurface(GraphicImage graphicImage, byte[] color)
        {
            var imageSurface = graphicImage.Image as ImageRenderingSurface;

            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
            int w = imageSurface.Width, h = imageSurface.Height;
            // Only the first strip is read.
            byte[] strip = imageStream.Strips[0];
            // Rows are 1 bit per pixel padded to whole bytes: a width of 10 gives (10 + 7) / 8 = 2
            // bytes per row.
            int srcStride = (w + 7) / 8;
            var result = new PdfArgbRenderingSurface<int>(w, h);
            int[] pixels = result.Bitmap;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x += 8)
                {
                    int srcIndex = y * srcStride + x / 8;
                    var count = Math.Min(w - x, 8);
                    for (int j = 0; j < count; j++)
                    {
                        // The most significant bit is the leftmost pixel.
                        int value = (StripByte(strip, srcIndex) >> (7 - j)) & 1;
                        // color is ordered R, G, B, A; a set bit gives alpha color[3] and a clear
                        // bit gives alpha 0, with the same RGB either way, packed with alpha in
                        // the top byte, then red, green and blue.
                        pixels[y * w + x + j] = (color[3] * value << 24) + (color[0] << 16) +
                            (color[1] << 8) + color[2];
                    }
                }
            return result;
        }

		internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage sourceImage)
        {
            var imageSurface = sourceImage.Image as ImageRenderingSurface;

            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
            int w = imageSurface.Width, h = imageSurface.Height;
            byte[] palette = imageSurface.VisualImage.Palette;
            var result = new PdfArgbIntRenderingSurface(w, h);
            int[] pixels = result.Bitmap;
            byte[] strip = imageStream.Strips[0];
            int d, j, i, srcStride, srcIndex, count, color;
            int bitsPerComponent = imageSurface.VisualImage.BitsPerComponent;
            // Samples are packed most significant first; bit depths other than 1, 2, 4 and 8 write
            // no pixels.
            switch (bitsPerComponent)
            {
                case 1:
                    srcStride = (w + 7) / 8;
                    count = 8;
                    color = 0;
                    for (j = 0; j < h; j++)
                        for (i = 0; i < w; i += 8)
                        {
                            srcIndex = j * srcStride + i / 8;
                            count = Math.Min(w - i, 8);
                            for (d = 0; d < count; d++)
                            {
                                color = (StripByte(strip, srcIndex) >> (7 - d)) & 1;
                                pixels[j * w + i + d] = PaletteColor(palette, color);
                            }
                        }
                    break;

                case 2:
                    // Four 2-bit indices per byte: a width of 5 gives 2 bytes per row, and pixel d
                    // of a byte sits at shift 2 * (3 - d), so d = 0 is the top two bits.
                    srcStride = (w + 3) / 4;
                    int color2 = 0;
                    for (j = 0; j < h; j++)
                        for (i = 0; i < w; i += 4)
                        {
                            srcIndex = j * srcStride + i / 4;
                            count = Math.Min(w - i, 4);
                            for (d = 0; d < count; d++)
                            {
                                color2 = (StripByte(strip, srcIndex) >> (2 * (3 - d))) & 3;
                                pixels[j * w + i + d] = PaletteColor(palette, color2);
                            }
                        }
                    break;

                case 4:
                    // Two 4-bit indices per byte; the left pixel is the high nibble.
                    srcStride = (w + 1) / 2;
                    int color4 = 0;
                    for (j = 0; j < h; j++)
                        for (i = 0; i < w; i += 2)
                        {
                            srcIndex = j * srcStride + i / 2;
                            count = Math.Min(w - i, 2);
                            for (d = 0; d < count; d++)
                            {
                                color4 = (StripByte(strip, srcIndex) >> (4 * (1 - d))) & 0xF;
                                pixels[j * w + i + d] = PaletteColor(palette, color4);
                            }
                        }
                    break;

                case 8:
                    for (j = 0; j < h; j++)
                        for (i = 0; i < w; i++)
                        {
                            // One byte per index, so the row stride equals the width.
                            int color8 = StripByte(strip, j * w + i);
                            pixels[j * w + i] = PaletteColor(palette, color8);
                        }
                    break;
            }

            return result;
        }

		private static int StripByte(byte[] strip, int index)
		{
			// Indexes outside the strip read as 0, so truncated data decodes as palette index 0.
			return index >= 0 && index < strip.Length ? strip[index] : 0;
		}

		private static int PaletteColor(byte[] palette, int index)
		{
			// Each palette entry is four bytes in the order R, G, B, A: index 2 starts at offset 8
			// and needs at least 12 bytes.
			int offset = 4 * index;
			// A missing palette or an out-of-range entry gives 0, fully transparent black.
			if (palette == null || offset < 0 || offset + 3 >= palette.Length)
				return 0;
			return (palette[offset + 3] << 24) + (palette[offset] << 16) +
				(palette[offset + 1] << 8) + palette[offset + 2];
		}

		#endregion
	}
}
