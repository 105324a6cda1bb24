/*
 * Converts the rendering core's paths, matrices and images into SkiaSharp paths, Skia matrices and
 * 32-bit ARGB pixel surfaces, and reads mesh shading vertices from a packed bit stream. The two
 * image methods share ReadStreamByte and PaletteColor to turn packed samples into ints with alpha
 * in the top byte and red, green and blue below it. StringResources loads a manifest resource once
 * in its static constructor, passes it through ResourceDecoder, and then reads length-prefixed
 * UTF-16 strings out of the resulting bytes. MeshShadingReader needs a successful Init before any
 * read, because Init sets the decode ranges, the functions and the bit reader that every read
 * method uses.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Holds version strings as constants; ProductVersion is private, so only AssemblyVersion and
    /// FileVersion can be used outside this class.
    /// </summary>
    internal class VersionInfo
    {
        private const string ProductVersion = "14.0.3";
        internal const string AssemblyVersion = "14.0.3.0";
        internal const string FileVersion = "14.0.3";
    }

    internal class SkiaHelper
    {
        /// <summary>
        /// Walks the operator codes from OperatorsStart for OperatorsCount entries and takes
        /// coordinates in order from Points, starting at PointsStart. Codes 0 and 1 consume two
        /// values, 2 consumes six, 3 and 4 consume four, and 5 consumes none. Any other code is
        /// skipped and consumes no points, so the following operators read the same coordinates.
        /// </summary>
        internal static SkiaSharp.SKPath ConvertPath(MivaFen.Rendering.Core.GraphicPath graphicPath)
        {
            SkiaSharp.SKPath path = new SkiaSharp.SKPath();

            // Tracks the end point of the last segment, which operator 3 uses as its first control
            // point; before any move it is the origin.
            float currentX = 0;
            float currentY = 0;

            float x1;
            float y1;

            float x2;
            float y2;

            float x3;
            float y3;

            int pointsStart = graphicPath.PointsStart;
            for (int i = graphicPath.OperatorsStart; i < graphicPath.OperatorsStart + graphicPath.OperatorsCount; i++)
            {
                switch (graphicPath.Operators[i])
                {
                    case 0:
                        currentX = (float)graphicPath.Points[pointsStart++];
                        currentY = (float)graphicPath.Points[pointsStart++];
                        path.MoveTo(currentX, currentY);
                        break;

                    case 1:
                        currentX = (float)graphicPath.Points[pointsStart++];
                        currentY = (float)graphicPath.Points[pointsStart++];
                        path.LineTo(currentX, currentY);
                        break;

                    case 2:
                        x1 = (float)graphicPath.Points[pointsStart++];
                        y1 = (float)graphicPath.Points[pointsStart++];
                        x2 = (float)graphicPath.Points[pointsStart++];
                        y2 = (float)graphicPath.Points[pointsStart++];
                        x3 = (float)graphicPath.Points[pointsStart++];
                        y3 = (float)graphicPath.Points[pointsStart++];
                        path.CubicTo(x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // Supplies only the second control point and the end point, with the current
                    // point as the first control point: current (10,10) and points 20,0,30,10 give
                    // CubicTo(10,10,20,0,30,10).
                    case 3:
                        x2 = (float)graphicPath.Points[pointsStart++];
                        y2 = (float)graphicPath.Points[pointsStart++];
                        x3 = (float)graphicPath.Points[pointsStart++];
                        y3 = (float)graphicPath.Points[pointsStart++];
                        path.CubicTo(currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // Supplies the first control point and the end point; the end point is
                    // repeated as the second control point.
                    case 4:
                        x1 = (float)graphicPath.Points[pointsStart++];
                        y1 = (float)graphicPath.Points[pointsStart++];
                        x3 = (float)graphicPath.Points[pointsStart++];
                        y3 = (float)graphicPath.Points[pointsStart++];
                        path.CubicTo(x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // Closing leaves currentX and currentY unchanged, so a following operator 3
                    // still starts from the last segment's end point.
                    case 5:
                        path.Close();
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// M11 and M22 become the scales, M21 (the y term of x') becomes SkewX, and M12 becomes
        /// SkewY. The perspective terms stay zero except Persp2, which is set to 1 so the matrix
        /// stays affine. For example, M11=2, M22=2 and TX=TY=5 map (1,1) to (7,7).
        /// </summary>
        internal static SkiaSharp.SKMatrix ConvertMatrix(MivaFen.Graphics.PdfMatrix matrix)
        {
            return new SkiaSharp.SKMatrix()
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

        /// <summary>
        /// Narrows each double to float in place order; an empty input gives an empty array.
        /// </summary>
        internal static float[] ToFloatArray(double[] values)
        {
            float[] outputArray = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
                outputArray[i] = (float)values[i];

            return outputArray;
        }

        /// <summary>
        /// Expands a one-bit mask from the first strip of the image stream into an ARGB surface.
        /// color is read as R, G, B, A. Every pixel gets the RGB from color; set bits get alpha
        /// color[3] and clear bits get alpha 0.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> CreateStencilMaskSurface(MivaFen.Rendering.Core.GraphicImage image, byte[] color)
        {
            MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface imageSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;

            MivaFen.Core.PdfImageStream imgStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            byte[] strm = imgStream.Strips[0];
            // Each row starts on a byte boundary. A width of 10 gives a stride of 2, and the last
            // six bits of each row's second byte are padding.
            int stride = (width + 7) / 8;

            MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> temp = new MivaFen.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);

            int[] bitmapArray = temp.Bitmap;

            int j;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x += 8)
                {
                    int i = y * stride + x / 8;
                    // Limits the last byte of a row to the pixels that remain, so padding bits are
                    // never written; with width 10, the step at x=8 handles 2 bits.
                    int bitsToProcess = System.Math.Min(width - x, 8);
                    for (j = 0; j < bitsToProcess; j++)
                    {
                        // Bits are read most significant first, so pixel x+j is bit 7-j of the
                        // byte.
                        int val = (ReadStreamByte(strm, i) >> (7 - j)) & 0x01;
                        // Multiplying alpha by the bit makes clear bits transparent. With color
                        // {255,0,0,128}, a set bit gives 0x80FF0000 and a clear bit gives
                        // 0x00FF0000.
                        bitmapArray[y * width + x + j] = (color[3] * val) << 24 | (color[0] << 16) | (color[1] << 8) | color[2];
                    }
                }
            }

            return temp;
        }

        /// <summary>
        /// Decodes palette-indexed samples at 8, 4, 2 or 1 bits each into ARGB ints through
        /// PaletteColor; any other depth leaves the surface as it was created. Rows at 4, 2 and 1
        /// bits are padded to whole bytes, while 8-bit samples are read at y*width+x with no
        /// padding.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface CreateIndexedImageSurface(MivaFen.Rendering.Core.GraphicImage image)
        {
            MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface imageSurface = image.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;

            MivaFen.Core.PdfImageStream imgStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            int width = imageSurface.Width;
            int height = imageSurface.Height;

            // Four bytes per entry in R, G, B, A order, matching how PaletteColor reads it.
            byte[] pallette = imageSurface.VisualImage.Palette;

            MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface visualArgbSurface = new MivaFen.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);

            int[] bitmapArray = visualArgbSurface.Bitmap;

            byte[] strm = imgStream.Strips[0];

            int stride;
            int tidx = 0;
            int val = 0;
            int j;

            int tempBitsPerComponent = imageSurface.VisualImage.BitsPerComponent;
            switch (tempBitsPerComponent)
            {
                case 8:
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            tidx = ReadStreamByte(strm, y * width + x);
                            bitmapArray[y * width + x] = PaletteColor(pallette, tidx);
                        }
                    }
                    break;

                case 4:
                    // Packs two samples per byte, so a width of 5 gives a stride of 3.
                    stride = (width + 1) / 2;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x += 2)
                        {
                            int i = y * stride + x / 2;
                            int bitsToProcess = System.Math.Min(width - x, 2);
                            for (j = 0; j < bitsToProcess; j++)
                            {
                                // The high nibble comes first: j=0 shifts by 4 and j=1 by 0, so
                                // byte 0xA3 yields indices 10 and then 3.
                                tidx = (ReadStreamByte(strm, i) >> (4 * (1 - j))) & 0x0f;
                                bitmapArray[y * width + x + j] = PaletteColor(pallette, tidx);
                            }
                        }
                    }
                    break;

                case 2:
                    // Packs four samples per byte, with the most significant pair first; j from 0
                    // to 3 shifts by 6, 4, 2 and 0.
                    stride = (width + 3) / 4;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x += 4)
                        {
                            int i = y * stride + x / 4;
                            int bitsToProcess = System.Math.Min(width - x, 4);
                            for (j = 0; j < bitsToProcess; j++)
                            {
                                tidx = (ReadStreamByte(strm, i) >> (2 * (3 - j))) & 0x03;
                                bitmapArray[y * width + x + j] = PaletteColor(pallette, tidx);
                            }
                        }
                    }
                    break;

                case 1:
                    stride = (width + 7) / 8;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x += 8)
                        {
                            int i = y * stride + x / 8;
                            int bitsToProcess = System.Math.Min(width - x, 8);
                            for (j = 0; j < bitsToProcess; j++)
                            {
                                // Each bit selects palette entry 0 or 1.
                                val = (ReadStreamByte(strm, i) >> (7 - j)) & 0x01;
                                bitmapArray[y * width + x + j] = PaletteColor(pallette, val);
                            }
                        }
                    }
                    break;
            }

            return visualArgbSurface;
        }

        /// <summary>
        /// Casting to uint rejects negative and too-large indices in one test. Out-of-range reads
        /// return 0, so a short strip yields palette entry 0 or clear mask bits instead of an
        /// exception.
        /// </summary>
        private static int ReadStreamByte(byte[] data, int index)
        {
            if ((uint)index < (uint)data.Length)
                return data[index];

            return 0;
        }

        /// <summary>
        /// Indices past the last whole four-byte entry are clamped to that entry, and any trailing
        /// partial entry is ignored. A palette shorter than four bytes gives 0, which is
        /// transparent black. For example, with an 8-byte palette, index 5 clamps to 1 and reads
        /// bytes 4 to 7.
        /// </summary>
        private static int PaletteColor(byte[] palette, int index)
        {
            int lastEntry = palette.Length / 4 - 1;
            if (lastEntry < 0)
                return 0;
            if (index > lastEntry)
                index = lastEntry;

            return palette[index * 4 + 3] << 24 | (palette[index * 4] << 16) | (palette[index * 4 + 1] << 8) | palette[index * 4 + 2];
        }
    }

    internal class StringResources
    {
        internal static byte[] Data;

        /// <summary>
        /// Runs once, before Data or GetString is first used. It takes the resource name from the
        /// embedded Base64 text decoded as UTF-8, opens that manifest resource, and stores
        /// ResourceDecoder's output in Data.
        /// </summary>
        static StringResources()
        {
            if (Data == null)
            {
                string anb = @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                byte[] xor = System.Convert.FromBase64String(anb);
                anb = System.Text.Encoding.UTF8.GetString(xor, 0, xor.Length);
                System.IO.Stream data = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(anb);
                Data = ResourceDecoder.Decode(97, data);
            }
        }

        /// <summary>
        /// Reads a big-endian length prefix at offset, then reads that many bytes, not characters,
        /// as little-endian UTF-16. If the first byte's top bit is clear, that byte alone is the
        /// length (0 to 127). If its top two bits are 10, two bytes give a 14-bit length, and if
        /// they are 11, four bytes give a 30-bit length. For example, 0x81 0x04 gives 260 bytes
        /// starting at offset+2.
        /// </summary>
        internal static string GetString(int offset)
        {
            int stringLen = 0;

            if ((Data[offset] & 0x80) == 0)
            {
                stringLen = Data[offset];
                offset = offset + 1;
            }
            else if ((Data[offset] & 0x40) == 0)
            {
                stringLen = ((Data[offset] & ~0x80) << 8);
                stringLen |= Data[offset + 1];
                offset = offset + 2;
            }
            else
            {
                stringLen = ((Data[offset] & ~0xC0) << 24);
                stringLen |= (Data[offset + 1] << 16);
                stringLen |= (Data[offset + 2] << 8);
                stringLen |= (Data[offset + 3]);
                offset = offset + 4;
            }

            // A zero length returns the empty string without reading any text bytes.
            if (stringLen < 1)
            {
                return System.String.Empty;
            }

            string result = System.Text.Encoding.Unicode.GetString(Data, offset, stringLen);

            return result;
        }
    }

    /// <summary>
    /// Holds a position already transformed by the caller's matrix and a color as red, green and
    /// blue in the range 0 to 1.
    /// </summary>
    class ShadingVertex
    {
        internal double X;
        internal double Y;
        internal double R;
        internal double G;
        internal double B;
    }

    internal class MeshShadingReader
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int colorComponentCount;
        /// <summary>
        /// Holds the largest raw coordinate value. For 32 bits it holds -1, which the uint cast in
        /// ReadCoordinates turns into 4294967295.
        /// </summary>
        int maxCoordinateValue;
        int maxComponentValue;

        /// <summary>
        /// Decode ranges that map raw stream values linearly onto coordinate and color values.
        /// </summary>
        double xMin;
        double xMax;
        double yMin;
        double yMax;
        double[] componentMin;
        double[] componentMax;

        MivaFen.Graphics.PdfColorSpace colorSpace;
        MivaFen.PdfFunctions.PdfFunction[] functions;

        MivaFen.Core.BitStreamReader reader;

        internal MeshShadingReader()
        {
        }

        /// <summary>
        /// Returns false, leaving reader unset, in these cases: the shading is not a stream,
        /// BitsPerCoordinate is missing or zero, BitsPerComponent is zero, there are more than
        /// eight color components, or the Decode array is missing or has the wrong length. For an
        /// RGB space without functions, Decode must have 10 entries; with functions it must have 6.
        /// </summary>
        internal bool Init(MivaFen.Rendering.Core.GraphicShading shading)
        {
            MivaFen.Core.Cos.PdfCosStream stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
            if (stream is null)
                return false;

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;
            colorComponentCount = shading.ColorSpace.ColorComponentCount;
            if (colorComponentCount > 8)
                return false;
            // With functions present, each vertex carries a single value that is fed to the
            // functions.
            if (shading.Functions.Length != 0)
                colorComponentCount = 1;

            // The 32-bit case needs its own branch because C# masks int shift counts to five bits.
            // 1 << 32 evaluates to 1, so subtracting 1 would give a maximum of 0.
            maxCoordinateValue = (bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1);
            // For example, 8 bits gives 255.
            maxComponentValue = (1 << bitsPerComponent) - 1;

            MivaFen.Core.Cos.PdfCosArray decode = stream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
            if (decode is null || decode.Length != 4 + colorComponentCount * 2)
                return false;

            xMin = decode.GetElementAsNumber(0); // Xmin
            xMax = decode.GetElementAsNumber(1); // Xmax
            yMin = decode.GetElementAsNumber(2); // Ymin
            yMax = decode.GetElementAsNumber(3); // Ymax

            componentMin = new double[colorComponentCount]; // Cmin
            componentMax = new double[colorComponentCount]; // Cmax
            for (int i = 0; i < colorComponentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        int ReadFlag()
        {
            // Keeps only the low two bits, so the flag is always between 0 and 3.
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Maps each raw value linearly into its decode range. With 8 bits, xMin 0 and xMax
            // 100, a raw value of 51 gives 20. The uint casts keep raw values that have the top
            // bit set from turning negative.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        /// <summary>
        /// The buffer has eight slots, which matches the component limit that Init enforces.
        /// </summary>
        void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            double[] inputValues = new double[8];
            for (int i = 0; i < colorComponentCount; i++)
            {
                // With 8 bits and a range of 0 to 1, a raw value of 255 decodes to 1.0.
                inputValues[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            byte[] color = new byte[3];
            if (functions.Length != 0)
            {
                // A single function yields all components; otherwise each function yields one
                // component. The output replaces the decoded inputs.
                if (functions.Length == 1)
                {
                    inputValues = functions[0].Calculate(inputValues);
                }
                else
                {
                    double[] outputValues = new double[8];
                    for (int i = 0; i < functions.Length; i++)
                        outputValues[i] = functions[i].Calculate(inputValues)[0];
                    inputValues = outputValues;
                }
            }

            // count is passed through unchanged, and the converted bytes are scaled to the range 0
            // to 1.
            colorSpace.ConvertToRgb(inputValues, 0, color, 0, count);
            r = color[0] / 255.0;
            g = color[1] / 255.0;
            b = color[2] / 255.0;
        }

        /// <summary>
        /// Reads the next vertex and returns its edge flag.
        /// </summary>
        internal int ReadVertex(ShadingVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int count)
        {
            // Reads the flag, the coordinates and then the color, which is the order in which they
            // are packed.
            int flags = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);

            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, count);

            // Skips the rest of the current byte so the next vertex starts on a byte boundary.
            reader.ByteAlign();

            return flags;
        }

        /// <summary>
        /// Returns true if found false if not.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int length, MivaFen.Graphics.PdfMatrix matrix, int count)
        {
            // Fills vertices from start for length entries without reading edge flags, so every
            // slot must already hold an object. It returns false as soon as the stream runs out,
            // and entries read before that point stay filled.
            for (int j = start; j < start + length; j++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[j].X, ref vertices[j].Y);

                matrix.TransformPoint(ref vertices[j].X, ref vertices[j].Y);
                ReadColor(ref vertices[j].R, ref vertices[j].G, ref vertices[j].B, count);

                reader.ByteAlign();
            }

            return true;
        }

        /// <summary>
        /// Depends on Init having succeeded, since reader is only created there.
        /// </summary>
        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }
    }


    class ResourceDecoder
    {
        /// <summary>
        /// Skips three header bytes, then reads a fourth and inverts it. If bit 5 of the inverted
        /// value is set, every remaining byte is bitwise-inverted; otherwise the remaining bytes
        /// are returned exactly as read.
        /// </summary>
        internal static byte[] Decode(long key, System.IO.Stream stream)
        {
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort haystack = (ushort)stream.ReadByte();
            haystack = (ushort)~haystack;

            // Sizes the buffer to the bytes left after the header, which requires a stream that
            // reports Length and Position.
            byte[] res = new byte[stream.Length - stream.Position];

            int bytesRead = stream.Read(res, 0, res.Length);

            // For example, a header byte of 0x00 inverts to a value with bit 5 set, so the bytes
            // are flipped; 0x20 inverts to 0xFFDF, so the bytes are kept.
            if ((haystack & 32) != 0)
            {
                for (int i = 0; i < res.Length; i++)
                {
                    res[i] = (byte)~res[i];
                }
            }

            return res;
        }
    }
}
