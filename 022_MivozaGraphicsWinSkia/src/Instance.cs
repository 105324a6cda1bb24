/*
 * Converts the library's graphic paths, matrices and images into SkiaSharp objects, and decodes
 * the vertex data of mesh shadings. AddinLayout holds static helpers with no shared state. They
 * turn a command-coded GraphicPath into an SKPath, map a PdfMatrix onto an SKMatrix, and test
 * whether a path is a closed chain of three axis-aligned lines. They also expand 1-bit masks and
 * 1-, 2-, 4- and 8-bit indexed images into 32-bit ARGB pixel arrays, zero-padding short source
 * data first. EditorSettings must be set up by SelectView before any vertex is read; it then fills
 * FileList records with a transformed position and an RGB colour scaled to 0 to 1.
 */
using System;
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia
{
    internal class GroupLoader
    {
        internal const string idInstance = "13.2.0.0";
        private const string outputToken = "13.2.0";
        internal const string valuesEnabled = "13.2.0";
        public GroupLoader()
        {
        }
    }

    internal class AddinLayout
    {
        public AddinLayout()
        {
        }

        /// <summary>
        /// Walks the linked GraphicPathItem chain from path.Start and replays each command onto a
        /// new SKPath, narrowing every double to float. Commands 1 to 6 are handled; any other
        /// command value adds nothing to the path.
        /// </summary>
        internal static SKPath ShowStub(GraphicPath path)
        {
            SKPath skPath = new SKPath();

            // The current point starts at the origin and is tracked by hand because command 4
            // needs the previous end point as its first control point.
            float currentPointX = (float)0;
            float currentPointY = (float)0;

            for (GraphicPathItem item = path.Start; !(item == null); item = item.Next)
            {
                if (item.ItemCommand == 1)
                {
                    currentPointX = (float)item.Points[0];
                    currentPointY = (float)item.Points[1];
                    skPath.MoveTo(currentPointX, currentPointY);
                }
                else if (item.ItemCommand == 2)
                {
                    currentPointX = (float)item.Points[0];
                    currentPointY = (float)item.Points[1];

                    skPath.LineTo(currentPointX, currentPointY);
                }
                else if (item.ItemCommand == 3)
                {
                    // Command 3 carries both control points and the end point in six values; the
                    // end point at index 4 and 5 becomes the new current point.
                    currentPointX = (float)item.Points[4];
                    currentPointY = (float)item.Points[5];

                    skPath.CubicTo((float)item.Points[0],
                        (float)item.Points[1],
                        (float)item.Points[2],
                        (float)item.Points[3],
                        (float)item.Points[4],
                        (float)item.Points[5]);
                }
                else if (item.ItemCommand == 4)
                {
                    // Command 4 carries four values and takes its first control point from the
                    // current point, so the old current point is used here before being
                    // overwritten below. Example: current point (0,0) and Points {1,2,3,4} give
                    // CubicTo(0,0,1,2,3,4), and (3,4) becomes current.
                    skPath.CubicTo(currentPointX,
                        currentPointY,
                        (float)item.Points[0],
                        (float)item.Points[1],
                        (float)item.Points[2],
                        (float)item.Points[3]
                        );

                    currentPointX = (float)item.Points[2];
                    currentPointY = (float)item.Points[3];

                }
                else if (item.ItemCommand == 5)
                {
                    // Command 5 updates the current point first so that Points[2..3] serve both as
                    // the second control point and, through the current point, as the curve's end
                    // point.
                    currentPointX = (float)item.Points[2];
                    currentPointY = (float)item.Points[3];

                    skPath.CubicTo((float)item.Points[0],
                        (float)item.Points[1],
                        (float)item.Points[2],
                        (float)item.Points[3],
                        currentPointX,
                        currentPointY);
                }
                else if (item.ItemCommand == 6)
                {
                    // Closing does not change the tracked current point, so a following command 4
                    // starts its curve from the last drawn point.
                    skPath.Close();
                }
            }

            return skPath;
        }

        internal static SKMatrix AttachClient(PdfMatrix matrix)
        {
            // Skia uses column vectors and the PDF matrix row vectors, so M21 goes to SkewX and
            // M12 to SkewY. Persp2 = 1 with the other perspective terms left at zero keeps the
            // result a plain affine transform.
            return new SKMatrix() { Persp2 = 1, ScaleX = (float)matrix.M11, SkewX = (float)matrix.M21, SkewY = (float)matrix.M12, ScaleY = (float)matrix.M22, TransX = (float)matrix.TX, TransY = (float)matrix.TY };
        }

        /// <summary>
        /// Accepts only this exact shape: a move, then exactly three lines that each change one
        /// coordinate only, then a close, with nothing after it. The implied closing segment must
        /// also change exactly one coordinate. Any other command, a diagonal or zero-length step,
        /// or extra items give false. The path must have a first item.
        /// </summary>
        internal static bool GenerateStream(GraphicPath path)
        {
            GraphicPathItem item = path.Start;
            // First item should be move
            if (item.ItemCommand != 1)
                return false;
            double currentPointX = item.Points[0];
            double currentPointY = item.Points[1];
            // The start point is kept so that the implicit closing segment can be checked at the
            // end.
            double originalPointX = currentPointX;
            double originalPointY = currentPointY;

            double nextPointX = 0;
            double nextPointY = 0;

            int horSteps = 0;
            item = item.Next;
            // Second, third and fourth item should be lineTo
            while (item != null)
            {
                if (item.ItemCommand != 2)
                    return false;
                nextPointX = item.Points[0];
                nextPointY = item.Points[1];

                // Exactly one of x and y must differ. Equal points (zero length) and diagonal
                // steps both fail here.
                if ((currentPointX == nextPointX && currentPointY != nextPointY) || (currentPointX != nextPointX && currentPointY == nextPointY))
                {
                    currentPointX = nextPointX;
                    currentPointY = nextPointY;
                    horSteps++;
                }
                else
                {
                    return false;
                }
                item = item.Next;
                // Stops after the third line, so item is left on whatever follows it.
                if (horSteps == 3)
                    break;
            }

            if (horSteps != 3)
                return false;

            // A path that ends right after three lines has no explicit close and is rejected.
            if (item == null)
                return false;

            if (item.ItemCommand == 6)
            {
                // Example: (0,0) to (10,0) to (10,5) to (0,5), then close. The last point (0,5)
                // shares x with (0,0) and differs in y, so the result is true if the close is the
                // final item.
                if ((currentPointX == originalPointX && currentPointY != originalPointY) || (currentPointX != originalPointX && currentPointY == originalPointY))
                {
                    return item.Next == null;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Narrows each double to float in a new array of the same length; an empty input gives an
        /// empty array.
        /// </summary>
        internal static float[] HideSolution(Double[] values)
        {
            float[] result = new float[values.Length];
            for (int currentElementIndex = 0; currentElementIndex < values.Length; currentElementIndex++)
            {
                result[currentElementIndex] = (float)values[currentElementIndex];
            }

            return result;
        }

        /// <summary>
        /// Expands a 1-bit mask image into ARGB pixels. Each set bit takes the given colour with
        /// alpha color[3]. Each clear bit keeps the same RGB with alpha 0, so only set bits show.
        /// color is read as R, G, B, A at indices 0 to 3. Only the first strip of the image stream
        /// is read.
        /// </summary>
        internal static PdfArgbRenderingSurface<int> NavigateDatabase(GraphicImage graphicImage, Byte[] color)
        {
            ImageRenderingSurface imageSurface = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;
            int y;
            int x;
            int maxX;
            int currentIndex;
            int pixelIndex;
            int bit;

            Byte[] sourceBitmap = imageStream.Strips[0];

            // Mask rows are padded to whole bytes. Example: width 10 gives (10+7)/8 = 2 bytes per
            // row, and pixel 9 is bit 1 of the row's second byte.
            int maskScanLineLength = (width + 7) / 8;
            // Short mask data is zero-padded, so missing rows come out fully transparent instead
            // of indexing past the array.
            sourceBitmap = EnsureLength(sourceBitmap, (long)maskScanLineLength * height);
            PdfArgbRenderingSurface<int> bitmap = new PdfArgbRenderingSurface<int>(width, height);

            int[] bgraBitmap = bitmap.Bitmap;

            for (y = 0; y < height; y++)
            {
                for (x = 0; x < width; x += 8)
                {
                    currentIndex = y * maskScanLineLength + x / 8;
                    maxX = Math.Min(width - x, 8);

                    for (pixelIndex = 0; pixelIndex < maxX; pixelIndex++)
                    {
                        // Bits are taken most significant first: pixelIndex 0 is bit 7 of the
                        // byte.
                        bit = sourceBitmap[currentIndex] >> (7 - pixelIndex) & 1;
                        // Multiplication binds tighter than the shift, so alpha is color[3] or 0.
                        // The four bytes occupy separate bit ranges, so adding them equals OR-ing
                        // them. An alpha of 128 or more makes the int negative, which still
                        // carries the same bit pattern.
                        bgraBitmap[y * width + x + pixelIndex] = (color[3] * bit << 24) + (int)(color[0] << 16) + (int)(color[1] << 8) + color[2];
                    }
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Expands an indexed image into ARGB ints by looking each pixel's index up in the palette.
        /// The palette holds four bytes per entry in R, G, B, A order. Rows are packed to whole
        /// bytes for depths 1, 2 and 4. For any other BitsPerComponent no case matches and no pixel
        /// is written.
        /// </summary>
        internal static PdfArgbIntRenderingSurface SelectLine(GraphicImage graphicImage)
        {
            ImageRenderingSurface imageSurface = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;
            Int32 currentPixelValue = 0;
            int bitPerComponent;
            byte[] palette = imageSurface.VisualImage.Palette;
            PdfArgbIntRenderingSurface image = new PdfArgbIntRenderingSurface(width, height);
            int[] scanLin = image.Bitmap;

            byte[] sourceBitmap = imageStream.Strips[0];
            int sourceScanLineLength;
            int pixelIndex;
            int x;
            int y;
            int maxX;
            int currentIndex;
            Int32 bit;

            bitPerComponent = imageSurface.VisualImage.BitsPerComponent;

            // Padding the palette to 2^bits entries of 4 bytes makes every possible index valid.
            // Example: 4 bits need 16 × 4 = 64 bytes, and missing entries read as zero
            // (transparent black).
            if (bitPerComponent == 1 || bitPerComponent == 2 || bitPerComponent == 4 || bitPerComponent == 8)
                palette = EnsureLength(palette, (1L << bitPerComponent) * 4);

            switch (bitPerComponent)
            {
                case 1:
                    sourceScanLineLength = (width + 7) / 8;
                    sourceBitmap = EnsureLength(sourceBitmap, (long)sourceScanLineLength * height);
                    maxX = 8;
                    bit = 0;
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 8)
                        {
                            currentIndex = y * sourceScanLineLength + x / 8;
                            maxX = Math.Min(width - x, 8);

                            for (pixelIndex = 0; pixelIndex < maxX; pixelIndex++)
                            {
                                bit = sourceBitmap[currentIndex] >> (7 - pixelIndex) & 1;
                                // The palette entry's alpha byte goes to the top 8 bits, then red,
                                // green and blue, matching the layout used for masks.
                                scanLin[y * width + x + pixelIndex] = (palette[bit * 4 + 3] << 24) + (palette[bit * 4] << 16) + (palette[bit * 4 + 1] << 8) + palette[bit * 4 + 2];
                            }
                        }
                    }
                    break;

                case 2:
                    sourceScanLineLength = (width + 3) / 4;
                    sourceBitmap = EnsureLength(sourceBitmap, (long)sourceScanLineLength * height);
                    Int32 bit2 = 0;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 4)
                        {
                            currentIndex = y * sourceScanLineLength + x / 4;
                            maxX = Math.Min(width - x, 4);

                            for (pixelIndex = 0; pixelIndex < maxX; pixelIndex++)
                            {
                                // Four 2-bit pixels per byte, first pixel in the top bits. The
                                // shifts for pixelIndex 0 to 3 are 6, 4, 2 and 0.
                                bit2 = sourceBitmap[currentIndex] >> (6 - 2 * pixelIndex) & 3;
                                scanLin[y * width + x + pixelIndex] = (palette[bit2 * 4 + 3] << 24) + (palette[bit2 * 4] << 16) + (palette[bit2 * 4 + 1] << 8) + palette[bit2 * 4 + 2];
                            }
                        }
                    }
                    break;

                case 4:

                    sourceScanLineLength = (width + 1) / 2;
                    sourceBitmap = EnsureLength(sourceBitmap, (long)sourceScanLineLength * height);
                    Int32 bit4 = 0;

                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x += 2)
                        {
                            currentIndex = y * sourceScanLineLength + x / 2;
                            maxX = Math.Min(width - x, 2);

                            for (pixelIndex = 0; pixelIndex < maxX; pixelIndex++)
                            {
                                // Two 4-bit pixels per byte. The high nibble (shift 4) is the left
                                // pixel and the low nibble (shift 0) the right one.
                                bit4 = sourceBitmap[currentIndex] >> (4 - 4 * pixelIndex) & 15;
                                scanLin[y * width + x + pixelIndex] = (palette[bit4 * 4 + 3] << 24) + (palette[bit4 * 4] << 16) + (palette[bit4 * 4 + 1] << 8) + palette[bit4 * 4 + 2];
                            }
                        }
                    }
                    break;

                case 8:
                    // At 8 bits each byte is one index and rows carry no padding, so the data must
                    // be at least width × height bytes.
                    sourceBitmap = EnsureLength(sourceBitmap, (long)width * height);
                    for (y = 0; y < height; y++)
                    {
                        for (x = 0; x < width; x++)
                        {
                            currentPixelValue = sourceBitmap[y * width + x];
                            scanLin[y * width + x] = (palette[currentPixelValue * 4 + 3] << 24) + (palette[currentPixelValue * 4] << 16) + (palette[currentPixelValue * 4 + 1] << 8) + palette[currentPixelValue * 4 + 2];
                        }
                    }
                    break;
            }

            return image;
        }

        /// <summary>
        /// Returns the same array when it is already long enough. Otherwise it returns a new
        /// zero-filled array with the old bytes copied to its start, leaving the input unchanged.
        /// </summary>
        private static byte[] EnsureLength(byte[] buffer, long length)
        {
            if (buffer.Length >= length)
                return buffer;
            byte[] padded = new byte[length];
            Buffer.BlockCopy(buffer, 0, padded, 0, buffer.Length);
            return padded;
        }
    }

    /// <summary>
    /// One decoded mesh vertex as EditorSettings fills it: outputToken and idInstance are the
    /// transformed x and y, and valuesEnabled, rootUrl and firstPath are red, green and blue in 0
    /// to 1.
    /// </summary>
    internal class FileList
    {
        internal double outputToken;
        internal double idInstance;
        internal double valuesEnabled;
        internal double rootUrl;
        internal double firstPath;

        public FileList()
        {
        }
    }

    /// <summary>
    /// Reads vertices from a mesh shading's packed bit stream. SelectView must succeed first,
    /// because it sets the bit widths, decode ranges, colour space, functions and reader that every
    /// later read uses.
    /// </summary>
    internal class EditorSettings
    {
        /// <summary>
        /// Bit widths for coordinates, colour components and flags; then the number of colour
        /// values per vertex and the largest coordinate and component codes.
        /// </summary>
        private int outputToken;
        private int idInstance;
        private int valuesEnabled;
        private int rootUrl;
        private int firstPath;
        private int variableCount;

        /// <summary>
        /// Decode ranges: x min and max, then y min and max; the two arrays hold the min and max
        /// for each colour value.
        /// </summary>
        private double idSet;
        private double captionID;
        private double syncObject;
        private double valuesInitialized;
        private double[] syncObjectCollection;
        private double[] valuesCollection;

        private PdfColorSpace nextFilter;
        private PdfFunction[] currentReason;
        private BitStreamReader userDataCount;

        internal EditorSettings()
        { }

        /// <summary>
        /// True once the shading's bit reader reports no more data, so a caller can stop reading
        /// vertices.
        /// </summary>
        internal bool OrderPartition
        {
            get { return userDataCount.NoMoreData; }
        }

        /// <summary>
        /// Returns false when the shading is not a stream or a coordinate or component width is
        /// zero. It also fails when the colour space has more than 8 components or the Decode array
        /// has the wrong length. Otherwise it stores all reading parameters and starts a bit reader
        /// on the decoded stream.
        /// </summary>
        internal bool SelectView(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;
            // Missing keys fall back to 0 coordinate bits (which fails below), 10 component bits
            // and 1 flag bit.
            outputToken = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            idInstance = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            valuesEnabled = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (outputToken == 0 || idInstance == 0)
                return false;

            rootUrl = shading.ColorSpace.ColorComponentCount;
            // QuoteMenu decodes into a fixed 8-slot array, so more components than that are
            // refused.
            if (rootUrl > 8)
                return false;

            // When functions are present each vertex carries one input value for them instead of
            // full colour components.
            if (shading.Functions.Length != 0)
                rootUrl = 1;
            // For 32 bits, 1 << 32 in C# shifts by 0 and yields 1, so -1 is used instead; the cast
            // to uint later turns it into 2^32 − 1. Example: 16 bits give 65535.
            firstPath = outputToken == 32 ? -1 : ((1 << outputToken) - 1);
            variableCount = (1 << idInstance) - 1;
            PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Decode needs two coordinate ranges plus one range per colour value. Example: three
            // components and no functions need 4 + 3 × 2 = 10 numbers.
            if (decodeArray is null || decodeArray.Length != 4 + rootUrl * 2)
                return false;

            idSet = decodeArray.GetElementAsNumber(0);
            captionID = decodeArray.GetElementAsNumber(1);
            syncObject = decodeArray.GetElementAsNumber(2);
            valuesInitialized = decodeArray.GetElementAsNumber(3);

            syncObjectCollection = new double[rootUrl];
            valuesCollection = new double[rootUrl];
            for (int currentElementIndex = 0; currentElementIndex < rootUrl; currentElementIndex++)
            {
                syncObjectCollection[currentElementIndex] = decodeArray.GetElementAsNumber(currentElementIndex * 2 + 4);
                valuesCollection[currentElementIndex] = decodeArray.GetElementAsNumber(currentElementIndex * 2 + 5);
            }
            userDataCount = new BitStreamReader(shadingStream.DecodedStream);
            userDataCount.Init();

            nextFilter = shading.ColorSpace;
            currentReason = shading.Functions;
            return true;
        }

        /// <summary>
        /// Reads a flag of the configured width and keeps its low two bits, giving 0 to 3.
        /// </summary>
        private int JoinDialog()
        {
            return userDataCount.ReadBits(valuesEnabled) & 3;
        }

        /// <summary>
        /// Maps each raw code linearly into its decode range: min + code × (max − min) / maxCode.
        /// Example: 8 bits, code 128, range 0 to 255 gives 128. The uint casts keep 32-bit codes
        /// non-negative.
        /// </summary>
        private void DeployMemory(ref double x, ref double y)
        {
            x = idSet + (uint)userDataCount.ReadBits(outputToken) * (captionID - idSet) / (uint)firstPath;
            y = syncObject + (uint)userDataCount.ReadBits(outputToken) * (valuesInitialized - syncObject) / (uint)firstPath;
        }

        /// <summary>
        /// Decodes one vertex's colour values, passes them through the shading functions if any,
        /// converts them through the colour space to RGB bytes, and scales each byte to 0 to 1.
        /// </summary>
        private void QuoteMenu(ref double red, ref double green, ref double blue, int componentCount)
        {
            int currentElementIndex;
            Double[] components = new Double[8];
            for (currentElementIndex = 0; currentElementIndex < rootUrl; currentElementIndex++)
            {
                // Same linear decode as the coordinates, using the component bit width and this
                // value's own range.
                components[currentElementIndex] = syncObjectCollection[currentElementIndex] + userDataCount.ReadBits(idInstance) * (valuesCollection[currentElementIndex] - syncObjectCollection[currentElementIndex]) / variableCount;
            }
            Byte[] rgb = new byte[3];

            if (currentReason.Length == 1)
            {
                // A single function maps the inputs to the full set of colour components.
                components = currentReason[0].Calculate(components);
            }
            else if (currentReason.Length != 0)
            {
                // An array of functions gives one component each, before colour conversion.
                Double[] input = components;
                components = new Double[currentReason.Length];
                for (currentElementIndex = 0; currentElementIndex < currentReason.Length; currentElementIndex++)
                {
                    components[currentElementIndex] = currentReason[currentElementIndex].Calculate(input)[0];
                }
            }

            // componentCount is passed through unchanged from the caller.
            nextFilter.ConvertToRgb(components, 0, rgb, 0, componentCount);

            red = rgb[0] / (double)255;
            green = rgb[1] / (double)255;
            blue = rgb[2] / (double)255;
        }

        /// <summary>
        /// Reads one vertex in stream order: flag, then x and y, then colour. The position is
        /// transformed by the matrix before the colour is read. The stream is then aligned to the
        /// next byte, and the flag is returned. vertex must not be null.
        /// </summary>
        internal Int32 GenerateResource(FileList vertex, PdfMatrix matrix, Int32 componentCount)
        {
            Int32 flag = JoinDialog();
            DeployMemory(ref vertex.outputToken, ref vertex.idInstance);
            matrix.TransformPoint(ref vertex.outputToken, ref vertex.idInstance);
            QuoteMenu(ref vertex.valuesEnabled, ref vertex.rootUrl, ref vertex.firstPath, componentCount);
            // Each vertex starts on a byte boundary, so leftover bits after the colour are
            // skipped.
            userDataCount.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Reads count flag-less vertices into vertices[startIndex] onward, aligning to a byte
        /// after each. It returns false as soon as the reader runs out, leaving earlier entries
        /// already filled; a count of zero returns true at once.
        /// </summary>
        internal Boolean EnablePlugin(FileList[] vertices, Int32 startIndex, Int32 count, PdfMatrix matrix, Int32 componentCount)
        {
            for (int currenElementIndex = startIndex; currenElementIndex < startIndex + count; currenElementIndex++)
            {
                if (userDataCount.NoMoreData)
                    return false;
                DeployMemory(ref vertices[currenElementIndex].outputToken, ref vertices[currenElementIndex].idInstance);
                matrix.TransformPoint(ref vertices[currenElementIndex].outputToken, ref vertices[currenElementIndex].idInstance);
                QuoteMenu(ref vertices[currenElementIndex].valuesEnabled, ref vertices[currenElementIndex].rootUrl, ref vertices[currenElementIndex].firstPath, componentCount);
                userDataCount.ByteAlign();
            }
            return true;
        }
    }
}
