/*
 * Turns renderer data into SkiaSharp objects and ARGB pixel buffers, and reads shading-mesh
 * vertices from a bit stream. StoreFactory's static helpers are stateless: they rebuild an
 * operator/point path as an SKPath, map a PdfMatrix to an SKMatrix, narrow double arrays to
 * floats, and unpack packed 1-, 2-, 4- or 8-bit image rows into int bitmaps. ActivatorContext is
 * stateful: OpenTextFile must succeed first, because it loads the bit widths, decode ranges, color
 * space, functions and reader that every later read uses. Each vertex read by OrderDatabase or
 * FindAspect is written into an XmlFileScope.
 */
using System;
using SkiaSharp;
namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// Holds only string constants; no code here reads them.
    /// </summary>
    internal class ContextManager
    {
        private const string ShortVersion = "14.0.5";

        internal const string childManager = "14.0.5.0";

        internal const string firstId = "14.0.5";
    }
}
namespace Mivoza.Graphics.Win.Skia
{
    internal class StoreFactory
    {
        public StoreFactory()
        {

        }

        /// <summary>
        /// Walks the operator codes from OperatorsStart and consumes coordinate pairs from
        /// PointsStart in step. MoveTo and LineTo take 2 numbers, CurveTo 6, CurveToV and CurveToY
        /// 4 each, ClosePath none. Other codes add nothing and consume no points.
        /// </summary>
        internal static SKPath AllocateWindow(global::MivaFen.Rendering.Core.GraphicPath graphicPath)
        {
            SKPath skPath = new SKPath();

            // Tracks the current point, because CurveToV uses it as its first control point.
            float x = 0; float y = 0;
            float x1; float y1; float x2; float y2; float x3; float y3;

            int pointIndex = graphicPath.PointsStart;
            for (int operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    case 0: ////MoveTo
                        x = (float)graphicPath.Points[pointIndex++]; y = (float)graphicPath.Points[pointIndex++];
                        skPath.MoveTo(x, y);
                        break;

                    case 1: ////LineTo
                        x = (float)graphicPath.Points[pointIndex++]; y = (float)graphicPath.Points[pointIndex++];
                        skPath.LineTo(x, y);
                        break;

                    case 2: ////CurveTo
                        x1 = (float)graphicPath.Points[pointIndex++]; y1 = (float)graphicPath.Points[pointIndex++];
                        x2 = (float)graphicPath.Points[pointIndex++]; y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++]; y3 = (float)graphicPath.Points[pointIndex++];
                        skPath.CubicTo(x1, y1, x2, y2, x3, y3);
                        x = x3; y = y3;
                        break;

                    case 3: ////CurveToV
                        x2 = (float)graphicPath.Points[pointIndex++]; y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++]; y3 = (float)graphicPath.Points[pointIndex++];
                        // The omitted first control point is the current point: with the pen at
                        // (1,1), points 2,2,3,3 give CubicTo(1,1,2,2,3,3).
                        skPath.CubicTo(x, y, x2, y2, x3, y3);
                        x = x3; y = y3;
                        break;

                    case 4: ////CurveToY
                        x1 = (float)graphicPath.Points[pointIndex++]; y1 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++]; y3 = (float)graphicPath.Points[pointIndex++];
                        // The omitted second control point equals the end point, so (x3,y3) is
                        // passed twice.
                        skPath.CubicTo(x1, y1, x3, y3, x3, y3);
                        x = x3; y = y3;
                        break;

