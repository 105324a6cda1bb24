/*
 * Converts renderer-side objects into forms Skia drawing can use. ToSKPath replays a path's
 * operator codes against its flat coordinate array, ToSKMatrix copies an affine matrix, and
 * ToFloatArray narrows doubles. The two surface builders unpack the first data strip of an image
 * into 32-bit ARGB pixels. One builder treats the strip as a 1-bit stencil tinted with one color,
 * and the other as packed palette indices. Image bytes are read through ByteAt and palette colors
 * through PaletteColor, both giving 0 for out-of-range indices instead of throwing.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using SkiaSharp;

using MivaFen.Rendering.RenderingSurfaces;
using System.Drawing;
using MivaFen.PdfFunctions;
using MivaFen.Graphics.Colors;
using MivaFen.Core;
using MivaFen.PdfFunctions.PostScript;
namespace Mivoza.Graphics.Win.Skia
{
    class SkiaConverter
    {
        /// <summary>
        /// Codes stored in GraphicPath.Operators; each code fixes how many coordinates it takes
        /// from Points.
        /// </summary>
        private const int MoveToOperator = 0;
        private const int LineToOperator = 1;
        private const int CurveToCompleteOperator = 2;
        private const int CurveToCopyFirstOperator = 3;
        private const int CurveToCopyLastOperator = 4;
        private const int CloseFigureOperator = 5;

        /// <summary>
        /// A second cursor walks Points from PointsStart in x,y pairs alongside the operator loop,
        /// so both arrays must stay in step: move and line take one pair, the full curve three, the
        /// shortened curves two, and close none. Unlisted codes take no points and add nothing.
        /// </summary>
        internal static SKPath ToSKPath(GraphicPath graphicPath)
        {
            SKPath path = new SKPath();

            // Current point, reused as the first control point by the copy-first curve.
            float cux = 0;
            float cuy = 0;

            double[] points = graphicPath.Points;
            var operators = graphicPath.Operators;

            int pi = graphicPath.PointsStart;
            int oi = graphicPath.OperatorsStart;

            for (; oi < graphicPath.OperatorsStart + graphicPath.OperatorsCount; oi++)
            {
                var pdfOperator = operators[oi];

                switch (pdfOperator)
                {
                    case MoveToOperator:
                        cux = (float)points[pi++];
                        cuy = (float)points[pi++];
                        path.MoveTo(cux, cuy);
                        break;
                    case LineToOperator:
                        cux = (float)points[pi++];
                        cuy = (float)points[pi++];
                        path.LineTo(cux, cuy);
                        break;
                    case CurveToCompleteOperator:
                        float x1 = (float)points[pi++];
                        float y1 = (float)points[pi++];
                        float x2 = (float)points[pi++];
                        float y2 = (float)points[pi++];
                        float x3 = (float)points[pi++];
                        float y3 = (float)points[pi++];
                        path.CubicTo(x1, y1, x2, y2, x3, y3);
                        cux = x3;
                        cuy = y3;
                        break;
                    case CurveToCopyFirstOperator:
                        x2 = (float)points[pi++];
                        y2 = (float)points[pi++];
                        x3 = (float)points[pi++];
                        y3 = (float)points[pi++];
                        // The first control point is the current point, so only two pairs are
                        // stored.
                        path.CubicTo(cux, cuy, x2, y2, x3, y3);
                        cux = x3;
                        cuy = y3;
                        break;
                    case CurveToCopyLastOperator:
                        x1 = (float)points[pi++];
                        y1 = (float)points[pi++];
                        x3 = (float)points[pi++];
                        y3 = (float)points[pi++];
                        // The second control point repeats the end point, so only two pairs are
                        // stored.
                        path.CubicTo(x1, y1, x3, y3, x3, y3);
                        cux = x3;
                        cuy = y3;
                        break;
                    case CloseFigureOperator:
                        path.Close();
                        break;
                }
            }
            return path;
        }
        /// <summary>
        /// Persp0 and Persp1 stay 0 and Persp2 is 1, so a point maps as x' = M11·x + M21·y + TX, y'
        /// = M12·x + M22·y + TY.
        /// </summary>
        internal static SKMatrix ToSKMatrix(PdfMatrix pdfMatrix)
        {
            //Create the Skia matrix
            SKMatrix matrix = new SKMatrix()
            {
                //Assign constant values
                Persp2 = 1.0F,

                //Assign the rest of the variables
                ScaleX = (float)pdfMatrix.M11,
                SkewY = (float)pdfMatrix.M12,
                SkewX = (float)pdfMatrix.M21,
                ScaleY = (float)pdfMatrix.M22,
                TransX = (float)pdfMatrix.TX,
                TransY = (float)pdfMatrix.TY
            };

            return matrix;
        }
        /// <summary>
        /// Returns a new array with each value cast to float; values beyond float range become
        /// infinity.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            float[] ret = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                ret[i] = (float)values[i];
            }

            return ret;
        }
        /// <summary>
        /// Reads the first strip at 1 bit per pixel, most significant bit first, with rows padded
        /// to whole bytes. color is red, green, blue, alpha: a set bit gets alpha color[3] and a
        /// clear bit gets alpha 0, both with the same RGB.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage graphicImage, byte[] color)
        {
            //We first process the image
            ImageRenderingSurface imageSurface = graphicImage.Image as ImageRenderingSurface;

            //We get the pdfimagestream
            PdfImageStream imgStrm = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            //Get the image width and height
            int imgWidth = imageSurface.Width;
            int imgHeight = imageSurface.Height;

            //get the imagedata as an array of bytes
            byte[] imageData = imgStrm.Strips[0];

            //Find the stride of the image
            int stride = (imgWidth + 7) / 8;

            //Preconfigure a PDF rendering surface and process it
            PdfArgbRenderingSurface<int> surface = new PdfArgbRenderingSurface<int>(imgWidth, imgHeight);
            int[] bits = surface.Bitmap;
            for (int y = 0; y < imgHeight; y++)
            {
                for (int x = 0; x < imgWidth; x += 8)
                {
                    int idx = (y * stride) + x / 8;

                    // The last byte of a row may hold fewer than 8 pixels; its padding bits are
                    // skipped.
                    int count = Math.Min((imgWidth - x), 8);
                    for (int j = 0; j < count; j++)
                    {
                        // Bytes past the end of the data read as 0, giving transparent pixels.
                        int masked = (ByteAt(imageData, idx) >> (7 - j)) & 1;

                        // Multiplication binds before the shift, so alpha is color[3] or 0; alpha
                        // of 128 or more sets the sign bit but keeps the ARGB bit pattern.
                        bits[(y * imgWidth) + x + j] = (color[3] * masked << 24) + ((color[0]) << 16) + ((color[1]) << 8) + color[2];
                    }
                }
            }

            //Return the surface
            return surface;
        }
        /// <summary>
        /// Unpacks palette indices from the first strip at the image's bits per component; any
        /// depth other than 8, 4, 2 or 1 returns the surface unfilled.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage graphicImage)
        {
            //We first process the image
            ImageRenderingSurface imageSurface = graphicImage.Image as ImageRenderingSurface;

            //We get the pdfimagestream
            PdfImageStream imgStrm = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            //Get the image width and height
            int imgWidth = imageSurface.Width;
            int imgHeight = imageSurface.Height;

            //Get the color palette
            byte[] palette = imageSurface.VisualImage.Palette;

            //Create us a surface for further operation
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(imgWidth, imgHeight);

            //Get the image bits out
            int[] imageBytes = surface.Bitmap;

            //get the imagedata as an array of bytes
            byte[] data = imgStrm.Strips[0];

            int palettedPixelIndex;
            int j;
            int bpc = imageSurface.VisualImage.BitsPerComponent;
            switch (bpc)
            {
                case 8:
                    for (int i = 0; i < imgHeight; i++)
                    {
                        for (int x = 0; x < imgWidth; x++)
                        {
                            // One byte per index, so the row stride is the width.
                            palettedPixelIndex = ByteAt(data, i * imgWidth + x);

                            imageBytes[i * imgWidth + x] = PaletteColor(palette, palettedPixelIndex);
                        }
                    }
                    break;
                case 4:
                    // Two indices per byte, high nibble first: width 3 gives stride 2, and pixel 2
                    // of row i is the high nibble of byte i·2 + 1.
                    int stride = (imgWidth + 1) / 2;

                    palettedPixelIndex = 0;

                    for (int i = 0; i < imgHeight; i++)
                    {
                        for (int x = 0; x < imgWidth; x += 2)
                        {
                            int idx = (i * stride) + x / 2;

                            int count = Math.Min((imgWidth - x), 2);
                            for (j = 0; j < count; j++)
                            {
                                palettedPixelIndex = (ByteAt(data, idx) >> (4 * (1 - j))) & 0xf;

                                imageBytes[i * imgWidth + x + j] = PaletteColor(palette, palettedPixelIndex);
                            }
                        }
                    }
                    break;
                case 2:
                    stride = (imgWidth + 3) / 4;

                    palettedPixelIndex = 0;

                    for (int i = 0; i < imgHeight; i++)
                    {
                        for (int x = 0; x < imgWidth; x += 4)
                        {
                            int idx = (i * stride) + x / 4;

                            int count = Math.Min((imgWidth - x), 4);
                            for (j = 0; j < count; j++)
                            {
                                // Pixel j of a group sits at shift 2·(3 − j), so pixel 0 uses bits
                                // 7–6 and pixel 3 bits 1–0.
                                palettedPixelIndex = (ByteAt(data, idx) >> (2 * (3 - j))) & 3;

                                imageBytes[i * imgWidth + x + j] = PaletteColor(palette, palettedPixelIndex);
                            }
                        }
                    }
                    break;
                case 1:
                    // Eight indices per byte, laid out as in the stencil mask, so only palette
                    // entries 0 and 1 are reachable.
                    stride = (imgWidth + 7) / 8;

                    palettedPixelIndex = 0;

                    int length = 8;
                    for (int i = 0; i < imgHeight; i++)
                    {
                        for (int x = 0; x < imgWidth; x += 8)
                        {
                            int idx = (i * stride) + x / 8;

                            // Shortens the last group of a row, e.g. to 2 pixels for width 10.
                            length = Math.Min((imgWidth - x), 8);

                            for (j = 0; j < length; j++)
                            {
                                palettedPixelIndex = (ByteAt(data, idx) >> (7 - j)) & 1;

                                imageBytes[i * imgWidth + x + j] = PaletteColor(palette, palettedPixelIndex);
                            }
                        }
                    }
                    break;
            }

            //Return the surface
            return surface;
        }
        private static int ByteAt(byte[] data, int index)
        {
            // The uint cast makes negative indices fail the same bound check as indices past the
            // end.
            return data != null && (uint)index < (uint)data.Length ? data[index] : 0;
        }
        /// <summary>
        /// Entries are 4 bytes, read as red, green, blue, alpha and packed into ARGB; a null
        /// palette or an entry past its end gives 0, transparent black.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            // Example: index 2 reads bytes 8 to 11 and needs a palette of at least 12 bytes.
            int offset = 4 * index;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }
            return (palette[offset + 3] << 24) | (palette[offset + 0] << 16) | (palette[offset + 1] << 8) | palette[offset + 2];
        }
    }
}
