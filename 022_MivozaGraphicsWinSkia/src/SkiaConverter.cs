/*
 * Groups version constants, static converters from graphics data to Skia and ARGB forms, and a
 * reader for PDF mesh shading data. SkiaConverter turns operator-coded paths into SKPath objects
 * and PDF matrices into SKMatrix values. It also turns 1-bit stencil masks and palette images,
 * taken from the first strip of an image stream, into packed 32-bit ARGB buffers. Before the image
 * loops run, HasSampleData checks that the strip holds every padded row; if not, the surface is
 * returned with no pixels written. MeshShadingReader is set up once by Init and then pulls
 * vertices from one bit reader in stream order into MeshVertex objects, each a transformed
 * position plus an RGB color between 0 and 1.
 */
namespace Mivoza.Graphics.Win.Skia
{
    using System;
    using SkiaSharp;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Version strings kept as constants; the product string is private, while the assembly and
    /// file strings are visible inside the assembly.
    /// </summary>
    internal class VersionInfo
    {
        private const string ProductVersion = "15.3.1";
        internal const string AssemblyVersion = "15.3.1.0";
        internal const string FileVersion = "15.3.1";
    }

    internal class SkiaConverter
    {
        /// <summary>
        /// Converts the operator range of a path into an SKPath, reading each operator's
        /// coordinates from the point array in x, y pairs starting at PointsStart. The last end
        /// point is kept because operator 3 uses it as its first control point.
        /// </summary>
        internal static SKPath ToSkiaPath(GraphicPath path)
        {
            SKPath skPath = new SKPath();
            float lastX = 0;
            float lastY = 0;

            float x1, y1, x2, y2, x3, y3;

            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;

            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    // Operator 0 moves to one point, and operator 1 draws a line to one point.
                    case 0:
                        lastX = (float)path.Points[pointIndex++];
                        lastY = (float)path.Points[pointIndex++];
                        skPath.MoveTo(lastX, lastY);
                        break;
                    case 1:
                        lastX = (float)path.Points[pointIndex++];
                        lastY = (float)path.Points[pointIndex++];
                        skPath.LineTo(lastX, lastY);
                        break;
                    // Operator 2 is a full cubic: two control points and an end point.
                    case 2:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                        lastX = x3; lastY = y3;
                        break;
                    // Operator 3 reads only the second control point and the end point; the first
                    // control point is the current point.
                    case 3:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skPath.CubicTo(lastX, lastY, x2, y2, x3, y3);
                        lastX = x3; lastY = y3;
                        break;
                    // Operator 4 repeats the end point as the second control point.
                    case 4:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        skPath.CubicTo(x1, y1, x3, y3, x3, y3);
                        lastX = x3; lastY = y3;
                        break;
                    // Operator 5 closes the contour without reading points or moving the tracked
                    // point. Codes not listed are skipped without consuming points.
                    case 5:
                        skPath.Close();
                        break;
                }

                operatorIndex += 1;
            }

