using System;
using System.IO;
using System.Reflection;
using System.Text;

using CoreGraphics;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.PdfClipper;
using MivaFen.Rendering.PdfFonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// String table read from a resource embedded in this assembly and loaded once by the static
    /// constructor.
    /// </summary>
    internal class WindowType
    {
        /// <summary>
        /// offset points at a big-endian length prefix. If the top bit is clear, the length is 7
        /// bits in 1 byte. If the top bits are 10, it is 14 bits in 2 bytes. If they are 11, it is
        /// 30 bits in 4 bytes. Example: 0x81 0x04 gives 260 bytes, which is 130 UTF-16 characters.
        /// A zero length returns an empty string.
        /// </summary>
        internal static string CloneDialog(int offset)
        {
            int length;
            if ((lineMap[offset] & 128) == 0)
            {
                length = lineMap[offset];
                offset++;
            }
            else if ((lineMap[offset] & 64) == 0)
            {
                length = (lineMap[offset] & ~128) << 8;
                length |= lineMap[offset + 1];
                offset += 2;
            }
            else
            {
                length = (lineMap[offset] & ~192) << 24;
                length |= lineMap[offset + 1] << 16;
                length |= lineMap[offset + 2] << 8;
                length |= lineMap[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return String.Empty;
            }

            string resourceString = Encoding.Unicode.GetString(lineMap, offset, length);

            return resourceString;
        }

        /// <summary>
        /// Resolves the resource name from the encoded literal, then strips and unpacks the stream
        /// header. 97 is passed as the length argument, which RemovePane does not use.
        /// </summary>
        static WindowType()
        {
            if (lineMap == null)
            {
                string cloneRef = Encoding.UTF8.GetString(Convert.FromBase64String("WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk"));
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(cloneRef);
                lineMap = EmulatorSet.RemovePane(97, stream);
            }
        }

        internal static byte[] lineMap;
    }

    /// <summary>
    /// One mesh shading vertex: device-space position after the matrix is applied, and RGB in the
    /// range 0 to 1.
    /// </summary>
    internal class MenuInfo
    {
        internal double lineMap;//x-coordinate of the vertex

        internal double nextSession;//y-coordinate of the vertex

        internal double nextAddress;//Red color value

        internal double rootOutput;//Green color value

        internal double querySet;//Blue color value
    }

    /// <summary>
    /// Reads packed vertex data of a mesh shading stream using the bit widths and Decode ranges
    /// from its dictionary.
    /// </summary>
    internal class DatabaseQueue
    {
        //Number of bits used to represent each vertex coordinate
        private int bitsPerCoordinate;

        //Number of bits used to represent each colour component
        private int bitsPerComponent;

        //Number of bits used to represent the edge flags for each vertex 
        //(Only for type 4-7 shadings)
        private int bitsPerFlag;

        //Number of components used to represent each colour value
        private int componentCount;

        //Maximum coordinate value for number encoded
        private int maxCoordinateValue;

        //Maximum colour component value for number encoded
        private int maxComponentValue;

        //Minimum value of X
        private double minX;

        //Maximum value of X
        private double maxX;

        //Minimum value of Y
        private double minY;

        //Maximum value of Y
        private double maxY;

        //List of minimum values for each colour component
        private double[] minComponents;

        //List of maximum values for each colour component
        private double[] maxComponents;

        //The colour space
        private PdfColorSpace colorSpace;

        //List of all providede functions, used if colour components
        //require transformations
        private PdfFunction[] functions;

        //The bit stream reader
        private BitStreamReader reader;

        internal bool JoinAspect
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unset, when the shading is not a stream, a bit width
        /// is 0, there are more than 8 components, or Decode is missing or of the wrong length.
        /// </summary>
        internal bool ToggleCommand(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;
            if (cosStream == null) return false;

            bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }
            
            componentCount = shading.ColorSpace.ColorComponentCount;

            if (componentCount > 8) return false;

            // With functions, each vertex carries a single parametric value, so Decode holds just
            // one pair for colour.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }
            // In C# an int shift by 32 wraps to a shift by 0, so the 32-bit case is special-cased
            // to all bits set. 8 bits gives 255.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;
            PdfCosArray decode = cosStream[PdfNames.Decode] as PdfCosArray;

            if (decode == null) return false;

            // Two pairs for x and y plus one pair per component, e.g. 4 + 3 * 2 = 10 for RGB.
            if (decode.Length != 4 + componentCount * 2)
            {
                return false;
            }
            
            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);
            minComponents = new double[componentCount];
            maxComponents = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                minComponents[i] = decode.GetElementAsNumber(i * 2 + 4);
                maxComponents[i] = decode.GetElementAsNumber(i * 2 + 5);
            }
            reader = new BitStreamReader(cosStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        //Reads the edge flag of a vertex
        private int ReadFlag()
        {
            int ret = reader.ReadBits(bitsPerFlag) & 3;
            return ret;
        }

        //Reads the coordinates of a vertex
        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map of the raw value onto [min, max]. With 8 bits, raw 128 and range 0 to 100
            // gives 128 * 100 / 255, about 50.2.
            x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
            y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
        }

        //Reads the colour value of a vertex
        private void ReadColor(ref double red, ref double green, ref double blue, int convertCount)
        {
            int i;
            // Size 8 matches the componentCount limit enforced in ToggleCommand.
            double[] parameters = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                parameters[i] = minComponents[i] + reader.ReadBits(bitsPerComponent) * (maxComponents[i] - minComponents[i]) / maxComponentValue;
            }

            byte[] result = new byte[3];

            if (functions.Length == 1)
            {
                parameters = functions[0].Calculate(parameters);
            }
            else if (functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one.
                double[] input = parameters;
                parameters = new double[8];
                for (i = 0; i < functions.Length; i++)
                    parameters[i] = functions[i].Calculate(input)[0];
            }
            colorSpace.ConvertToRgb(parameters, 0, result, 0, convertCount);

            // Scales the 0 to 255 bytes from ConvertToRgb down to 0 to 1.
            red = (double)result[0] / 255;
            green = (double)result[1] / 255;
            blue = (double)result[2] / 255;
        }

        //Reads a single vertex with its flag
        internal int DisableDisk(MenuInfo vertex, PdfMatrix matrix, int convertCount)
        {
            // The read order (flag, coordinates, colour) follows the stream layout. Each vertex
            // then ends on a byte boundary, so the next one starts aligned.
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.lineMap, ref vertex.nextSession);
            matrix.TransformPoint(ref vertex.lineMap, ref vertex.nextSession);
            ReadColor(ref vertex.nextAddress, ref vertex.rootOutput, ref vertex.querySet, convertCount);
            reader.ByteAlign();
            return flag;
        }

        //Reads a range of vertices without flags
        internal bool ChangeStub(MenuInfo[] vertices, int start, int count, PdfMatrix matrix, int convertCount)
        {
            // Returns false as soon as data runs out. Vertices read before that point keep their
            // values.
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData == true)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].lineMap, ref vertices[i].nextSession);
                matrix.TransformPoint(ref vertices[i].lineMap, ref vertices[i].nextSession);
                ReadColor(ref vertices[i].nextAddress, ref vertices[i].rootOutput, ref vertices[i].querySet, convertCount);
                reader.ByteAlign();
            }
            return true;
        }
    }

    /// <summary>
    /// Unpacks an embedded resource stream.
    /// </summary>
    internal class EmulatorSet
    {
        /// <summary>
        /// Reads the stream after its header, inverting the bytes when the header asks for it.
        /// </summary>
        /// <param name="length">Unused length value.</param>
        /// <param name="stream">Source stream.</param>
        internal static byte[] RemovePane(long length, Stream stream)
        {
            int ch;

            for (ch = 1; ch < 4; ch++)
                stream.ReadByte();

            ushort mode = (ushort)stream.ReadByte();
            mode = (ushort)~mode;

            byte[] program = new byte[stream.Length - stream.Position];
            int size = stream.Read(program, 0, program.Length);

            if ((mode & 0x20) != 0)
            {
                for (int i = 0; i < program.Length; i++)
                    program[i] = (byte)~program[i];
            }

            return program;
        }
    }
}
