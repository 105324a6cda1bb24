/*
 * Decodes the bit-packed vertex data of a PDF mesh shading stream. Initialize must succeed before
 * any read: it takes bit widths and Decode ranges from the stream dictionary and opens a bit
 * reader over the decoded stream. ReadVertex and ReadVertices then read each vertex in turn. Each
 * coordinate pair is mapped into its Decode range and transformed by the caller's matrix. Colour
 * components are decoded, optionally passed through the shading functions, and converted to RGB in
 * 0..1. The stream is then aligned to the next byte.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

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

        internal bool EndOfData => reader.NoMoreData;

        internal MeshShadingReader()
        {
        }

        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false;
            // A missing BitsPerCoordinate yields 0 and makes Initialize fail below, while missing
            // BitsPerComponent and BitsPerFlag fall back to 10 and 1.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;
            componentCount = shading.ColorSpace.ColorComponentCount;
            // The limit of 8 matches the fixed eight-slot buffer used in ReadColor.
            if (componentCount > 8)
                return false;
            // With functions, each vertex carries a single value, which ReadColor feeds to the
            // functions.
            if (shading.Functions.Length != 0)
                componentCount = 1;
            // A shift by 32 would not yield the 32-bit maximum, so -1 is stored; ReadCoordinates
            // casts it to uint, giving 4294967295.
            maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);
            maxComponentValue = (1 << bitsPerComponent) - 1;
            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Four coordinate bounds, then a min/max pair per component, so RGB without functions
            // needs 10 entries and any space with functions needs 6.
            if (decode == null || decode.Length != 4 + componentCount * 2)
                return false;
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
            reader = new BitStreamReader((Stream)stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0..3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear mapping: with 8 bits, a raw value of 128 and a range of 0..100, x = 100 * 128
            // / 255 ≈ 50.2.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            // Eight slots are allocated whatever componentCount is, so unread slots stay zero.
            double[] components = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }
            byte[] rgb = new byte[3];
            // A single function maps the input to all components, while several functions each
            // supply one component from their first output.
            if (functions.Length == 1)
                components = functions[0].Calculate(components);
            else if (functions.Length != 0)
            {
                double[] input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                    components[i] = functions[i].Calculate(input)[0];
            }
            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
            // ConvertToRgb yields bytes, which are scaled to 0..1 here.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            // The reads follow the packed layout: flag, x, y, components, then padding to a byte
            // boundary.
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
            // This skips leftover bits so the next vertex starts on a byte boundary.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + length - 1] without reading flags, and
        /// the entries must be non-null. It returns false when data runs out, leaving the earlier
        /// entries filled.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                    return false;
                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
