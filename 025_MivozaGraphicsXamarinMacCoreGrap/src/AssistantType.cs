/*
 * Bridges a PDF rendering layer to Core Graphics on the Mac. PlatformHelper converts paths,
 * matrices and blend modes into their Core Graphics forms, and fills or tiles RGBA byte buffers.
 * MeshShadingReader decodes the packed vertex stream of a mesh shading. Init must return true
 * before any vertex is read, and it sets up the bit reader, decode ranges, color space and
 * functions that every later read shares. StringTable loads its byte table once, in its static
 * constructor, through ResourceDecoder, and then returns length-prefixed UTF-16 strings from it by
 * byte offset.
 */
using System;
using System.Linq;
using System.Text;
using CoreGraphics;
using System.IO;
using System.Reflection;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class VersionInfo
    {
        const string baseVersion = "14.0.3";
        internal const string assemblyVersion = baseVersion + ".0";
        internal const string fileVersion = baseVersion;
    }

    /// <summary>
    /// Provides platform dependable functionality
    /// </summary>
    internal class PlatformHelper
    {
        /// <summary>
        /// Converts GraphicsPath to CGPath
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath graphicPath)
        {
            // Creates a new Core Graphics path and appends one segment for each operator in the
            // range OperatorsStart to OperatorsStart + OperatorsCount.
            CGPath path = new CGPath();

            // Tracks the current point so that CurveVersion2 can use it as its first control
            // point; it starts at the origin, and Close leaves it unchanged.
            float lastX = 0;
            float lastY = 0;

            float x1, x2, x3, y1, y2, y3;

            // Points is a flat list of x,y pairs shared by all operators. Each case advances this
            // cursor by exactly the number of values it consumes, so an operator's coordinates are
            // found only by walking every earlier operator in order.
            int currentPoint = graphicPath.PointsStart;

            for (int i = graphicPath.OperatorsStart; i < graphicPath.OperatorsStart + graphicPath.OperatorsCount; i++)
            {
                switch (graphicPath.Operators[i])
                {
                    case GraphicsPathItem.MoveTo:
                        {
                            lastX = (float)graphicPath.Points[currentPoint++];
                            lastY = (float)graphicPath.Points[currentPoint++];

                            path.MoveToPoint(lastX, lastY);
                        }
                        break;

                    case GraphicsPathItem.LineTo:
                        {
                            lastX = (float)graphicPath.Points[currentPoint++];
                            lastY = (float)graphicPath.Points[currentPoint++];

                            path.AddLineToPoint(lastX, lastY);
                        }
                        break;

                    case GraphicsPathItem.Curve:
                        {
                            x1 = (float)graphicPath.Points[currentPoint++];
                            y1 = (float)graphicPath.Points[currentPoint++];
                            x2 = (float)graphicPath.Points[currentPoint++];
                            y2 = (float)graphicPath.Points[currentPoint++];
                            x3 = (float)graphicPath.Points[currentPoint++];
                            y3 = (float)graphicPath.Points[currentPoint++];

                            path.AddCurveToPoint(x1, y1, x2, y2, x3, y3);

                            lastX = x3;
                            lastY = y3;
                        }
                        break;

                    // Reads only four values. The first control point is the current point (lastX,
                    // lastY), which must therefore be kept up to date by every case that moves the
                    // pen.
                    case GraphicsPathItem.CurveVersion2:
                        {
                            x2 = (float)graphicPath.Points[currentPoint++];
                            y2 = (float)graphicPath.Points[currentPoint++];
                            x3 = (float)graphicPath.Points[currentPoint++];
                            y3 = (float)graphicPath.Points[currentPoint++];

                            path.AddCurveToPoint(lastX, lastY, x2, y2, x3, y3);

                            lastX = x3;
                            lastY = y3;
                        }
                        break;

                    // Reads four values. The end point is also passed as the second control point,
                    // so the curve arrives at x3,y3 with no second handle.
                    case GraphicsPathItem.CurveVersion3:
                        {
                            x1 = (float)graphicPath.Points[currentPoint++];
                            y1 = (float)graphicPath.Points[currentPoint++];

                            x3 = (float)graphicPath.Points[currentPoint++];
                            y3 = (float)graphicPath.Points[currentPoint++];

                            path.AddCurveToPoint(x1, y1, x3, y3, x3, y3);

                            lastX = x3;
                            lastY = y3;
                        }
                        break;

                    // Closing consumes no points, so the cursor stays where it is.
                    case GraphicsPathItem.Close:
                        {
                            path.CloseSubpath();
                        }
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// Converts PdfMatrix to CGAffineTransform
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            // Maps M11, M12, M21, M22, TX, TY to the a, b, c, d, tx, ty slots in that order. Each
            // double is narrowed to float.
            return new CGAffineTransform((float)matrix.M11, (float)matrix.M12,
                (float)matrix.M21, (float)matrix.M22,
                (float)matrix.TX, (float)matrix.TY);
        }

        /// <summary>
        /// Sets every byte of buffer to value by doubling. Example with length 100: the loop writes
        /// bytes 0..31, one copy fills 32..63, and a final copy of min(64, 36) bytes fills 64..99.
        /// An empty buffer is left untouched.
        /// </summary>
        internal static void FillBytes(byte[] buffer, byte value)
        {
            int blockSize = 32;
            int first = 0;
            int last = blockSize < buffer.Length ? blockSize : buffer.Length;

            // Writes the first block, or the whole buffer when it is shorter than 32 bytes, one
            // byte at a time. This gives the copies below a filled source.
            while (first < last)
                buffer[first++] = value;

            last = buffer.Length;
            // When each copy starts, first equals blockSize, so bytes 0..first-1 are already
            // filled and can serve as the source. Each pass doubles the filled length, and the
            // last copy is cut to the bytes left.
            while (first < last)
            {
                Buffer.BlockCopy(buffer, 0, buffer, first, Math.Min(blockSize, last - first));
                first += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Converts double[] to nfloat[]
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] n = new nfloat[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                // Copies values element by element into a new array of the same length; an empty
                // input gives an empty result.
                n[i] = (nfloat)values[i];
            }

            return n;
        }

        /// <summary>
        /// Repeats the source bitmap across the destination at 4 bytes per pixel. Destination row i
        /// takes source row i % sh, and each copy writes a source row of sw pixels, starting at
        /// columns 0, sw, 2*sw and so on; the last copy in a row is cut to the width left.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface source)
        {
            byte[] dProp = destination.Bitmap;
            int dw = destination.Width;
            int dh = destination.Height;

            byte[] sProp = source.Bitmap;
            int sw = source.Width;
            int sh = source.Height;

            for (int i = 0; i < dh; i++)
            {
                for (int j = 0; j < dw; j += sw)
                {
                    // Source rows are read as tightly packed runs of sw*4 bytes. Example with
                    // sw=3, sh=2, dw=5: destination row 3 reads source row 1 at byte 12, writes 3
                    // pixels at byte 60, then writes the 2 remaining pixels at column 3.
                    System.Buffer.BlockCopy(sProp, (i % sh) * sw * 4, dProp, (i * dw + j) * 4, Math.Min(sw, dw - j) * 4);
                }
            }
        }

        /// <summary>
        /// Converts PdfBlendMode to CGBlendMode
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            // Normal is the result for every mode not listed below.
            CGBlendMode cgBlendMode = CGBlendMode.Normal;

            switch (blendMode)
            {
                case PdfBlendMode.Multiply:
                    cgBlendMode = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    cgBlendMode = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    cgBlendMode = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    cgBlendMode = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    cgBlendMode = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    cgBlendMode = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    cgBlendMode = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.HardLight:
                    cgBlendMode = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    cgBlendMode = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Difference:
                    cgBlendMode = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    cgBlendMode = CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    cgBlendMode = CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    cgBlendMode = CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    cgBlendMode = CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    cgBlendMode = CGBlendMode.Luminosity;
                    break;
            }

            return cgBlendMode;
        }
    }

    /// <summary>
    /// Reads the string table from an embedded resource of the assembly
    /// </summary>
    internal class StringTable
    {
        /// <summary>
        /// Loads the string table
        /// </summary>
        static StringTable()
        {
            // Runs once, before the first use of the class. It resolves a manifest resource name
            // from the encoded string, then decodes that resource's stream into data.
            if (data == null)
            {
                string s = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";

                byte[] buffer = Convert.FromBase64String(s);
                s = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);

                Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
                data = ResourceDecoder.Decode(97, stream);
            }
        }

        /// <summary>
        /// Holds the decoded table; GetString reads length prefixes and UTF-16 text directly from
        /// it.
        /// </summary>
        internal static byte[] data;

        /// <summary>
        /// Reads the length prefixed string at the given offset
        /// </summary>
        internal static string GetString(int offset)
        {
            int size = 0;

            // The top bit clear means a one-byte length of 0..127. For example, 0x0A gives 10
            // bytes, which is 5 UTF-16 characters.
            if ((StringTable.data[offset] & 0x80) == 0)
            {
                size = StringTable.data[offset];
                offset++;
            }
            else
            {
                // With 10 in the top two bits, the length takes two bytes: the low 6 bits of the
                // first byte, then the second byte. For example, 0x81 0x00 gives 256.
                if ((StringTable.data[offset] & 0x40) == 0)
                {
                    size = (StringTable.data[offset] & ~0x80) << 8;
                    size |= StringTable.data[offset + 1];
                    offset += 2;
                }
                else
                {
                    // With both top bits set, the length takes four big-endian bytes, masking off
                    // the two flag bits of the first one.
                    size = (StringTable.data[offset] & ~0xC0) << 24;
                    size |= StringTable.data[offset + 1] << 16;
                    size |= StringTable.data[offset + 2] << 8;
                    size |= StringTable.data[offset + 3];
                    offset += 4;
                }
            }

            // A zero length returns an empty string without reading any text bytes.
            if (size < 1)
                return string.Empty;

            // size counts bytes, not characters, and offset now points just past the prefix.
            string returnValue = System.Text.Encoding.Unicode.GetString(StringTable.data, offset, size);

            return returnValue;
        }
    }

    /// <summary>
    /// One decoded mesh vertex: its position after the matrix transform, and its color as RGB
    /// fractions in 0..1.
    /// </summary>
    internal class MeshVertex
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }

    /// <summary>
    /// Reads vertices from a mesh shading stream. Init configures the bit widths, decode ranges and
    /// reader, and ReadVertex or ReadVertices then consume the stream in order, each vertex ending
    /// on a byte boundary.
    /// </summary>
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int coordinateMax;
        private int componentMax;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] decodeMin;
        private double[] decodeMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Init(GraphicShading shading)
        {
            PdfCosStream dict = shading.CosShading as PdfCosStream;

            if (dict == null)
                return false;

            // Defaults when the key is absent: coordinates 0 bits (rejected below), components 10
            // bits, flags 1 bit.
            bitsPerCoordinate = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // A zero width would make the scale divisors zero, so the shading is rejected.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed array of 8, so color spaces with more components are
            // rejected.
            if (componentCount > 8)
                return false;
            // When functions are present, the stream holds a single parametric value per vertex
            // rather than a full color.
            if (shading.Functions.Length != 0)
                componentCount = 1;


            // In C#, 1 << 32 shifts by 0 and gives 1, so 32 bits is handled separately. The -1,
            // cast to uint in ReadCoordinates, becomes 4294967295, the largest 32-bit value.
            coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMax = (1 << bitsPerComponent) - 1;

            PdfCosArray coordinatesDecodeArray = dict[PdfNames.Decode] as PdfCosArray;

            // Decode must hold x and y ranges, then one min/max pair per component. For example,
            // RGB without functions needs 10 entries, and any function shading needs 6.
            if (coordinatesDecodeArray == null || coordinatesDecodeArray.Length != 4 + componentCount * 2)
                return false;

            xMin = coordinatesDecodeArray.GetElementAsNumber(0);
            xMax = coordinatesDecodeArray.GetElementAsNumber(1);
            yMin = coordinatesDecodeArray.GetElementAsNumber(2);
            yMax = coordinatesDecodeArray.GetElementAsNumber(3);

            decodeMin = new double[componentCount];
            decodeMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                decodeMin[i] = coordinatesDecodeArray.GetElementAsNumber(i * 2 + 4);
                decodeMax[i] = coordinatesDecodeArray.GetElementAsNumber(i * 2 + 5);
            }

            // The bit reader works over the decoded stream data and is shared by all later reads.
            reader = new BitStreamReader(dict.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits of the flag are kept, whatever bitsPerFlag is.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 0x3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Scales the raw value linearly into the decode range. For example, with 16 bits,
            // coordinateMax is 65535, and a raw 32768 with an x range of 0..100 gives about
            // 50.0008.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMax;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            // Sized 8 to match the component limit checked in Init.
            double[] c = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                // With 8 bits, componentMax is 255, so a raw 51 with a decode range of 0..1 gives
                // 0.2.
                c[i] = decodeMin[i] + reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / componentMax;
            }

            byte[] sRGB = new byte[3];

            // A single function yields all components; an array holds one function per
            // component. The output replaces the decoded components.
            if (functions.Length == 1)
            {
                c = functions[0].Calculate(c);
            }
            else if (functions.Length > 1)
            {
                double[] t = c;
                c = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                    c[i] = functions[i].Calculate(t)[0];
            }

            // Converts the final components to three sRGB bytes, which are then scaled to
            // fractions by dividing by 255.
            colorSpace.ConvertToRgb(c, 0, sRGB, 0, count);

            red = sRGB[0] / 255.0;
            green = sRGB[1] / 255.0;
            blue = sRGB[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex in stream order: flag, coordinates, then color. Returns the two-bit
        /// flag so the caller can tell how this vertex joins the previous ones.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.x, ref vertex.y);

            matrix.TransformPoint(ref vertex.x, ref vertex.y);

            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, count);

            // Each vertex record starts on a byte boundary, so any leftover bits are skipped.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start..start+length) in place, reading no flags. Each element must
        /// already be an object. Returns false if the data runs out before a vertex, leaving the
        /// earlier ones filled.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);

                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);

                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, count);

                reader.ByteAlign();
            }

            return true;
        }
    }

    /// <summary>
    /// Reads an encoded byte array from a stream.
    /// All bytes are inverted if bit 5 is set in the inverted flag byte.
    /// </summary>
    internal class ResourceDecoder
    {
        /// <summary>
        /// Reads a byte array from a stream and decodes it
        /// </summary>
        internal static byte[] Decode(long key, Stream stream)
        {
            int i;

            //First 3 bytes are size and signature
            for (i = 1; i < 4; i++)
                stream.ReadByte();

            // The fourth byte is the flag byte, stored inverted, so it is complemented before
            // testing.
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            // Takes everything after the four header bytes, sized from Length and Position, so the
            // stream must support both.
            byte[] bytes = new byte[stream.Length - stream.Position];
            i = stream.Read(bytes, 0, bytes.Length);

            // If bit 5 is set after inversion, every remaining byte is complemented; otherwise the
            // bytes are returned as read.
            if ((flags & 32) != 0)
                for (i = 0; i < bytes.Length; i++)
                    bytes[i] = (byte)~bytes[i];

            return bytes;
        }
    }
}
