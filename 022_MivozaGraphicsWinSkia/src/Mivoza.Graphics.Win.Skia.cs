/*
 * Converts the renderer's own geometry and image data into SkiaSharp objects, and reads vertices
 * from packed shading mesh streams. The static helpers in DialogToken turn an operator/point path
 * into an SKPath, a PDF matrix into an SKMatrix, and one-bit or palette-indexed image data into
 * ARGB integer surfaces. ReferenceInvoker is stateful: TestToolbar must succeed first, because it
 * reads the bit widths and decode ranges and creates the bit reader. After that, AddFunction and
 * OrderReference pull vertices from that same reader into BookmarkFactory records. Each vertex
 * gets matrix-transformed coordinates and an RGB colour scaled to 0..1.
 */
using MivaFen.Rendering.Core;
using SkiaSharp;
using System;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.PdfFunctions;
namespace Mivoza.Graphics.Win.Skia
{
    #region DiskInfo

    /// <summary>
    /// Carries only string constants; instances hold no state.
    /// </summary>
    internal class DiskInfo
    {

        #region Construction

        public DiskInfo()
        {
        }

        #endregion

        #region Private constants

        private const string shortVersion = "15.1.0";
        #endregion

        #region Constants

        /**
         * The format of the constant is "major.minor.patch.build".
         */
        internal const string urlDisposed = "15.1.0.0";
        internal const string valuesAvailable = "15.1.0";
        #endregion

    }

    #endregion

    #region DialogToken

    /// <summary>
    /// Stateless conversion helpers; the instance constructor is never needed because every member
    /// is static.
    /// </summary>
    internal class DialogToken
    {

        #region Construction

