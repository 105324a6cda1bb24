/*
 * Decodes vertex records from a mesh shading's bit-packed stream. Initialize must succeed before
 * any read: it reads the bit widths and Decode ranges and opens a BitStreamReader on the decoded
 * data. ReadVertex reads a flagged vertex, and ReadVertices fills a run of unflagged ones. Both
 * map raw integers linearly into the Decode ranges, transform the position by the matrix and turn
 * the color into RGB fractions.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class MeshShadingReader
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

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal MeshShadingReader() { }

        internal Boolean EndOfData
        {
            get { return reader.NoMoreData; }
        }

        internal Boolean Initialize(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
                return false;

            bitsPerCoordinate = (Int32)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (Int32)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (Int32)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // Zero bits for coordinates or components leaves nothing to decode, so the shading is
            // rejected.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor uses a fixed eight-slot buffer, so more components cannot be held.
            if (componentCount > 8)
                return false;

            // With functions present, each vertex carries one parametric value instead of color
            // components.
            if (shading.Functions.Length != 0)
                componentCount = 1;

            // For 32 bits, 1 << 32 wraps to 1 in C#, so -1 is used; read as uint it is 4294967295.
            // For 16 bits the result is 65535.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << (bitsPerCoordinate)) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // Needs x, y ranges plus a pair per component, e.g. 3 components give 10 entries, and
            // a function gives 6.
            if (decode == null || decode.Length != 4 + componentCount * 2)
                return false;

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new Double[componentCount];
            componentMax = new Double[componentCount];

            for (int i = 0; i < componentCount; ++i)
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

        private Int32 ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref Double x, ref Double y)
        {
            // The uint casts let 32-bit values and maxCoordinate -1 count as unsigned. E.g. raw
            // 32768 over 65535 with range 0..100 gives about 50.0.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        private void ReadColor(ref Double red, ref Double green, ref Double blue, Int32 count)
        {
            Double[] components = new Double[8];

            for (int i = 0; i < this.componentCount; ++i)
                components[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;

            Byte[] rgb = new Byte[3];

            // Only the last function in the array is applied.
            if (functions.Length != 0)
                components = functions[functions.Length - 1].Calculate(components);

            // The bytes come back 0 to 255 and are scaled to 0..1 below.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal Int32 ReadVertex(ShadingVertex vertex, PdfMatrix matrix, Int32 count)
        {
            Int32 flag = ReadFlag();

            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, count);

            // Skips padding so the next vertex starts on a byte boundary.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Reads no flags; returns false if data runs out early, keeping vertices already filled.
        /// Every slot must already hold a ShadingVertex.
        /// </summary>
        internal Boolean ReadVertices(ShadingVertex[] vertices, Int32 start, Int32 length, PdfMatrix matrix, Int32 count)
        {
            for (Int32 index = start; index < start + length; ++index)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[index].x, ref vertices[index].y);
                matrix.TransformPoint(ref vertices[index].x, ref vertices[index].y);
                ReadColor(ref vertices[index].red, ref vertices[index].green, ref vertices[index].blue, count);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