            return skPath;
        }

        /// <summary>
        /// Places M11, M21 and TX in Skia's first row and M12, M22 and TY in its second, matching
        /// x' = M11 x + M21 y + TX. Persp2 is 1 because the other perspective fields default to 0;
        /// together they make the bottom row 0, 0, 1.
        /// </summary>
        internal static SKMatrix ToSkiaMatrix(PdfMatrix matrix)
        {
            SKMatrix skMatrix = new SKMatrix {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY };

            return skMatrix;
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
        /// Builds an ARGB surface from a 1-bit stencil mask. A set bit yields color[3] as alpha
        /// over the RGB in color[0] to color[2]; a clear bit yields the same RGB with alpha 0. The
        /// image is read as an ImageRenderingSurface over a PdfImageStream.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CreateStencilMaskSurface(GraphicImage image, byte[] color)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            int bit, x, offset, y, count, value;

            byte[] data = imageStream.Strips[0];

            // Rows are padded to whole bytes, so a width of 10 gives stride 2.
            int stride = (width + 7) / 8;

            PdfArgbRenderingSurface<int> result = new PdfArgbRenderingSurface<int>(width, height);

            // Checks that the whole padded mask is present first, so the loops below can index
            // data directly. A null or short strip gives a surface with no pixels written.
            if (!HasSampleData(data, stride, height))
            {
                return result;
            }

            int[] pixels = result.Bitmap;

            for (y = 0; y < height; y += 1)
            {
                for (x = 0; x < width; x += 8)
                {
                    offset = (y * stride) + (x / 8);

                    // Bits run most significant first, and a row's last byte may hold fewer than
                    // eight pixels. At width 10 that byte holds x 8 and 9, and x 9 is read with a
                    // shift of 6.
                    for (count = Math.Min(width - x, 8), bit = 0; bit < count; bit += 1)
                    {
                        value = (data[offset] >> (7 - bit)) & 0x01;
                        pixels[(y * width) + x + bit] = (color[3] * value << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Expands palette images of 8, 4, 2 or 1 bits per sample to ARGB through PaletteColor. Any
        /// other depth, or a strip shorter than stride * height for the depth, returns the surface
        /// with no pixels written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface CreateIndexedImageSurface(GraphicImage image)
        {
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            int width = surface.Width;
            int height = surface.Height;
            int sample, x, y, index, stride, count;
            byte[] palette = surface.VisualImage.Palette;

            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);

            int[] pixels = result.Bitmap;

            byte[] data = imageStream.Strips[0];

            int colorIndex4, colorIndex2, colorIndex1;

            switch (surface.VisualImage.BitsPerComponent)
            {
                default: return result;

                // One byte per sample and no padding, so the stride passed to the check is the
                // width itself.
                case 0x08:
                    if (!HasSampleData(data, width, height))
                    {
                        return result;
                    }

                    for (y = 0; y < height; y += 1)
                    {
                        for (x = 0; x < width; x += 1)
                        {
                            index = data[(y * width) + x];
                            pixels[(y * width) + x] = PaletteColor(palette, index);
                        }
                    }

                    break;

                // Two samples share a byte, high nibble first. Width 5 gives stride 3, leaving the
                // low nibble of each row's last byte unused.
                case 0x04:
                    stride = (width + 1) / 2;

                    if (!HasSampleData(data, stride, height))
                    {
                        return result;
                    }

                    colorIndex4 = 0;

                    for (y = 0; y < height; y += 1)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            index = (y * stride) + (x / 2);
                            count = Math.Min(width - x, 2);
                            for (sample = 0; sample < count; sample += 1)
                            {
                                // For byte 0xA3 the first sample is 10 and the second is 3.
                                colorIndex4 = (data[index] >> (4 * (1 - sample))) & 0x0F;
                                pixels[(y * width) + x + sample] = PaletteColor(palette, colorIndex4);
                            }
                        }
                    }

                    break;

                // Four samples share a byte, so width 6 gives stride (6 + 3) / 4 = 2.
                case 0x02:
                    stride = (width + 3) / 4;

                    if (!HasSampleData(data, stride, height))
                    {
                        return result;
                    }

                    colorIndex2 = 0;

                    for (y = 0; y < height; y += 1)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            index = (y * stride) + (x / 4);

                            count = Math.Min(width - x, 4);

                            for (sample = 0; sample < count; sample += 1)
                            {
                                // The pair for sample s sits at bits 7 - 2s and 6 - 2s, so byte
                                // 0xE4 gives 3, 2, 1, 0.
                                colorIndex2 = (data[index] >> (2 * (3 - sample))) & 0x03;
                                pixels[(y * width) + x + sample] = PaletteColor(palette, colorIndex2);
                            }
                        }
                    }

                    break;

                // Eight one-bit samples share a byte, so only palette entries 0 and 1 are used.
                case 0x01:
                    stride = (width + 7) / 8;

                    if (!HasSampleData(data, stride, height))
                    {
                        return result;
                    }

                    count = 8;

                    colorIndex1 = 0;

                    for (y = 0; y < height; y += 1)
                    {
                        for (x = 0; x < width; x += 8)
                        {
                            index = (y * stride) + (x / 8);

                            count = Math.Min(width - x, 8);
                            for (sample = 0; sample < count; sample += 1)
                            {
                                colorIndex1 = (data[index] >> (7 - sample)) & 0x01;
                                pixels[(y * width) + x + sample] = PaletteColor(palette, colorIndex1);
                            }
                        }
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// The product is computed as a long so that a large stride times height cannot wrap around
        /// in int arithmetic and pass the check.
        /// </summary>
        private static bool HasSampleData(byte[] data, int stride, int height)
        {
            return data != null && data.Length >= (long)stride * height;
        }

        /// <summary>
        /// Unpacks a four-byte palette entry, taken as red, green, blue, alpha, into one int with
        /// alpha in the top byte. An entry past the palette end gives 0. Entry 3 reads bytes 12 to
        /// 15 and needs at least 16 bytes.
        /// </summary>
        private static int PaletteColor(byte[] palette, int colorIndex)
        {
            int offset = 4 * colorIndex;

            if (offset + 3 >= palette.Length)
            {
                return 0;
            }

            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }
    }

    /// <summary>
    /// Position and RGB color of one mesh vertex, filled in place by MeshShadingReader.
    /// </summary>
    internal class MeshVertex
    {
        internal double X = 0;
        internal double Y = 0;
        internal double Red = 0;
        internal double Green = 0;
        internal double Blue = 0;
    }

    /// <summary>
    /// Decodes mesh shading vertices. Init must return true before EndOfData, ReadVertex or
    /// ReadVertices is used, since all of them go through the bit reader it creates.
    /// </summary>
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// Divisors for scaling raw values into the Decode ranges. The coordinate divisor is -1 at
        /// 32 bits and is read as unsigned.
        /// </summary>
        private int maxCoordinateValue;
        private int maxComponentValue;

        private double minX;
        private double maxX;
        private double minY;
        private double maxY;

        private double[] minComponents;
        private double[] maxComponents;

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader reader;

        internal MeshShadingReader()
        {
        }

        internal bool EndOfData
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Fails in four cases: the shading is not a stream, a bit width is zero, the color space
        /// has more than eight components, or Decode does not hold exactly the expected count of
        /// numbers.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            // BitsPerCoordinate defaults to 0, so a shading without it fails the check below.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            if (componentCount > 8)
            {
                return false;
            }

            // With functions, the data holds a single value per vertex, so only one component is
            // decoded.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            // For example, 8 bits gives 255 for either divisor.
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // RGB without functions needs 4 + 6 = 10 numbers; any color space with functions needs
            // 6.
            if (decode == null || decode.Length != 4 + (componentCount * 2))
            {
                return false;
            }

            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);

            minComponents = new double[componentCount];
            maxComponents = new double[componentCount];

            for (int index = 0; index < componentCount; index += 1)
            {
                minComponents[index] = decode.GetElementAsNumber((index * 2) + 4);
                maxComponents[index] = decode.GetElementAsNumber((index * 2) + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Masks the flag to its low two bits, giving 0 to 3.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear scaling: with 8 bits, minX -10 and maxX 10, a raw 255 gives -10 + 255 * 20 /
            // 255 = 10.
            x = minX + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue);
            y = minY + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int threadId)
        {
            int index;

            double[] components = new double[8];

            for (index = 0; index < componentCount; index += 1)
            {
                // Components are decoded into the first componentCount slots of the eight-slot
                // buffer. With range 0 to 1 and 8 bits, raw 51 maps to 0.2.
                components[index] = minComponents[index] + (reader.ReadBits(bitsPerComponent) * (maxComponents[index] - minComponents[index]) / maxComponentValue);
            }

            byte[] rgb = new byte[3];

            // One function gives all components from the decoded parametric value; an array
            // gives one function per component.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                double[] input = components;
                // Every function receives the same decoded input, and only the first value of each
                // result is kept.
                components = new double[8];
                for (index = 0; index < functions.Length; index += 1)
                {
                    components[index] = functions[index].Calculate(input)[0];
                }
            }

            // threadId is passed unchanged to the conversion, which fills three bytes. They are
            // scaled to 0 to 1 below, so 255 becomes 1.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, threadId);

            red = rgb[0] / (double)byte.MaxValue;
            green = rgb[1] / (double)byte.MaxValue;
            blue = rgb[2] / (double)byte.MaxValue;
        }

        /// <summary>
        /// Reads the flag, position and color in their packed order and transforms the position by
        /// the matrix. It then skips to the next byte boundary so the next vertex starts on a whole
        /// byte, and returns the flag to the caller.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int threadId)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, threadId);

            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] without reading flags. Stops
        /// with false once the data is exhausted, keeping the vertices read so far, and returns
        /// true when all count vertices were read.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int threadId)
        {
            for (int index = start; index < start + count; index += 1)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
                matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);

                ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, threadId);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