        public DialogToken()
        {
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Walks OperatorsCount operators from OperatorsStart while consuming coordinates from one
        /// shared cursor that starts at PointsStart, so each operator must find exactly its own
        /// pairs next in Points: MoveTo and LineTo take 2 values, BezierCurveTo 6, BezierCurveFrom
        /// and BezierCurveBoth 4, ClosePath none.
        /// </summary>
        internal static SKPath JoinMemory(GraphicPath graphicPath)
        {
            var path = new SKPath();

            // The current point starts at the origin and is what BezierCurveFrom uses as its first
            // control point; ClosePath does not move it.
            float currentX = 0;
            float currentY = 0;
            float control1X;
            float control1Y;
            float control2X;
            float control2Y;
            float endX;
            float endY;

            int pointIndex = graphicPath.PointsStart;

            for (int operatorIndex = graphicPath.OperatorsStart; operatorIndex < graphicPath.OperatorsStart + graphicPath.OperatorsCount; operatorIndex++)
            {
                switch (graphicPath.Operators[operatorIndex])
                {
                    case GraphicPathOperator.MoveTo:
                        currentX = (float)graphicPath.Points[pointIndex++];
                        currentY = (float)graphicPath.Points[pointIndex++];
                        path.MoveTo(currentX, currentY);
                        break;
                    case GraphicPathOperator.LineTo:
                        currentX = (float)graphicPath.Points[pointIndex++];
                        currentY = (float)graphicPath.Points[pointIndex++];
                        path.LineTo(currentX, currentY);
                        break;
                    case GraphicPathOperator.BezierCurveTo:
                        {
                            control1X = (float)graphicPath.Points[pointIndex++];
                            control1Y = (float)graphicPath.Points[pointIndex++];
                            control2X = (float)graphicPath.Points[pointIndex++];
                            control2Y = (float)graphicPath.Points[pointIndex++];
                            endX = (float)graphicPath.Points[pointIndex++];
                            endY = (float)graphicPath.Points[pointIndex++];
                            path.CubicTo(control1X, control1Y, control2X, control2Y, endX, endY);
                            currentX = endX;
                            currentY = endY;
                            break;
                        }
                    // The first control point is the current point; with current (10,20) and
                    // values 30,40,50,60 this emits CubicTo(10,20,30,40,50,60).
                    case GraphicPathOperator.BezierCurveFrom:
                        {
                            control2X = (float)graphicPath.Points[pointIndex++];
                            control2Y = (float)graphicPath.Points[pointIndex++];
                            endX = (float)graphicPath.Points[pointIndex++];
                            endY = (float)graphicPath.Points[pointIndex++];
                            path.CubicTo(currentX, currentY, control2X, control2Y, endX, endY);
                            currentX = endX;
                            currentY = endY;
                            break;
                        }
                    // Only the first control point is stored; the end point is reused as the
                    // second control point, so values 1,2,5,6 give CubicTo(1,2,5,6,5,6).
                    case GraphicPathOperator.BezierCurveBoth:
                        control1X = (float)graphicPath.Points[pointIndex++];
                        control1Y = (float)graphicPath.Points[pointIndex++];
                        endX = (float)graphicPath.Points[pointIndex++];
                        endY = (float)graphicPath.Points[pointIndex++];
                        path.CubicTo(control1X, control1Y, endX, endY, endX, endY);
                        currentX = endX;
                        currentY = endY;
                        break;
                    case GraphicPathOperator.ClosePath:
                        path.Close();
                        break;
                }
            }
            return path;
        }

        /// <summary>
        /// Maps the PDF row-vector matrix so that x' = M11*x + M21*y + TX and y' = M12*x + M22*y +
        /// TY, which is how SKMatrix applies ScaleX, SkewX and TransX to x, and SkewY, ScaleY and
        /// TransY to y.
        /// </summary>
        internal static SKMatrix UpdateGroup(PdfMatrix matrix)
        {
            // Persp2 must be set to 1 because a new SKMatrix starts all zero; Persp0 and Persp1
            // stay zero, keeping the matrix affine.
            var skMatrix = new SKMatrix
            {
                Persp2 = 1.0f,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };

            return skMatrix;
        }

        /// <summary>
        /// Narrows each double to float in a new array of the same length; an empty input gives an
        /// empty result.
        /// </summary>
        internal static float[] JoinSymbol(double[] values)
        {
            var result = new float[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                result[index] = (float)values[index];
            }

            return result;
        }

        /// <summary>
        /// Expands a one-bit image into ARGB pixels that all use the RGB of color[0..2]. A set bit
        /// gets alpha color[3] and a clear bit gets alpha 0, so the color array needs at least 4
        /// entries.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> CheckStub(GraphicImage graphicImage, byte[] color)
        {
            var imageSurface = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            int bitIndex;
            int y, x, byteIndex, bitCount;

            // Only the first strip is read, so the whole image must be in it.
            byte[] data = imageStream.Strips[0];

            // Rows are padded to whole bytes: width 10 gives 2 bytes per row, and the last 6 bits
            // of each row's second byte are never read.
            int bytesPerRow = (width + 7) / 8;
            var surface = new PdfArgbRenderingSurface<int>(width, height);
            int[] bitmap = surface.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    byteIndex = y * bytesPerRow + x / 8;
                    // When the data runs out, the rest of that row is left as the surface was
                    // created.
                    if (byteIndex >= data.Length)
                    {
                        break;
                    }

                    // Bits are taken most significant first, and the last byte of a row yields
                    // only width - x pixels.
                    for (bitCount = Math.Min(width - x, 8), bitIndex = 0; bitIndex < bitCount; bitIndex++)
                    {
                        int bit = (data[byteIndex] >> (7 - bitIndex)) & 1;
                        // Multiplication binds tighter than the shift, so alpha is color[3] or 0;
                        // color {255,0,0,128} with bit 1 gives 0x80FF0000.
                        bitmap[y * width + x + bitIndex] = (color[3] * bit << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return surface;
        }

        /// <summary>
        /// Expands palette-indexed image data at 8, 4, 2 or 1 bits per component into ARGB pixels
        /// by looking each index up in the image palette. Any other bit depth leaves the surface as
        /// created.
        /// </summary>
        internal static PdfArgbIntRenderingSurface UnregisterDirectory(GraphicImage graphicImage)
        {
            var imageSurface = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;
            int width = imageSurface.Width;
            int height = imageSurface.Height;

            int x;
            int y;
            int bytesPerRow;
            int byteIndex;
            int pixelCount;
            byte[] palette = imageSurface.VisualImage.Palette;

            var surface = new PdfArgbIntRenderingSurface(width, height);
            int[] bitmap = surface.Bitmap;

            byte[] data = imageStream.Strips[0];
            int colorIndex, pixel;

            switch (imageSurface.VisualImage.BitsPerComponent)
            {
                // Eight-bit data has one index byte per pixel and no row padding, so pixel (x,y)
                // is simply byte y*width+x.
                case 8:
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x++)
                        {
                            if (y * width + x >= data.Length)
                            {
                                break;
                            }

                            colorIndex = data[y * width + x];
                            bitmap[y * width + x] = GetPaletteColor(palette, colorIndex);
                        }
                    }

                    break;
                case 4:
                    // Two indices per byte with the high nibble first, and rows padded to whole
                    // bytes: width 5 gives 3 bytes per row.
                    bytesPerRow = (width + 1) / 2;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            byteIndex = y * bytesPerRow + x / 2;
                            if (byteIndex >= data.Length)
                            {
                                break;
                            }

                            pixelCount = Math.Min(width - x, 2);

                            for (pixel = 0; pixel < pixelCount; pixel++)
                            {
                                // For pixel 0 the shift is 4, taking the high nibble; for pixel 1
                                // it is 0. A byte 0x3A therefore yields indices 3 and 10.
                                colorIndex = (data[byteIndex] >> (4 * (1 - pixel))) & 15;
                                bitmap[y * width + x + pixel] = GetPaletteColor(palette, colorIndex);
                            }
                        }
                    }

                    break;
                case 2:
                    // Four indices per byte, rounded up per row: width 5 gives 2 bytes.
                    bytesPerRow = (width + 3) / 4;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            byteIndex = y * bytesPerRow + x / 4;
                            if (byteIndex >= data.Length)
                            {
                                break;
                            }

                            pixelCount = Math.Min(width - x, 4);

                            for (pixel = 0; pixel < pixelCount; pixel++)
                            {
                                // Shifts run 6, 4, 2, 0, so the leftmost pixel comes from the top
                                // two bits; byte 0xE4 yields indices 3, 2, 1, 0.
                                colorIndex = (data[byteIndex] >> (2 * (3 - pixel))) & 3;
                                bitmap[y * width + x + pixel] = GetPaletteColor(palette, colorIndex);
                            }
                        }
                    }