                    case 5: ////ClosePath
                        skPath.Close();
                        break;
                }
            }

            return skPath;
        }

        /// <summary>
        /// Uses the PDF row-vector layout, so x' = M11·x + M21·y + TX. M21 therefore lands in SkewX
        /// and M12 in SkewY. The perspective terms other than Persp2 stay 0, so the matrix is
        /// affine.
        /// </summary>
        internal static SKMatrix AllocateConnection(global::MivaFen.Graphics.PdfMatrix matrix)
        {
            return new SKMatrix
                   {
                       Persp2 = 1,
                       ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22,
                       TransX = (float)matrix.TX, TransY = (float)matrix.TY
                   };
        }

        /// <summary>
        /// Narrows each double to float at the same index. An empty input gives an empty array.
        /// </summary>
        internal static float[] NavigateDomain(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }

            return result;
        }

        /// <summary>
        /// Unpacks a 1-bit mask from the first strip into an ARGB bitmap using one color. The color
        /// array is read as R, G, B, A at indices 0 to 3.
        /// </summary>
        internal static global::MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> DisconnectMethod(global::MivaFen.Rendering.Core.GraphicImage image,
                                                                                                                    byte[] color)
        {
            global::MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface renderingSurface = image.Image as global::MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            global::MivaFen.Core.PdfImageStream imageStream = renderingSurface.VisualImage.ImageStream as global::MivaFen.Core.PdfImageStream;

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;

            byte[] imageSource = imageStream.Strips[0];

            // Rows are padded to whole bytes: a width of 10 gives (10+7)>>3 = 2 bytes per row.
            int stride = (width + 7) >> 3;
            int currentStride;
            var renderingDestination = new global::MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);
            int[] target = renderingDestination.Bitmap;
            for (int scan = 0; scan < height; scan++)
            {
                // Stops at the first row that does not fit entirely in the strip, so that row and
                // all later rows are not written.
                if ((long)(scan + 1) * stride > imageSource.Length)
                {
                    break;
                }

                for (int x = 0; x < width; x += 8)
                {
                    currentStride = (scan * stride) + (x >> 3);
                    // Handles at most 8 pixels per byte, fewer in the last byte of a row: width 10
                    // gives 8 and then 2.
                    for (int bitCounter = Math.Min(width - x, 8), bitIndex = 0; bitIndex < bitCounter; bitIndex++)
                    {
                        // Bits are read from the most significant one down, so bit 7 is the
                        // leftmost pixel.
                        int colorIndex = (imageSource[currentStride] >> (7 - bitIndex)) & 0x1;
                        // A 0 bit yields alpha 0 while keeping the RGB channels. A 1 bit yields
                        // alpha color[3]. Multiplication binds before the shift.
                        target[(scan * width) + x + bitIndex] = (color[3] * colorIndex << 24) + (color[0] << 16) +
                                                                (color[1] << 8) + color[2];
                    }
                }
            }

            return renderingDestination;
        }

        /// <summary>
        /// Expands palette-indexed pixels into ARGB ints. Row layout depends on BitsPerComponent.
        /// Any depth other than 1, 2, 4 or 8 leaves the bitmap unwritten.
        /// </summary>
        internal static global::MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface QuoteNode(global::MivaFen.Rendering.Core.GraphicImage image)
        {
            global::MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface renderingSurface = image.Image as global::MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            global::MivaFen.Core.PdfImageStream imageStream = renderingSurface.VisualImage.ImageStream as global::MivaFen.Core.PdfImageStream;

            int width = renderingSurface.Width;
            int height = renderingSurface.Height;
            byte[] palette = renderingSurface.VisualImage.Palette;

            var renderingDestination = new global::MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);
            int[] target = renderingDestination.Bitmap;
            byte[] imageSource = imageStream.Strips[0];

            int colorIndex;
            int stride; int currentStride; int bitCounter; int bitIndex;
            switch (renderingSurface.VisualImage.BitsPerComponent)
            {
                case 1:
                    stride = (width + 7) >> 3;
                    bitCounter = 8;
                    for (int y = 0; y < height; y++)
                    {
                        // Same rule in each case: decoding ends at the first row that would read
                        // past the end of the strip.
                        if ((long)(y + 1) * stride > imageSource.Length)
                        {
                            break;
                        }

                        for (int x = 0; x < width; x += 8)
                        {
                            currentStride = (y * stride) + (x >> 3);
                            bitCounter = Math.Min(width - x, 8);
                            for (bitIndex = 0; bitIndex < bitCounter; bitIndex++)
                            {
                                colorIndex = (imageSource[currentStride] >> (7 - bitIndex)) & 0x1;
                                target[(y * width) + x + bitIndex] = PaletteColor(palette, colorIndex);
                            }
                        }
                    }

                    break;

                case 2:
                    // Four pixels per byte, with rows rounded up: a width of 5 gives 2 bytes.
                    stride = (width + 3) >> 2;
                    int colorIndex2;
                    for (int y = 0; y < height; y++)
                    {
                        if ((long)(y + 1) * stride > imageSource.Length)
                        {
                            break;
                        }

                        for (int x = 0; x < width; x += 4)
                        {
                            currentStride = (y * stride) + (x >> 2);
                            bitCounter = Math.Min(width - x, 4);
                            for (bitIndex = 0; bitIndex < bitCounter; bitIndex++)
                            {
                                // Pixels come from the high bits first: byte 0xE4 (11 10 01 00)
                                // gives indices 3, 2, 1, 0.
                                colorIndex2 = (imageSource[currentStride] >> (2 * (3 - bitIndex))) & 0x3;
                                target[(y * width) + x + bitIndex] = PaletteColor(palette, colorIndex2);
                            }
                        }
                    }

                    break;

                case 4:
                    stride = (width + 1) >> 1;
                    int colorIndex4;
                    for (int y = 0; y < height; y++)
                    {
                        if ((long)(y + 1) * stride > imageSource.Length)
                        {
                            break;
                        }

                        for (int x = 0; x < width; x += 2)
                        {
                            currentStride = (y * stride) + (x >> 1);
                            bitCounter = Math.Min(width - x, 2);
                            for (bitIndex = 0; bitIndex < bitCounter; bitIndex++)
                            {
                                // The high nibble is the left pixel: byte 0x5A gives index 5, then
                                // index 10.
                                colorIndex4 = (imageSource[currentStride] >> (4 * (1 - bitIndex))) & 0xF;
                                target[(y * width) + x + bitIndex] = PaletteColor(palette, colorIndex4);
                            }
                        }
                    }

                    break;

                case 8:
                    // One byte per pixel with no row padding, so the row length is exactly width.
                    for (int y = 0; y < height; y++)
                    {
                        if ((long)(y + 1) * width > imageSource.Length)
                        {
                            break;
                        }

                        for (int x = 0; x < width; x++)
                        {
                            // Here currentStride holds the palette index of the pixel, not a byte
                            // offset.
                            currentStride = imageSource[(y * width) + x];
                            target[(y * width) + x] = PaletteColor(palette, currentStride);
                        }
                    }

                    break;
            }

            return renderingDestination;
        }

        /// <summary>
        /// Reads 4-byte palette entries in R, G, B, A order and packs them as ARGB. A null palette,
        /// or an entry that would run past the end, gives 0. The offset is computed as a long so
        /// that a large index cannot overflow.
        /// </summary>
        private static int PaletteColor(byte[] palette, int colorIndex)
        {
            long offset = (long)colorIndex * 4;
            // With a 12-byte palette, index 2 (offset 8, last byte 11) is read, while index 3
            // (offset 12) returns 0.
            if (palette == null || offset + 3 >= palette.Length)
            {
                return 0;
            }

            int i = (int)offset;
            return (palette[i + 3] << 24) + (palette[i] << 16) + (palette[i + 1] << 8) + palette[i + 2];
        }
    }
}

namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// One mesh vertex. OrderDatabase and FindAspect fill previousWindow and childManager with the
    /// transformed x and y. They fill firstId, categoryToken and activeFont with red, green and
    /// blue in the 0 to 1 range.
    /// </summary>
    internal class XmlFileScope
    {
        internal double previousWindow, childManager, firstId, categoryToken;

        internal double activeFont;
    }

    /// <summary>
    /// Decodes mesh shading vertices. Call OpenTextFile first; on failure the fields may be only
    /// partly set and the reader stays null.
    /// </summary>
    internal class ActivatorContext
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

        /// <summary>
        /// Largest raw coordinate value. It is cast to uint when dividing, so the -1 stored for 32
        /// bits acts as 4294967295.
        /// </summary>
        private int maxCoordinate;

        private int maxComponent;

        private double xMin;

        private double xMax;

        private double yMin;

        private double yMax;

        private double[] componentMin;

        private double[] componentMax;

        private global::MivaFen.Graphics.PdfColorSpace colorSpace;

        /// <summary>
        /// Empty when the shading has no functions; in that case colors go straight to the color
        /// space.
        /// </summary>
        private global::MivaFen.PdfFunctions.PdfFunction[] functions;

        private global::MivaFen.Core.BitStreamReader reader;

        internal ActivatorContext()
        {
        }

        /// <summary>
        /// Reports whether the bit stream is exhausted. This is usable only after OpenTextFile has
        /// returned true.
        /// </summary>
        internal bool AttachPartition
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, when a bit width is 0, when the color
        /// space has more than 8 components, or when Decode is missing or has the wrong length.
        /// </summary>
        internal bool OpenTextFile(global::MivaFen.Rendering.Core.GraphicShading shading)
        {
            if (!(shading.CosShading is global::MivaFen.Core.Cos.PdfCosStream cosStream))
            {
                return false;
            }

            bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(global::MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
            // A missing BitsPerCoordinate defaults to 0, which is rejected below. BitsPerComponent
            // and BitsPerFlag default to 10 and 1.
            bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(global::MivaFen.Core.PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(global::MivaFen.Core.PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor keeps components in an 8-slot buffer, which is why the count is capped at
            // 8.
            if (componentCount > 8)
            {
                return false;
            }

            if (shading.Functions.Length != 0)
            {
                // With functions, each vertex carries a single parametric value instead of color
                // components.
                componentCount = 1;
            }

            // C# masks int shift counts to 5 bits, so 1 << 32 would be 1. The 32-bit case is
            // handled separately.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            if (!(cosStream[global::MivaFen.Core.PdfNames.Decode] is global::MivaFen.Core.Cos.PdfCosArray decodeArray) ||
                decodeArray.Length != 4 + (componentCount * 2))
            {
                return false;
            }

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int y = 0; y < componentCount; y++)
            {
                componentMin[y] = decodeArray.GetElementAsNumber((y * 2) + 4);
                componentMax[y] = decodeArray.GetElementAsNumber((y * 2) + 5);
            }

            reader = new global::MivaFen.Core.BitStreamReader(cosStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Keeps only the low two bits, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 0x3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linearly maps the raw value into [xMin, xMax]. With 16 bits, a raw 32768 lands just
            // past the midpoint (32768/65535).
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate);
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int y;
            var netFirstColor = new double[8];
            for (y = 0; y < componentCount; y++)
            {
                // Components are decoded the same way: with 8 bits, a raw 255 gives componentMax.
                netFirstColor[y] = componentMin[y] + (reader.ReadBits(bitsPerComponent) * (componentMax[y] - componentMin[y]) / maxComponent);
            }

            var rgb = new byte[3];
            if (functions.Length == 1)
            {
                // A single function maps the input to the full color-space component set.
                netFirstColor = functions[0].Calculate(netFirstColor);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                var input = netFirstColor;
                netFirstColor = new double[functions.Length];
                for (y = 0; y < functions.Length; y++)
                {
                    netFirstColor[y] = functions[y].Calculate(input)[0];
                }
            }

            // The count argument is passed through unchanged; rgb receives three bytes.
            colorSpace.ConvertToRgb(netFirstColor, 0, rgb, 0, count);

            // Scales the bytes to 0 to 1: 255 becomes 1.0 and 128 about 0.502.
            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        /// <summary>
        /// Reads one flagged vertex: flag, coordinates mapped through the matrix, then color. It
        /// returns the flag for the caller to act on.
        /// </summary>
        internal int OrderDatabase(XmlFileScope vertex, global::MivaFen.Graphics.PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.previousWindow, ref vertex.childManager);
            matrix.TransformPoint(ref vertex.previousWindow, ref vertex.childManager);
            ReadColor(ref vertex.firstId, ref vertex.categoryToken, ref vertex.activeFont, count);

            // Every vertex starts on a byte boundary, so any leftover bits are skipped.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] to vertices[start+length-1] without flags. Every slot must already
        /// hold an object. Returns false as soon as data runs out; vertices read before that keep
        /// their new values.
        /// </summary>
        internal bool FindAspect(XmlFileScope[] vertices, int start, int length, global::MivaFen.Graphics.PdfMatrix matrix, int count)
        {
            for (int y = start; y < start + length; y++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[y].previousWindow, ref vertices[y].childManager);
                matrix.TransformPoint(ref vertices[y].previousWindow, ref vertices[y].childManager);
                ReadColor(ref vertices[y].firstId, ref vertices[y].categoryToken, ref vertices[y].activeFont, count);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
