/*
 * Reads the packed vertex data of a mesh-style shading stream and turns each vertex into a
 * transformed point with an RGB color. Initialize must succeed first. It takes the bit widths and
 * the Decode ranges from the stream dictionary, keeps the color space and functions, and opens a
 * bit reader over the decoded stream that every later read shares. ReadVertex reads an edge flag
 * and then one vertex. ReadVertices fills a run of vertices without flags. Both skip to a byte
 * boundary after each vertex, and EndOfData lets callers stop when the stream runs out.
 */
namespace Mivoza.Graphics.Win.Skia
{
    using SkiaSharp;

    using System.Runtime.CompilerServices;

    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;
    internal class MeshShadingReader
    {
        /// <summary>
        /// Field widths in bits from the dictionary. The two max values below are the largest raw
        /// numbers the coordinate and component widths can hold, and they serve as divisors when
        /// mapping into the Decode ranges.
        /// </summary>
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinateValue;
        private int maxComponentValue;

        /// <summary>
        /// Decode ranges that raw coordinates and color components are scaled into, with one
        /// min/max pair per component.
        /// </summary>
        private double minX;
        private double maxX;
        private double minY;
        private double maxY;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal MeshShadingReader() { }

        /// <summary>
        /// reader is only set by a successful Initialize, so reading this earlier throws a
        /// NullReferenceException.
        /// </summary>
        internal bool EndOfData => reader.NoMoreData;

        internal bool Initialize(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            // BitsPerCoordinate defaults to 0, so a missing entry fails the check below.
            // BitsPerFlag defaults to 1.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed eight-slot array, so color spaces with more
            // components are rejected here.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries a single parametric value that the functions
            // turn into color.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // In C#, 1 << 32 shifts by 0 and would give a maximum of 0, so 32 bits uses -1, which
            // ReadCoordinates casts to uint as 4294967295.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;

            // Four entries for the x and y ranges plus a min/max pair per component. For example,
            // RGB without functions needs 10 entries and any function-based shading needs 6.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (var i = 0; i < componentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3 whatever BitsPerFlag
            // is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map into the Decode range: with 8 bits (max 255), minX 0 and maxX 100, a raw
            // 51 gives 20. The uint casts let full 32-bit values and the -1 maximum act as
            // unsigned.
            x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
            y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;

            // Sized to the eight-component limit checked in Initialize; slots that are not read
            // stay zero.
            var components = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            var rgb = new byte[3];

            // A single function takes the decoded value and returns every color component.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                var input = components;
                components = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

            // Converted bytes 0 to 255 become doubles from 0 to 1.
            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        /// <summary>
        /// Returns the flag read ahead of the vertex. Coordinates are transformed by matrix before
        /// the color is read.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            var flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);

            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);

            // Drops leftover bits so the next vertex starts on a byte boundary.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + length - 1] without reading flags. It
        /// returns false as soon as the data runs out, leaving the remaining entries as they were,
        /// and returns true when all of them were filled.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (var i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

                ReadColor(ref vertices[i].Red, ref vertices[i].Green,
                    ref vertices[i].Blue, count);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
