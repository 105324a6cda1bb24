using System;
using System.Text;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Holds three version strings as compile-time constants, one private and two visible to the
    /// assembly.
    /// </summary>
    internal class SymbolSet
    {
        private const string ProductVersion = "13.2.0";
        internal const string lastFont = "13.2.0.0";
        internal const string activeSyncObject = "13.2.0";
    }

    internal class BookmarkResolver
    {
        /// <summary>
        /// Walks the path's linked list from Start and appends one Core Graphics segment per item.
        /// x and y track the current point because command 4 uses it as its first control point.
        /// Command codes not matched by the switch add nothing and are skipped. Coordinates are
        /// narrowed from double to float.
        /// </summary>
        internal static global::CoreGraphics.CGPath DisconnectGroup(GraphicPath path)
        {
            global::CoreGraphics.CGPath cgPath = new global::CoreGraphics.CGPath();
            float x = 0;
            float y = 0;
            GraphicPathItem item = path.Start;
            GraphicPathItem nextItem;
            while (item != null)
            {
                switch (item.ItemCommand)
                {
                    case 1:
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        cgPath.MoveToPoint(x, y);
                        break;
                    case 2:
                        x = (float)item.Points[0];
                        y = (float)item.Points[1];
                        cgPath.AddLineToPoint(x, y);
                        break;
                    // Full cubic: two control points followed by the end point in Points[4..5],
                    // which becomes the new current point.
                    case 3:
                        x = (float)item.Points[4];
                        y = (float)item.Points[5];
                        cgPath.AddCurveToPoint((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        break;
                    // The first control point is the current point from before this item, so the
                    // call must come before x and y are updated from Points[2..3].
                    case 4:
                        cgPath.AddCurveToPoint(x, y, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);

                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        break;
                    // The second control point equals the end point: x and y are set to
                    // Points[2..3] first and then passed as the end point.
                    case 5:
                        x = (float)item.Points[2];
                        y = (float)item.Points[3];
                        cgPath.AddCurveToPoint((float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], x, y);

                        break;
                    case 6:
                        cgPath.CloseSubpath();
                        break;
                }

                nextItem = item.Next;
                item = nextItem;

            }
            return cgPath;
        }


        /// <summary>
        /// Copies the six matrix entries into the affine transform field by field (M11→A, M12→B,
        /// M21→C, M22→D, TX→Tx, TY→Ty), narrowing each through float before nfloat.
        /// </summary>
        internal static global::CoreGraphics.CGAffineTransform ShowControl(PdfMatrix matrix)
        {
            var result = new global::CoreGraphics.CGAffineTransform();
            result.A = (nfloat)(float)matrix.M11;
            result.B = (nfloat)(float)matrix.M12;
            result.C = (nfloat)(float)matrix.M21;
            result.D = (nfloat)(float)matrix.M22;
            result.Tx = (nfloat)(float)matrix.TX;
            result.Ty = (nfloat)(float)matrix.TY;
            return result;
        }



        /// <summary>
        /// Returns true only when the path describes an axis-aligned rectangle. That means a start
        /// item with command 0, then exactly three command-1 items, each moving along just one
        /// axis. Any item after those must have command 5, and the last corner must line up with
        /// the start on one axis. Example: (0,0)→(10,0)→(10,5)→(0,5) passes, since (0,5) and (0,0)
        /// share x but differ in y. Items after the command-5 item are not examined.
        /// </summary>
        internal static bool RegisterDatabase(GraphicPath path)
        {
            var item1 = path.Start;

            if (item1.ItemCommand != 0)
            {
                return false;
            }
            double p0x = item1.Points[0];
            double p0y = item1.Points[1];
            double first0x = p0x;
            double first0y = p0y;

            double p1x = 0;
            double p1y = 0;
            int corners = 0;
            item1 = item1.Next;
            while (item1 != null)
            {

                if (item1.ItemCommand != 1)
                {
                    return false;
                }
                p1x = item1.Points[0];
                p1y = item1.Points[1];

                // Exactly one coordinate may change per step. A diagonal move fails both tests,
                // and so does a zero-length move where both coordinates are equal.
                if (((p0x == p1x) && (p0y != p1y)) ||
                    ((p0x != p1x) && (p0y == p1y)))
                {
                    p0x = p1x;
                    p0y = p1y;
                    corners++;
                }
                else
                {
                    return false;
                }
                item1 = item1.Next;
                if (corners == 3)
                {
                    break;
                }
            }
            if (corners != 3)
            {
                return false;
            }

            // A fourth item may be absent; if present, it must be command 5.
            if ((item1 != null) && (item1.ItemCommand != 5))
            {
                return false;
            }

            if (((p0x == first0x) && (p0y != first0y)) || ((p0x != first0x) && (p0y == first0y)))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Fills the whole array with value by setting at most the first 32 bytes directly, then
        /// doubling. Each pass copies the already-filled prefix of blockSize bytes forward. At the
        /// start of every pass, index equals blockSize, so the source range is always fully filled.
        /// Example, length 100: bytes 0..31 are set, then 32 bytes are copied to 32..63, then
        /// min(64, 36) = 36 bytes to 64..99. An empty array is left untouched.
        /// </summary>
        internal static void UncheckEmulator(byte[] array, byte value)
        {
            int blockSize = 32;
            int index = 0;
            int length = (blockSize < array.Length) ? blockSize : array.Length;
            while (index < length)
                array[index++] = value;
            length = array.Length;
            while (index < length)
            {
                Buffer.BlockCopy(array, 0, array, index, Math.Min(blockSize, length - index));
                index += blockSize;
                blockSize *= 2;
            }
        }


        /// <summary>
        /// Returns a new array of the same length with each double converted to nfloat; an empty
        /// input gives an empty result.
        /// </summary>
        internal static System.nfloat[] PrintSolution(double[] array)
        {
            System.nfloat[] nfloatArray = new System.nfloat[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                nfloatArray[i] = (System.nfloat)array[i];
            }
            return nfloatArray;
        }


        /// <summary>
        /// Tiles the source RGBA bitmap across the target. Row j reads source row j % from_height,
        /// so the pattern repeats vertically. Each step copies one source row of from_width * 4
        /// bytes at column i, so it repeats horizontally; the last copy in a row is cut to the
        /// width left.
        /// </summary>
        internal static void SearchNetwork(PdfRgbaByteRenderingSurface toSurface, PdfRgbaByteRenderingSurface fromSurface)
        {
            // Offsets assume tightly packed rows of 4 bytes per pixel with no row padding.
            // from_height must be nonzero for the modulo below.
            byte[] to = toSurface.Bitmap;
            int to_width = toSurface.Width;
            int to_height = toSurface.Height;

            byte[] from = fromSurface.Bitmap;
            int from_width = fromSurface.Width;
            int from_height = fromSurface.Height;


            for (int j = 0; j < to_height; ++j)
            {
                for (int i = 0; i < to_width; i += from_width)
                {
                    Buffer.BlockCopy(from, (j % from_height) * from_width * 4, to, (j * to_width + i) * 4, (Math.Min(from_width, to_width - i) * 4));
                }
            }
        }



        /// <summary>
        /// Maps each listed PDF blend mode to the Core Graphics mode of the same name. Any other
        /// value, including the default branch, returns (CGBlendMode)0, which is
        /// CGBlendMode.Normal.
        /// </summary>
        internal static global::CoreGraphics.CGBlendMode UpdateMenuItem(PdfBlendMode mode)
        {
            var result = (global::CoreGraphics.CGBlendMode)0;
            switch (mode)
            {
                default:
                    break;

                case PdfBlendMode.Multiply:
                    result = global::CoreGraphics.CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    result = global::CoreGraphics.CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    result = global::CoreGraphics.CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    result = global::CoreGraphics.CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    result = global::CoreGraphics.CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    result = global::CoreGraphics.CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    result = global::CoreGraphics.CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.HardLight:
                    result = global::CoreGraphics.CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    result = global::CoreGraphics.CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Difference:
                    result = global::CoreGraphics.CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    result = global::CoreGraphics.CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    result = global::CoreGraphics.CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    result = global::CoreGraphics.CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    result = global::CoreGraphics.CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    result = global::CoreGraphics.CGBlendMode.Luminosity;
                    break;

            }
            return result;
        }


    }

    internal class DatabaseStack
    {
        /// <summary>
        /// Byte table loaded once by the static constructor and read by ShowControl through offsets
        /// into it.
        /// </summary>
        internal static byte[] queryPosition;
        static DatabaseStack()
        {
            if (queryPosition == null)
            {
                // The Base64 text decodes to a UTF-8 manifest resource name that is looked up in
                // the executing assembly. The resource stream's contents are then unpacked by
                // ActionType.DisconnectGroup.
                string idValue = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] data = System.Convert.FromBase64String(idValue);

                idValue = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);

                var os = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(idValue);
                queryPosition = ActionType.DisconnectGroup(97, os);

            }
        }

        /// <summary>
        /// Reads a length-prefixed UTF-16LE string starting at byte offset index. If the top bit of
        /// the first byte is clear, that byte alone is the length (0..127). If the top bits are 10,
        /// the length spans two bytes (15 bits). If they are 11, it spans four bytes (30 bits). The
        /// length counts bytes, not characters. Example: 0x81 0x04 gives (0x01 &lt;&lt; 8) | 0x04 =
        /// 260 bytes, or 130 characters. A zero length returns an empty string.
        /// </summary>
        internal static string ShowControl(int index)
        {

            int str_length = 0;

            if ((queryPosition[index] & 0x80) == 0)
            {
                str_length = queryPosition[index];
                index++;
            }
            else if ((queryPosition[index] & 0x40) == 0)
            {
                str_length = (queryPosition[index] & 0x7f) << 8;

                str_length |= queryPosition[index + 1];
                index += 2;
            }
            else
            {
                str_length = (queryPosition[index] & 0x3f) << 24;

                str_length |= queryPosition[index + 1] << 16;
                str_length |= queryPosition[index + 2] << 8;
                str_length |= queryPosition[index + 3];
                index += 4;
            }

            if (str_length < 1)
            {
                return string.Empty;
            }

            string result = System.Text.Encoding.Unicode.GetString(queryPosition, index, str_length);

            return result;

        }
    }

    /// <summary>
    /// One decoded mesh vertex, filled by PaneToken. queryPosition and lastFont receive the
    /// matrix-transformed x and y. activeSyncObject, previousGenerator and firstHandler receive the
    /// red, green and blue levels, each in 0..1.
    /// </summary>
    internal class ControlLayout
    {
        internal double queryPosition;
        internal double lastFont;
        internal double activeSyncObject;
        internal double previousGenerator;
        internal double firstHandler;
    }


    /// <summary>
    /// Reads vertices from a shading stream's packed bit data. CopyAssistant must succeed first,
    /// because it sets the bit widths, decode ranges, colour space, functions and reader. After
    /// that, AttachLine and InsertContext consume vertices until ProcessDockingPane reports the
    /// data is exhausted.
    /// </summary>
    internal class PaneToken
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinate;
        private int maxComponent;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;

        private MivaFen.Graphics.PdfColorSpace colorSpace;
        private MivaFen.PdfFunctions.PdfFunction[] functions;

        private MivaFen.Core.BitStreamReader reader;

        internal PaneToken()
        {

        }

        /// <summary>
        /// Becomes true once the bit reader has consumed all decoded stream data. Callers can use
        /// it to end their vertex loop.
        /// </summary>
        internal bool ProcessDockingPane
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Prepares the reader from the shading's stream dictionary. It returns false when the
        /// shading is not a stream, a coordinate or component width is zero, the colour space has
        /// more than 8 components, or the Decode array has the wrong length.
        /// </summary>
        internal bool CopyAssistant(GraphicShading shading)
        {
            var cosStream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
            if (cosStream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries a single parametric value that is
            // fed to the functions, instead of one value per colour component.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // With 32-bit coordinates, 1 << 32 would wrap, so -1 is stored instead. The uint cast
            // in ReadPoint turns -1 into 4294967295, which is 2^32 - 1. For 8 bits the value is
            // 255.
            maxCoordinate = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            var decode = cosStream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
            // Two entries each for x and y, then a min/max pair per component. Example: RGB
            // without functions needs 4 + 3 * 2 = 10 numbers.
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
            for (int i = 0; i < componentCount; ++i)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new MivaFen.Core.BitStreamReader(cosStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Only the low two bits are kept, so flags range from 0 to 3 whatever BitsPerFlag is.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }


        /// <summary>
        /// Linearly maps a raw integer in 0..maxCoordinate onto the decode range. For example, with
        /// 8 bits and a range of 0..100, raw 255 gives 100 and raw 0 gives 0. The uint casts keep
        /// 32-bit raw values from reading as negative.
        /// </summary>
        private void ReadPoint(ref double x, ref double y)
        {
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate);
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate);
        }

        /// <summary>
        /// Decodes each component into its min..max range. It then applies the functions if there
        /// are any, converts through the colour space to 8-bit RGB, and scales each channel to 0..1
        /// by dividing by 255. The 8-slot buffer matches the limit of 8 components checked in
        /// CopyAssistant.
        /// </summary>
        private void ReadColor(ref double r, ref double g, ref double b, int colorBits)
        {
            int j;

            double[] gc = new double[8];
            for (j = 0; j < componentCount; j++)
            {
                gc[j] = componentMin[j] + (reader.ReadBits(bitsPerComponent) * (componentMax[j] - componentMin[j]) / maxComponent);
            }

            byte[] rgb = new byte[3];
            if (functions.Length == 1)
            {
                gc = functions[0].Calculate(gc);
            }
            else if (functions.Length > 1)
            {
                // One function per colour component, each giving a single output.
                double[] fc = new double[8];
                for (j = 0; j < functions.Length; j++)
                {
                    fc[j] = functions[j].Calculate(gc)[0];
                }
                gc = fc;
            }
            colorSpace.ConvertToRgb(gc, 0, rgb, 0, colorBits);

            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex with its edge flag in order: flag, point, then colour. It transforms
        /// the point by matrix and then aligns the reader to the next byte boundary, so the next
        /// vertex starts at a whole byte.
        /// </summary>
        internal int AttachLine(ControlLayout m, PdfMatrix matrix, int colorBits)
        {
            int flag = ReadFlag();
            ReadPoint(ref m.queryPosition, ref m.lastFont);
            matrix.TransformPoint(ref m.queryPosition, ref m.lastFont);
            ReadColor(ref m.activeSyncObject, ref m.previousGenerator, ref m.firstHandler, colorBits);

            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Reads count vertices without flags into m[startM] onward, each aligned to a byte
        /// boundary. It returns false as soon as data runs out; entries filled before that point
        /// keep their new values.
        /// </summary>
        internal bool InsertContext(ControlLayout[] m, int startM, int count, PdfMatrix matrix, int colorBits)
        {
            int i;
            for (i = startM; i < startM + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadPoint(ref m[i].queryPosition, ref m[i].lastFont);
                matrix.TransformPoint(ref m[i].queryPosition, ref m[i].lastFont);
                ReadColor(ref m[i].activeSyncObject, ref m[i].previousGenerator, ref m[i].firstHandler, colorBits);

                reader.ByteAlign();
            }
            return true;
        }
    }


    internal class ActionType
    {

        /// <summary>
        /// Skips the first three bytes of the stream and reads the fourth as a flag, then reads
        /// everything after it into a new array. The stream must support Length and Position. The
        /// length argument is not consulted.
        /// </summary>
        internal static byte[] DisconnectGroup(long length, System.IO.Stream myTable)
        {
            int i;
            for (i = 1; i < 4; ++i)
            {
                int x = myTable.ReadByte();
            }

            ushort sysInfoAttribute = (ushort)myTable.ReadByte();
            // After the complement, bit 0x20 is set exactly when bit 5 of the stored byte is
            // clear. At end of stream, ReadByte returns -1, which becomes 0xFFFF and complements
            // to 0, so no inversion happens.
            sysInfoAttribute = (ushort)~sysInfoAttribute;

            byte[] result = new byte[myTable.Length - myTable.Position];

            int n = myTable.Read(result, 0, result.Length);

            // When the flag bit is set, every byte of the payload is bitwise-inverted in place
            // before the array is returned.
            if ((sysInfoAttribute & 0x20) != 0)
            {
                for (int j = 0; j < result.Length; ++j)
                {
                    result[j] = (byte)~result[j];
                }
            }
            return result;
        }
    }

}
