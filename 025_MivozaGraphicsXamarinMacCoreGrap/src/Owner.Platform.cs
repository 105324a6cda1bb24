/*
 * Reads the vertex data of a PDF mesh shading, bit by bit, from its decoded stream. Init takes the
 * bit widths, Decode ranges, color space and functions from the shading, and it must succeed
 * before any read. A vertex is an optional flag, then two coordinates scaled into the Decode range
 * and mapped through a matrix, then color components turned into RGB in 0..1. After each vertex
 * the reader skips to the next byte.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, colorComponentCount, maxCoordinateValue, maxComponentValue;
        private double xMin, xMax, yMin, yMax;
        private double[] componentMin, componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal MeshShadingReader()
        {
        }

        internal bool IsEndOfData
        {
            get { return reader.NoMoreData; }
        }

        internal bool Init(GraphicShading shading)
        {
            var shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;

            // Missing keys fall back to these defaults. A missing BitsPerCoordinate gives 0, which
            // fails the check below.
            bitsPerCoordinate = (int) shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int) shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int) shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            colorComponentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor holds components in a fixed eight-slot buffer, so wider color spaces are
            // refused.
            if (colorComponentCount > 8)
                return false;

            // With functions, the stream carries one input value per vertex instead of full color.
            if (shading.Functions.Length > 0)
            {
                colorComponentCount = 1;
            }

            // C# masks int shift counts to five bits, so 1 << 32 would give 1. Instead, -1 read as
            // uint gives 4294967295, the 32-bit maximum.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var decode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x range, the y range, then a min and max for each component, so
            // three components need 4 + 6 = 10 entries.
            if(decode == null || decode.Length != 4 + colorComponentCount * 2)
                return false;

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new double[colorComponentCount];
            componentMax = new double[colorComponentCount];

            for (var i = 0; i < colorComponentCount; i++)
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

        private int ReadFlag()
        {
            // Only the low two bits are kept, so a flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // The uint casts keep 32-bit raw values unsigned. With 16 bits, raw 32767 over an x
            // range of 0..100 gives 32767 × 100 / 65535 ≈ 50.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            var i = 0;
            // Slots past colorComponentCount stay zero. When functions are present, this array is
            // replaced by their output.
            var components = new double[8];

            for (i = 0; i < colorComponentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            var rgb = new byte[3];

            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one.
                double[] input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                    components[i] = functions[i].Calculate(input)[0];
            }

            // The conversion yields bytes, which are scaled back to 0..1 below.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix,
            int colorCount)
        {
            var flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);

            // Each vertex starts on a byte boundary, so bits left over after the color are
            // dropped.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Unlike ReadVertex, this reads no flag per vertex. It fills slots start to start + count
        /// - 1, which must already hold objects, and returns false if the data ends early.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count,
            PdfMatrix matrix, int colorCount)
        {
            for (var i = start; i < start + count; i++)
            {
                if (reader.NoMoreData == true)
                    return false;

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X,
                    ref vertices[i].Y);

                ReadColor(ref vertices[i].Red, ref vertices[i].Green,
                    ref vertices[i].Blue, colorCount);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