                    break;
                case 1:
                    // Eight indices per byte, most significant bit first; each pixel picks palette
                    // entry 0 or 1.
                    bytesPerRow = (width + 7) / 8;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 8)
                        {
                            byteIndex = y * bytesPerRow + x / 8;
                            if (byteIndex >= data.Length)
                            {
                                break;
                            }

                            pixelCount = Math.Min(width - x, 8);

                            for (pixel = 0; pixel < pixelCount; pixel++)
                            {
                                colorIndex = (data[byteIndex] >> (7 - pixel)) & 1;
                                bitmap[y * width + x + pixel] = GetPaletteColor(palette, colorIndex);
                            }
                        }
                    }

                    break;
            }

            return surface;
        }

        /// <summary>
        /// Palette entries are 4 bytes in R, G, B, A order and are packed as A in the top byte,
        /// then R, G, B. Index 2 reads bytes 8 to 11.
        /// </summary>
        private static int GetPaletteColor(byte[] palette, int colorIndex)
        {
            int offset = 4 * colorIndex;
            // An index whose entry would run past the palette end yields 0, a fully transparent
            // black pixel.
            if (offset + 3 >= palette.Length)
            {
                return 0;
            }

            return (palette[offset + 3] << 24) + (palette[offset] << 16) + (palette[offset + 1] << 8) + palette[offset + 2];
        }

        #endregion

    }

    #endregion

    #region BookmarkFactory

    /// <summary>
    /// A mesh vertex record filled by ReferenceInvoker: two transformed coordinates followed by
    /// three colour channels.
    /// </summary>
    internal class BookmarkFactory
    {

        #region Construction

        public BookmarkFactory()
        {
        }

        #endregion

        #region Internal elements

        /// <summary>
        /// X coordinate after the shading matrix is applied.
        /// </summary>
        internal double userDataCollection;

        /// <summary>
        /// Y coordinate after the shading matrix is applied.
        /// </summary>
        internal double urlDisposed;

        /// <summary>
        /// Red channel in the range 0..1.
        /// </summary>
        internal double valuesAvailable;

        /// <summary>
        /// Green channel in the range 0..1.
        /// </summary>
        internal double captionSet;

        /// <summary>
        /// Blue channel in the range 0..1.
        /// </summary>
        internal double parentWrapper;
        #endregion

    }

    #endregion

    #region ReferenceInvoker

    /// <summary>
    /// Decodes vertex data from a shading stream bit by bit. The fields are set together by
    /// TestToolbar and then read by every vertex call.
    /// </summary>
    internal class ReferenceInvoker
    {

        #region Private elements

        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

        /// <summary>
        /// Largest raw coordinate value. It is stored as -1 for 32 bits so that the uint cast in
        /// ReadCoordinates gives 0xFFFFFFFF.
        /// </summary>
        private int maxCoordinateValue;

        private int maxComponentValue;

        private double xMin;

        private double xMax;

        private double yMin;
        private double yMax;

        private double[] componentMin;

        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader reader;

        #endregion

        #region Internal constructors

        internal ReferenceInvoker()
        {
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// True once the reader has consumed all stream data. The reader exists only after
        /// TestToolbar has returned true.
        /// </summary>
        internal bool RebuildPackage
        {
            get
            {
                return reader.NoMoreData;
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Reads the bit widths, decode ranges, colour space and functions, then opens the decoded
        /// stream for reading. It returns false when the shading is not a stream, a width is zero,
        /// there are more than 8 colour components, or the Decode array has the wrong length. On
        /// those failures some width fields may already be overwritten.
        /// </summary>
        internal bool TestToolbar(GraphicShading shading)
        {
            var shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed 8-slot buffer, so more components cannot be held.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions present, each vertex carries a single parametric value, which the
            // functions then map to colour.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            var decode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Decode needs an x pair, a y pair and one min/max pair per component. For 3
            // components and no functions that is 4 + 6 = 10 numbers.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
            {
                return false;
            }

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (int component = 0; component < this.componentCount; component++)
            {
                this.componentMin[component] = decode.GetElementAsNumber(component * 2 + 4);
                this.componentMax[component] = decode.GetElementAsNumber(component * 2 + 5);
            }

            // The reader is initialised here, so every vertex read that follows continues from the
            // current stream position.
            this.reader = new BitStreamReader(shadingStream.DecodedStream);
            this.reader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always between 0 and 3.
            int flag = reader.ReadBits(bitsPerFlag) & 3;

            return flag;
        }

        /// <summary>
        /// Maps each raw value linearly into its decode range. With 8 bits the divisor is 255, so
        /// xMin 0, xMax 100 and raw 51 give x = 20. The uint casts keep 32-bit raw values
        /// non-negative.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = this.xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)maxCoordinateValue;
            y = this.yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)maxCoordinateValue;
        }

        /// <summary>
        /// Scales each raw component into its decode range, passes the result through the shading
        /// functions if any, converts it to RGB bytes in the shading's colour space, and returns
        /// each channel divided by 255. With 8 bits, min 0, max 1 and raw 255, the component is
        /// 1.0.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
        {
            int component;
            var components = new double[8];

            for (component = 0; component < this.componentCount; component++)
            {
                components[component] = this.componentMin[component] + reader.ReadBits(this.bitsPerComponent) * (this.componentMax[component] - this.componentMin[component]) / this.maxComponentValue;
            }

            byte[] rgb = new byte[3];

            // A single function replaces the components with its whole output.
            if (this.functions.Length == 1)
            {
                components = this.functions[0].Calculate(components);
            }
            else if (this.functions.Length != 0)
            {
                // An array of functions gives one component each.
                var input = components;
                components = new double[this.functions.Length];
                for (component = 0; component < this.functions.Length; component++)
                {
                    components[component] = this.functions[component].Calculate(input)[0];
                }
            }

            // colorComponentCount comes from the caller, not from componentCount.
            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorComponentCount);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one flagged vertex in stream order: flag, then x and y, then colour. The point is
        /// transformed by the matrix, and the flag is returned so the caller can tell how the
        /// vertex joins the mesh.
        /// </summary>
        internal int AddFunction(BookmarkFactory vertex, PdfMatrix matrix, int colorComponentCount)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.userDataCollection, ref vertex.urlDisposed);
            matrix.TransformPoint(ref vertex.userDataCollection, ref vertex.urlDisposed);
            ReadColor(ref vertex.valuesAvailable, ref vertex.captionSet, ref vertex.parentWrapper, colorComponentCount);

            // Each vertex record starts on a byte boundary, so leftover bits are skipped before
            // the next read.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] to vertices[start+count-1] with vertices that carry no flag, each
        /// read and byte-aligned like a flagged vertex. It returns false as soon as the stream is
        /// empty before a vertex, leaving earlier entries filled, and returns true once all count
        /// vertices are read.
        /// </summary>
        internal bool OrderReference(BookmarkFactory[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
        {
            for (int index = start; index < start + count; index++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[index].userDataCollection, ref vertices[index].urlDisposed);
                matrix.TransformPoint(ref vertices[index].userDataCollection, ref vertices[index].urlDisposed);
                ReadColor(ref vertices[index].valuesAvailable, ref vertices[index].captionSet, ref vertices[index].parentWrapper, colorComponentCount);

                reader.ByteAlign();
            }

            return true;
        }
        #endregion

    }

    #endregion

}
