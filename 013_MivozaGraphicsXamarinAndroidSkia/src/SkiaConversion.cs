/*
 * Converts rendering-layer geometry and images into forms SkiaSharp can draw. Paths are replayed
 * operator by operator into an SKPath, PDF matrices become SKMatrix values, and double arrays
 * become float arrays. Two image helpers unpack packed sample rows into 32-bit ARGB surfaces. Both
 * read the first strip of the image stream, pad each row to whole bytes and take bits most
 * significant first; the indexed helper looks up colors through PaletteColor.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class SkiaConversion
    {
        /// <summary>
        /// Walks Operators from OperatorsStart and consumes Points from PointsStart. Move and line
        /// use 2 values, the full cubic 6, each short cubic 4, and close none. lastX and lastY
        /// track the current point, which the short cubic forms need.
        /// </summary>
        internal static SkiaSharp.SKPath ToSkPath(MivaFen.Rendering.Core.GraphicPath path)
        {
            SkiaSharp.SKPath skPath = new SkiaSharp.SKPath();
            float lastX = 0.0f;
            float lastY = 0.0f;
            // The point index advances apart from the operator index, so each operator's point
            // count must match or every later coordinate shifts.
            int pointIndex = path.PointsStart;
            for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0:
                        lastX = (float) path.Points[pointIndex++];
                        lastY = (float) path.Points[pointIndex++];
                        skPath.MoveTo(lastX, lastY);
                        break;
                    case 1:
                        lastX = (float) path.Points[pointIndex++];
                        lastY = (float) path.Points[pointIndex++];
                        skPath.LineTo(lastX, lastY);
                        break;
                    case 2:
                        // These variables share the switch block's scope, so the later case
                        // sections reuse them after assigning them.
                        float x1 = (float) path.Points[pointIndex++];
                        float y1 = (float) path.Points[pointIndex++];
                        float x2 = (float) path.Points[pointIndex++];
                        float y2 = (float) path.Points[pointIndex++];
                        float x3 = (float) path.Points[pointIndex++];
                        float y3 = (float) path.Points[pointIndex++];
                        skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                        lastX = x3;
                        lastY = y3;
                        break;
                    case 3:
                        x2 = (float) path.Points[pointIndex++];
                        y2 = (float) path.Points[pointIndex++];
                        x3 = (float) path.Points[pointIndex++];
                        y3 = (float) path.Points[pointIndex++];
                        // The first control point is the current point: from (0,0), operands
                        // (1,2),(3,4) give CubicTo(0,0,1,2,3,4).
                        skPath.CubicTo(lastX, lastY, x2, y2, x3, y3);
                        lastX = x3;
                        lastY = y3;
                        break;
                    case 4:
                        x1 = (float) path.Points[pointIndex++];
                        y1 = (float) path.Points[pointIndex++];
                        x3 = (float) path.Points[pointIndex++];
                        y3 = (float) path.Points[pointIndex++];
                        // The second control point equals the end point.
                        skPath.CubicTo(x1, y1, x3, y3, x3, y3);
                        lastX = x3;
                        lastY = y3;
                        break;
                    case 5:
                        skPath.Close();
                        break;
                }
            }
            return skPath;
        }

        /// <summary>
        /// PDF maps x' = M11*x + M21*y + TX and y' = M12*x + M22*y + TY, so M21 goes to SkewX and
        /// M12 to SkewY. The perspective row stays 0, 0, 1, which keeps the transform affine. A
        /// pure translation with TX 10 and TY 20 gives TransX 10 and TransY 20.
        /// </summary>
        internal static SkiaSharp.SKMatrix ToSkMatrix(MivaFen.Graphics.PdfMatrix matrix)
        {
            return new SkiaSharp.SKMatrix()
            {
                Persp2 = 1.0f,
                ScaleX = (float) matrix.M11,
                SkewX = (float) matrix.M21,
                SkewY = (float) matrix.M12,
                ScaleY = (float) matrix.M22,
                TransX = (float) matrix.TX,
                TransY = (float) matrix.TY
            };
        }

        internal static float[] ToFloatArray(double[] values)
        {
            float[] result = new float[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                // Narrowing to float can lose precision for very large or very fine values.
                result[index] = (float) values[index];
            }
            return result;
        }

        /// <summary>
        /// Builds an ARGB surface from a 1-bit stencil image. Every pixel takes color[0..2] as RGB;
        /// alpha is color[3] where the bit is 1 and 0 where it is 0, so color must hold at least
        /// four bytes. Example: color {255, 0, 0, 128} with bit 1 gives 0x80FF0000, which is
        /// negative as an int, as is any alpha of 128 or more.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> CreateStencilMaskSurface(MivaFen.Rendering.Core.GraphicImage image, byte[] color)
        {
            MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface imageSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
            int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface) imageSurface).Width;
            int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface) imageSurface).Height;
            byte[] data = imageStream.Strips[0];
            // Rows are padded to whole bytes, so a width of 10 needs 2 bytes per row.
            int stride = (width + 7) / 8;
            MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> surface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);
            int[] pixels = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column += 8)
                {
                    int byteIndex = row * stride + column / 8;
                    // Short data ends this row early, and pixels not reached keep their initial
                    // values. Each later row still starts from its own offset.
                    if (byteIndex >= data.Length)
                    {
                        break;
                    }
                    // count trims the last byte of a row to the pixels that remain; bits run from
                    // the most significant down.
                    for (int count = Math.Min(width - column, 8), bit = 0; bit < count; bit++)
                    {
                        int sample = ((int) data[byteIndex] >> (7 - bit)) & 1;
                        pixels[row * width + column + bit] = (color[3] * sample << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }
            return surface;
        }

        /// <summary>
        /// Expands palette-indexed samples of 1, 2, 4 or 8 bits into ARGB pixels; any other bit
        /// depth writes no pixels. Each branch uses the padded-row layout and bounds check of the
        /// stencil helper and differs only in samples per byte.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface CreateIndexedSurface(MivaFen.Rendering.Core.GraphicImage image)
        {
            MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface imageSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
            int width = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface) imageSurface).Width;
            int height = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface) imageSurface).Height;
            byte[] palette = imageSurface.VisualImage.Palette;
            MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface surface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);
            int[] pixels = surface.Bitmap;
            byte[] data = imageStream.Strips[0];
            switch (imageSurface.VisualImage.BitsPerComponent)
            {
                case 1:
                {
                    int stride = (width + 7) / 8;
                    int paletteIndex = 0;
                    for (int row = 0; row < height; row++)
                    {
                        for (int column = 0; column < width; column += 8)
                        {
                            int byteIndex = row * stride + column / 8;
                            if (byteIndex >= data.Length)
                            {
                                break;
                            }
                            int count = Math.Min(width - column, 8);
                            for (int sample = 0; sample < count; sample++)
                            {
                                paletteIndex = (int) (data[byteIndex] >> (7 - sample)) & 1;
                                pixels[row * width + column + sample] = PaletteColor(palette, paletteIndex);
                            }
                        }
                    }
                    break;
                }
                case 2:
                {
                    int stride = (width + 3) / 4;
                    int paletteIndex = 0;
                    for (int row = 0; row < height; row++)
                    {
                        for (int column = 0; column < width; column += 4)
                        {
                            int byteIndex = row * stride + column / 4;
                            if (byteIndex >= data.Length)
                            {
                                break;
                            }
                            int count = Math.Min(width - column, 4);
                            for (int sample = 0; sample < count; sample++)
                            {
                                // Two-bit samples go high bits first: byte 0b11100100 gives
                                // indices 3, 2, 1, 0 for shifts 6, 4, 2, 0.
                                paletteIndex = (int)(data[byteIndex] >> (2 * (3 - sample))) & 3;
                                pixels[row * width + column + sample] = PaletteColor(palette, paletteIndex);
                            }
                        }
                    }
                    break;
                }
                case 4:
                {
                    int stride = (width + 1) / 2;
                    int paletteIndex = 0;
                    for (int row = 0; row < height; row++)
                    {
                        for (int column = 0; column < width; column += 2)
                        {
                            int byteIndex = row * stride + column / 2;
                            if (byteIndex >= data.Length)
                            {
                                break;
                            }
                            int count = Math.Min(width - column, 2);
                            for (int sample = 0; sample < count; sample++)
                            {
                                // The high nibble comes first: byte 0x5A gives index 5, then 10.
                                paletteIndex = (int) (data[byteIndex] >> (4 * (1 - sample))) & 15;
                                pixels[row * width + column + sample] = PaletteColor(palette, paletteIndex);
                            }
                        }
                    }
                    break;
                }
                case 8:
                    // One byte per pixel, so rows are unpadded and the stride equals the width.
                    for (int row = 0; row < height; row++)
                    {
                        for (int column = 0; column < width; column++)
                        {
                            int dataIndex = row * width + column;
                            // Once the data runs out, every later index is larger too, so all
                            // remaining pixels are skipped.
                            if (dataIndex >= data.Length)
                            {
                                break;
                            }
                            int paletteIndex = data[dataIndex];
                            pixels[row * width + column] = PaletteColor(palette, paletteIndex);
                        }
                    }
                    break;
            }
            return surface;
        }

        /// <summary>
        /// Palette entries are four bytes in R, G, B, A order and are repacked as ARGB. A null
        /// palette, or an index whose entry does not fully fit, returns 0, which is transparent
        /// black. With an 8-byte palette, index 1 uses offset 4 and passes because 7 &lt; 8; index
        /// 2 fails.
        /// </summary>
        private static int PaletteColor(byte[] palette, int paletteIndex)
        {
            int offset = 4 * paletteIndex;
            if (palette == null || offset < 0 || offset + 3 >= palette.Length)
            {
                return 0;
            }
            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }
}
