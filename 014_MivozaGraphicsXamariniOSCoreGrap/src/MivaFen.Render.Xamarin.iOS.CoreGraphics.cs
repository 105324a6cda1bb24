/*
 * Bridges the renderer's path, matrix, blend-mode and RGBA bitmap types to Core Graphics, reads
 * mesh-shading vertices from a bit-packed PDF shading stream, and serves strings from an embedded
 * resource. CoreGraphicsHelper holds stateless converters and byte-level fills and tiling for RGBA
 * surfaces. ShadingVertexReader needs a successful Init before any read. Init stores the bit
 * widths and decode ranges, and every later read pulls flags, coordinates and colours from the one
 * BitStreamReader it creates. StringTable decodes its whole resource once, in its static
 * constructor, through ResourceDecoder. GetString then reads length-prefixed strings from that
 * shared byte array.
 */
using System;
using System.IO;
using System.Reflection;
using CoreGraphics;
using Foundation;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Holds the version strings as compile-time constants.
    /// </summary>
    internal class VersionInfo
    {

        #region Constants

        private const string ProductVersion = "15.1.0";
        internal const string AssemblyVersion = "15.1.0.0";
        internal const string FileVersion = "15.1.0";
        #endregion
    }

    /// <summary>
    /// Static conversions from renderer types to Core Graphics types, plus raw byte helpers for
    /// 4-bytes-per-pixel surfaces.
    /// </summary>
    internal class CoreGraphicsHelper
    {
        /// <summary>
        /// Operator codes as they appear in GraphicPath.Operators. Each code decides how many
        /// coordinates are taken from Points.
        /// </summary>
        private const int MoveToOperator = 0;
        private const int LineToOperator = 1;
        private const int CurveToOperator = 2;
        private const int CurveTo1Operator = 3;
        private const int CurveTo2Operator = 4;
        private const int ClosePathOperator = 5;

        /// <summary>
        /// Converts MivaFen.Rendering.Core.GraphicPath to CGPath.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath path)
        {
            CGPath cgPath = new CGPath();
            float currentX = 0f, currentY = 0f;
            // Points is a flat x,y array shared with other paths, so reading starts at this path's
            // own offset and advances only as operators consume values.
            int i = path.PointsStart;
            for (int j = path.OperatorsStart; j < path.OperatorsStart + path.OperatorsCount; j++)
            {
                switch (path.Operators[j])
                {
                    // Any code not listed below falls through the switch without consuming points,
                    // so the point index stays in step only for known operators.
                    case MoveToOperator:
                        currentX = (float)path.Points[i++];
                        currentY = (float)path.Points[i++];
                        cgPath.MoveToPoint(currentX, currentY);
                        break;
                    case LineToOperator:
                        currentX = (float)path.Points[i++];
                        currentY = (float)path.Points[i++];
                        cgPath.AddLineToPoint(currentX, currentY);
                        break;
                    case CurveToOperator:
                        float x1 = (float)path.Points[i++];
                        float y1 = (float)path.Points[i++];
                        float x2 = (float)path.Points[i++];
                        float y2 = (float)path.Points[i++];
                        float x3 = (float)path.Points[i++];
                        float y3 = (float)path.Points[i++];
                        cgPath.AddCurveToPoint(x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Four values: the current point stands in as the first control point, and the
                    // read values are the second control point and the end point.
                    case CurveTo1Operator:
                        x2 = (float)path.Points[i++];
                        y2 = (float)path.Points[i++];
                        x3 = (float)path.Points[i++];
                        y3 = (float)path.Points[i++];
                        cgPath.AddCurveToPoint(currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Four values: the end point is repeated as the second control point. For
                    // example, a point list of (1,2, 5,6) gives a curve with controls (1,2) and
                    // (5,6) ending at (5,6).
                    case CurveTo2Operator:
                        x1 = (float)path.Points[i++];
                        y1 = (float)path.Points[i++];
                        x3 = (float)path.Points[i++];
                        y3 = (float)path.Points[i++];
                        cgPath.AddCurveToPoint(x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Closing does not change currentX/currentY, so a following CurveTo1 would use
                    // the last drawn point rather than the subpath start.
                    case ClosePathOperator:
                        cgPath.CloseSubpath();
                        break;
                }
            }

            return cgPath;
        }

        /// <summary>
        /// Converts PdfMatrix to CGAffineTransform.
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            // The values pass through float before nfloat, so every matrix entry is rounded to
            // single precision even when nfloat is 64-bit.
            return new CGAffineTransform
            {
                A = (nfloat)(float)matrix.M11,
                B = (nfloat)(float)matrix.M12,
                C = (nfloat)(float)matrix.M21,
                D = (nfloat)(float)matrix.M22,
                Tx = (nfloat)(float)matrix.TX,
                Ty = (nfloat)(float)matrix.TY,
            };
        }

        /// <summary>
        /// The copy source is always [0, j) and the target starts at j. Because j equals i on every
        /// pass, source and target never overlap. Example, length 100: 32 bytes are set one by one,
        /// then 32 bytes are copied to 32, then min(64, 36) = 36 bytes are copied to 64, and j
        /// becomes 128, which ends the loop. An empty array does nothing.
        /// </summary>
        internal static void FillBytes(byte[] buffer, byte value)
        {
            // Fills the first block element by element, then doubles the
            // filled area with block copies until the whole array is set.

            int i = 32;
            int j = 0;
            // Arrays shorter than 32 are filled entirely by this first loop, and the copy loop is
            // skipped.
            int m = i < buffer.Length ? i : buffer.Length;
            while (j < m)
            {
                buffer[j++] = value;
            }

            m = buffer.Length;
            while (j < m)
            {
                Buffer.BlockCopy(
                    buffer, 0, buffer, j, Math.Min(i, m - j));

                j += i;
                i *= 2;
            }
        }

        /// <summary>
        /// Converts the double array into nfloat array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (nfloat)values[i];
            }

            return result;
        }

        /// <summary>
        /// Repeats the source bitmap across the destination in both directions, at 4 bytes per
        /// pixel. Each destination row y takes source row y % srcHeight, copied at x = 0, srcWidth,
        /// 2*srcWidth and so on. The last copy in a row is clipped to the remaining width. Example:
        /// a source 3 wide and a destination 8 wide get copies at x = 0, 3 and 6, of 3, 3 and 2
        /// pixels. The source width and height must be positive for the modulo and the advance to
        /// work.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface destination, PdfRgbaByteRenderingSurface source)
        {
            PdfRgbaByteRenderingSurface dest = destination;
            PdfRgbaByteRenderingSurface src = source;

            byte[] destBitmap = dest.Bitmap;
            int destWidth = dest.Width;
            int destHeight = dest.Height;
            byte[] srcBitmap = src.Bitmap;
            int srcWidth = src.Width;
            int srcHeight = src.Height;

            for (int y = 0; y < destHeight; y++)
            {
                int x = 0;
                while (x < destWidth)
                {
                    Buffer.BlockCopy(srcBitmap, (y % srcHeight) * srcWidth * 4, destBitmap, (y * destWidth + x) * 4, Math.Min(srcWidth, destWidth - x) * 4);
                    x += srcWidth;
                }
            }
        }

        /// <summary>
        /// Maps each listed PDF blend mode to the Core Graphics mode of the same name. Any other
        /// value, Normal included, keeps the Normal default.
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode pdfBlendMode)
        {
            CGBlendMode blendMode = CGBlendMode.Normal;

            switch (pdfBlendMode)
            {
                case PdfBlendMode.Multiply:
                    blendMode = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    blendMode = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    blendMode = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    blendMode = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    blendMode = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    blendMode = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    blendMode = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.HardLight:
                    blendMode = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    blendMode = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Difference:
                    blendMode = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    blendMode = CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    blendMode = CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    blendMode = CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    blendMode = CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    blendMode = CGBlendMode.Luminosity;
                    break;
            }

            return blendMode;
        }
    }

    /// <summary>
    /// Reads strings from a byte table that is decoded from an embedded resource when the type is
    /// first used.
    /// </summary>
    internal class StringTable
    {
        #region Constructors

        static StringTable()
        {
            if (data == null)
            {
                // The manifest resource name is kept as Base64 text and turned back into a UTF-8
                // string before lookup.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                // The stream goes straight to ResourceDecoder, which reads it to the end. The
                // decoded bytes become the table that every GetString call indexes.
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97, resourceStream);
            }
        }

        #endregion

        #region Static fields

        internal static byte[] data;

        #endregion

        /// <summary>
        /// Reads and decodes a string starting at the offset.
        /// </summary>
        internal static String GetString(int offset)
        {
            // The length prefix is variable-width. Top bit clear gives a 1-byte length of 0 to
            // 127. Bits 10 give a 2-byte, 14-bit length. Bits 11 give a 4-byte, 30-bit length.
            // Example: bytes 0x81 0x00 give (0x01 << 8) | 0x00 = 256, and the text starts two
            // bytes later.
            int length;

            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = (data[offset] & ~0x80) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & ~0xC0) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }

            // A zero length returns the empty string without reading any text bytes.
            if (length < 1)
            {
                return String.Empty;
            }

            // The length counts bytes of UTF-16 little-endian text, not characters. A 256-byte
            // length gives 128 characters.
            String result = System.Text.Encoding.Unicode.GetString(data, offset, length);

            return result;
        }
    }
    /// <summary>
    /// One decoded mesh vertex: its position after the matrix is applied, and its colour as RGB in
    /// 0 to 1.
    /// </summary>
    internal class ShadingVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }
    /// <summary>
    /// Decodes vertices of a PDF mesh shading stream. Init has to succeed first, because the
    /// reader, the ranges and the colour space are unset until then.
    /// </summary>
    internal class ShadingVertexReader
    {
        #region Fields

        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// The largest raw value for each field width, used as the divisor that maps raw integers
        /// onto the decode ranges.
        /// </summary>
        private int maxCoordinate;
        private int maxComponent;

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

        #region Constructors

        internal ShadingVertexReader()
        {
        }

        #endregion

        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Init(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null)
            {
                return false;
            }

            // The defaults matter: a missing BitsPerCoordinate gives 0, which makes Init fail,
            // while a missing BitsPerComponent or BitsPerFlag falls back to 10 or 1.
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            //// The BitsPerComponent must be 1, 2, 4, 8, 12, or 16; bits-per-coordinate must be 1, 2, 4, 8, 12, 16, 24, or 32; and bits-per-flag must be 2, 4, or 8.

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            //// Every instance of the dictionary must specify a Decode array.
            //// The 2^bits per coordinate^ and 2^bits per component^ values are used in decoding values from the stream.
            //// It must contain 4 + 2 × n numbers. The first four give the minimum and maximum values for x and y, in the order xmin, xmax, ymin, ymax.
            //// The last n pairs of numbers give the minimum and maximum values for each colour component in the input data.

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor fills a fixed 8-slot array, so colour spaces with more components are
            // refused here.
            if (componentCount > 8)
            {
                return false;
            }

            //// Note The Decode arrays for components containing individual color space operands must have a range exactly equal to the range implied by that colour space.
            //// This restriction applies only to the operands of the individual colour space, not to other components of the colour space (such as the base or CIE-based colour space of an Indexed, Separation, or DeviceN colour space).

            if (shading.Functions.Length != 0)
            {
                // With functions present, each vertex carries one parametric value instead of full
                // colour components, so the Decode array holds one component pair.
                componentCount = 1;
            }

            // 1 << 32 would wrap in int arithmetic, so 32 bits uses -1. Its uint cast in
            // ReadCoordinates is 2^32 - 1.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Example: a three-component colour space with no functions needs 4 + 3 * 2 = 10
            // Decode numbers. Any other count fails Init.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits of the flag are kept, whatever its stored width.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 0x3;
        }

        /// <summary>
        /// Linear mapping from raw integers to the decode range. With 8 bits and an x range of 0 to
        /// 100, raw 51 gives 51 * 100 / 255 = 20, and raw 255 gives 100. The uint casts let the
        /// 32-bit divisor act as 2^32 - 1.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate);
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate);
        }

        /// <summary>
        /// Components are scaled into their decode ranges. When functions exist, the last function
        /// maps them to colour-space components. The colour space then writes 8-bit RGB, which is
        /// scaled to 0 to 1.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;

            double[] components = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            byte[] rgb = new byte[3];

            if (functions.Length != 0)
            {
                components = functions[functions.Length - 1].Calculate(components);
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads in the order flag, position, colour, then aligns to the next byte. The matrix is
        /// applied to the position before colour is read. The returned flag lets the caller decide
        /// how the vertex joins earlier ones.
        /// </summary>
        internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Lattice rows carry no flags, so each vertex is only position and colour. Vertices from
        /// start to start + length - 1 are filled in place. A return of false means the data ran
        /// out, and entries already read stay filled.
        /// </summary>
        internal bool ReadRow(ShadingVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            //// After the last vertex in a lattice row, any remaining bits in that row are skipped, and decoding resumes at the first bit of the first vertex of the next row.

            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
    /// <summary>
    /// Turns an embedded resource stream into plain bytes, using a flag byte that follows a short
    /// header.
    /// </summary>
    internal class ResourceDecoder
    {

        internal static byte[] Decode(long signature, Stream stream)
        {
            //// Skip reserved header bytes.
            int i;
            // Reads and discards three header bytes. The flag byte is the fourth byte of the
            // stream.
            for (i = 1; i < 4; i++)
            {
                int r = stream.ReadByte();
            }

            //// Read the flags.
            ushort flags = (ushort)stream.ReadByte();
            // The flag byte is stored inverted, so it is flipped back before its bits are tested.
            flags = (ushort)~flags;

            //// Read the stream.
            byte[] buffer = new byte[stream.Length - stream.Position];
            int length = stream.Read(buffer, 0, buffer.Length);

            //// If the encoded flag is set, then invert the bytes.
            if ((flags & 32) != 0)
            {
                for (i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = (byte)~buffer[i];
                }
            }

            return buffer;
        }
    }
}
