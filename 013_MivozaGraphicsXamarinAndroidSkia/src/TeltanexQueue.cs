/*
 * Converts the library's drawing data into SkiaSharp form and into raw ARGB pixels. HideFile walks
 * a GraphicPath's linked items into an SKPath, CopyPackage turns a PdfMatrix into an affine
 * SKMatrix, DetachMenu tests whether a path is an axis-aligned four-corner rectangle, and
 * Disconnect narrows doubles to floats. ProcessAssistant and ResolveTextFile unpack the first
 * strip of a 1-bit or indexed image into a new int bitmap, packing each pixel as alpha, red,
 * green, blue from high byte to low. Both pad short data or palettes with zeros through
 * EnsureLength, so every index stays in range.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Platforms;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.NativePath;
using System.Runtime.CompilerServices;

using MivaFen;
using MivaFen.Actions;
using MivaFen.AnnotationSupport.IconAppearance;
using MivaFen.Core;
using MivaFen.GeneralEnums;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Security;
using MivaFen.Core.Security.Filters;
using MivaFen.FileDataProviders;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.CMaps;
using MivaFen.Graphics.Fonts.Metrics;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.ICC;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Images.CcittFaxHelpers;
using MivaFen.Graphics.Images.DecodeFilters;
using MivaFen.Graphics.Patterns;
using MivaFen.GraphicsOperations;
using MivaFen.GraphicsOperations.TextOperations;
using MivaFen.InteractiveForms;
using MivaFen.InteractiveForms.FieldActions;
using MivaFen.InteractiveForms.Fields;
using MivaFen.Outlines;
using MivaFen.PdfFunctions;
using MivaFen.UsageRights;
using SkiaSharp;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Conversion helper class.
    /// </summary>
    internal class TeltanexQueue
    {
        #region SKPath

        /// <summary>
        /// Converts graphics path to skia path.
        /// </summary>
        /// <returns>Skia path.</returns>
        internal static SKPath HideFile(GraphicPath path)
        {
            SKPath result = new SKPath();
            // The current point is tracked because CurveY uses it as its first control point. A
            // path whose Start is null gives an empty SKPath.
            float startPointX = 0;
            float startPointY = 0;
            GraphicPathItem item = path.Start;
            while (item != null)
            {
                // Commands not listed here are skipped without adding anything.
                switch (item.ItemCommand)
                {
                    case GraphicPathCommand.MoveTo:
                        startPointX = (float)item.Points[0];
                        startPointY = (float)item.Points[1];
                        result.MoveTo(startPointX, startPointY);
                        break;
                    case GraphicPathCommand.LineTo:
                        startPointX = (float)item.Points[0];
                        startPointY = (float)item.Points[1];
                        result.LineTo(startPointX, startPointY);
                        break;
                    // CurveV carries both control points and the end point in six values, and the
                    // end point becomes the current point.
                    case GraphicPathCommand.CurveV:
                        startPointX = (float)item.Points[4];
                        startPointY = (float)item.Points[5];
                        result.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;
                    // CurveY has four values and takes the current point as its first control, so
                    // CubicTo must run before the current point moves. For example, current (0,0)
                    // and values (5,10,20,0) give controls (0,0) and (5,10) and end (20,0).
                    case GraphicPathCommand.CurveY:
                        result.CubicTo(startPointX, startPointY, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        startPointX = (float)item.Points[2];
                        startPointY = (float)item.Points[3];
                        break;
                    // CurveYV also has four values, but its end point doubles as the second
                    // control, so updating the current point first gives the same curve.
                    case GraphicPathCommand.CurveYV:
                        startPointX = (float)item.Points[2];
                        startPointY = (float)item.Points[3];
                        result.CubicTo((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], startPointX, startPointY);
                        break;
                    case GraphicPathCommand.Close:
                        result.Close();
                        break;
                }
                item = item.Next;
            }
            return result;
        }

        #endregion

        #region SKMatrix

        /// <summary>
        /// Converts pdf matrix to skia matrix.
        /// </summary>
        internal static SKMatrix CopyPackage(PdfMatrix matrix)
        {
            // Persp2 = 1, with Persp0 and Persp1 left at 0, keeps the matrix affine. With M11 = 2,
            // M22 = 3, TX = 10, TY = 20 and no skew, the point (1,1) maps to (12,23).
            return new SKMatrix()
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,

                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,

                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
        }

        #endregion

        #region Rectangle

        /// <summary>
        /// Returns true only for a MoveTo, exactly three LineTo items that each change one
        /// coordinate, and a Close as the last item, where the third line's end shares exactly one
        /// coordinate with the MoveTo point. For example, MoveTo(0,0), LineTo(10,0), LineTo(10,5),
        /// LineTo(0,5), Close is accepted.
        /// </summary>
        internal static bool DetachMenu(GraphicPath path)
        {
            // A path whose Start is null throws a NullReferenceException on the next line.
            GraphicPathItem item = path.Start;
            // must be MoveTo.
            if (item.ItemCommand != GraphicPathCommand.MoveTo)
            {
                return false;
            }
            double startPointX = item.Points[0];
            double startPointY = item.Points[1];
            double firstStartPointX = startPointX;
            double firstStartPointY = startPointY;
            double endPointX = 0;
            double endPointY = 0;
            int points = 0;
            item = item.Next;
            while (item != null)
            {
                // must be line.
                if (item.ItemCommand != GraphicPathCommand.LineTo)
                {
                    return false;
                }
                endPointX = item.Points[0];
                endPointY = item.Points[1];
                // Exactly one coordinate must change, so a diagonal or zero-length line rejects
                // the path.
                if (startPointX == endPointX && startPointY != endPointY || startPointX != endPointX && startPointY == endPointY)
                {
                    startPointX = endPointX;
                    startPointY = endPointY;
                    points++;
                }
                else
                {
                    return false;
                }

                item = item.Next;
                // Stops after the third line; the item after it is checked below.
                if (points == 3)
                {
                    break;
                }
            }

            // Fewer than three lines means the path ended early. A path that ends with a fourth
            // LineTo back to the start also fails below, because the item after the third line
            // must be Close.
            if (points != 3)
            {
                return false;
            }

            // last item must be closepath.
            if (item == null)
            {
                return false;
            }
            // must be close.
            if (item.ItemCommand != GraphicPathCommand.Close)
            {
                return false;
            }

            // The edge back to the MoveTo point comes only from Close, so it must be axis-aligned
            // too, and nothing may follow Close.
            if (((startPointX == firstStartPointX && startPointY != firstStartPointY) || (startPointX != firstStartPointX && startPointY == firstStartPointY)) && item.Next == null)
            {
                return true;
            }
            return false;
        }

        #endregion
        /// <summary>
        /// Narrows each value to float one for one; an empty array gives an empty array, and values
        /// beyond float range become infinity.
        /// </summary>
        internal static float[] Disconnect(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                result[i] = (float)values[i];
            }
            return result;
        }

        #region 1-bit image
        /// <summary>
        /// Converts 1-bit image.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> ProcessAssistant(GraphicImage image, byte[] color)
        {
            // Treats the image as a stencil: every pixel gets the RGB of color[0..2], and its bit
            // picks the alpha, color[3] for 1 and 0 for 0. Only the first strip is read.
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream indexImageStream = surface.VisualImage.ImageStream as PdfImageStream;
            // actual image data.
            int imageWidth = surface.Width;
            int imageHeight = surface.Height;
            byte[] imageStream = indexImageStream.Strips[0];

            // Each row starts on a byte boundary, so width 10 gives 2 bytes per row and the low
            // six bits of the second byte go unused. Data padded with zeros becomes transparent
            // pixels.
            int lineLength = (imageWidth + 7) / 8;
            imageStream = EnsureLength(imageStream, lineLength * imageHeight);

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(imageWidth, imageHeight);
            int[] resultBitmap = result.Bitmap;
            for (int y = 0; y < imageHeight; y++)
            {
                for (int x = 0; x < imageWidth; x += 8)
                {
                    // offset of image stream.
                    int offset = y * lineLength + x / 8;
                    // loop for pixel of byte.
                    for (int i = 0, count = Math.Min(imageWidth - x, 8); i < count; i++)
                    {
                        // 0 or 1, 1 is inverted color.
                        int value = (imageStream[offset] >> (7 - i)) & 0x01;
                        // The product color[3] * value is shifted as a whole, so a 0 bit gives
                        // alpha 0. An alpha of 128 or more makes the int negative while still
                        // holding the right bits.
                        resultBitmap[y * imageWidth + x + i] =
                            (color[3] * value << 24) +
                            (color[0] << 16) +
                            (color[1] << 8) +
                            (color[2]);
                    }
                }
            }

            return result;
        }
        #endregion

        #region index image
        /// <summary>
        /// Converts index image.
        /// </summary>
        internal static PdfArgbIntRenderingSurface ResolveTextFile(GraphicImage image)
        {
            // Palette entries are four bytes each, read as red, green, blue, alpha and repacked as
            // alpha, red, green, blue. Bit depths other than 8, 4, 2 and 1 match no case, and the
            // surface is returned with no pixel written.
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream indexImageStream = surface.VisualImage.ImageStream as PdfImageStream;
            // actual image data.
            int imageWidth = surface.Width;
            int imageHeight = surface.Height;
            byte[] palette = surface.VisualImage.Palette;
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(imageWidth, imageHeight);
            int[] resultBitmap = result.Bitmap;
            byte[] imageStream = indexImageStream.Strips[0];

            int lineLength, value;
            int bits = surface.VisualImage.BitsPerComponent;
            switch (bits)
            {
                case 8:
                    {
                        // At 8 bits each byte is one pixel and rows have no padding. The palette
                        // is padded to 256 entries so any byte indexes within it, and entries
                        // filled by padding give transparent black.
                        imageStream = EnsureLength(imageStream, imageWidth * imageHeight);
                        palette = EnsureLength(palette, 256 * 4);
                        for (int y = 0; y < imageHeight; y++)
                        {
                            for (int x = 0; x < imageWidth; x++)
                            {
                                int offset = y * imageWidth + x;
                                int index = imageStream[offset];
                                resultBitmap[offset] =
                                    (palette[index * 4 + 3] << 24) +
                                    (palette[index * 4 + 0] << 16) +
                                    (palette[index * 4 + 1] << 8) +
                                    (palette[index * 4 + 2]);
                            }
                        }
                        break;
                    }
                case 4:
                    {
                        // Two pixels per byte, high nibble first. Width 5 gives a 3-byte stride,
                        // and the low nibble of each row's last byte goes unused.
                        lineLength = (imageWidth + 1) / 2;
                        imageStream = EnsureLength(imageStream, lineLength * imageHeight);
                        palette = EnsureLength(palette, 16 * 4);
                        for (int y = 0; y < imageHeight; y++)
                        {
                            for (int x = 0; x < imageWidth; x += 2)
                            {
                                // offset of image stream.
                                int offset = y * lineLength + x / 2;
                                // offset count.
                                int count = Math.Min(imageWidth - x, 2);
                                // For i = 0 the byte shifts by 4 to take the high nibble, and for
                                // i = 1 by 0. The count is 1 for a lone last pixel.
                                for (int i = 0; i < count; i++)
                                {
                                    // get part of byte.
                                    value = (imageStream[offset] >> (4 * (1 - i))) & 0x0F;
                                    resultBitmap[y * imageWidth + x + i] =
                                        (palette[(value * 4) + 3] << 24) +
                                        (palette[(value * 4) + 0] << 16) +
                                        (palette[(value * 4) + 1] << 8) +
                                        (palette[(value * 4) + 2]);
                                }
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        // Four pixels per byte, with shifts of 6, 4, 2 and 0 from the leftmost
                        // pixel; width 6 gives a 2-byte stride.
                        lineLength = (imageWidth + 3) / 4;
                        imageStream = EnsureLength(imageStream, lineLength * imageHeight);
                        palette = EnsureLength(palette, 4 * 4);
                        for (int y = 0; y < imageHeight; y++)
                        {
                            for (int x = 0; x < imageWidth; x += 4)
                            {
                                // offset of image stream.
                                int offset = y * lineLength + x / 4;
                                // offset count.
                                int count = Math.Min(imageWidth - x, 4);
                                for (int i = 0; i < count; i++)
                                {
                                    // get part of byte.
                                    value = (imageStream[offset] >> (2 * (3 - i))) & 0x03;
                                    resultBitmap[y * imageWidth + x + i] =
                                        (palette[(value * 4) + 3] << 24) +
                                        (palette[(value * 4) + 0] << 16) +
                                        (palette[(value * 4) + 1] << 8) +
                                        (palette[(value * 4) + 2]);
                                }
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        // Uses the same bit order as the 1-bit stencil, but each bit indexes a
                        // two-entry palette instead of picking alpha.
                        lineLength = (imageWidth + 7) / 8;
                        imageStream = EnsureLength(imageStream, lineLength * imageHeight);
                        palette = EnsureLength(palette, 2 * 4);
                        int count = 8;
                        for (int y = 0; y < imageHeight; y++)
                        {
                            for (int x = 0; x < imageWidth; x += 8)
                            {
                                // offset of image stream.
                                int offset = y * lineLength + x / 8;
                                // in byte length.
                                count = Math.Min(imageWidth - x, 8);
                                for (int i = 0; i < count; i++)
                                {
                                    // get part of byte.
                                    value = (imageStream[offset] >> (7 - i)) & 0x01;
                                    resultBitmap[y * imageWidth + x + i] =
                                        (palette[(value * 4) + 3] << 24) +
                                        (palette[(value * 4) + 0] << 16) +
                                        (palette[(value * 4) + 1] << 8) +
                                        (palette[(value * 4) + 2]);
                                }
                            }
                        }
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Returns the data, padded with zero bytes when shorter than the given length.
        /// </summary>
        private static byte[] EnsureLength(byte[] data, int length)
        {
            // An array that is already long enough is returned as it is. Otherwise the data is
            // copied to the start of a new zero-filled array of the given length, so 5 bytes asked
            // for 8 keep those 5 and gain 3 zeros; null data gives all zeros.
            if (data != null && data.Length >= length)
            {
                return data;
            }
            byte[] padded = new byte[length];
            if (data != null)
            {
                Buffer.BlockCopy(data, 0, padded, 0, data.Length);
            }
            return padded;
        }
        #endregion
    }
}
