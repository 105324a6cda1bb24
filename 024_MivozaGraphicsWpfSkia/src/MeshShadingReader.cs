/*
 * Reads the vertices of a PDF mesh shading from its decoded stream, where values are packed as
 * bits. Initialize must run first and return true. It takes the bit widths and Decode ranges from
 * the stream dictionary and opens the BitStreamReader that every later read shares. ReadVertex
 * reads a flag and then one vertex, while ReadVertices reads a run of vertices with no flags. Both
 * map raw integers linearly into the Decode ranges, transform the point by the given matrix,
 * convert the colour to RGB fractions and skip to the next byte boundary.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Wpf.Skia
{
    class MeshShadingReader
    {
        /// <summary>
        /// Bit widths come from the dictionary; maxCoordinate and maxComponent are the largest raw
        /// values and serve as divisors when scaling.
        /// </summary>
        int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinate, maxComponent;
        /// <summary>
        /// Decode ranges: raw 0 maps to the min and the largest raw value maps to the max.
        /// </summary>
        double xMin, xMax, yMin, yMax;
        double[] componentMin, componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        /// <summary>
        /// Shared read cursor over the decoded stream; every read advances it.
        /// </summary>
        BitStreamReader reader;

        internal bool EndOfData { get { return reader.NoMoreData; } }

        internal bool Initialize(GraphicShading shading)
        {
            if (!(shading.CosShading is PdfCosStream stream)) { return false; }
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            // A zero width means the key is missing (BitsPerCoordinate falls back to 0) or
            // invalid, and no value could be read.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0) { return false; }
            componentCount = shading.ColorSpace.ColorComponentCount; if (componentCount > 8) { return false; }
            // When functions are present, each vertex carries one parametric value instead of a
            // full colour, so Decode holds a single range for it.
            if (shading.Functions.Length != 0) { componentCount = 1; }
            // For 32 bits the shift would overflow; -1 becomes 0xFFFFFFFF after the uint cast in
            // ReadCoordinates, which is the true maximum.
            maxCoordinate = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;
            // Expects two x/y ranges plus one pair per component, for example 10 entries for three
            // components, or 6 when functions are used.
            if (!(stream[PdfNames.Decode] is PdfCosArray decode) || decode.Length != 4 + componentCount * 2) { return false; }
            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            componentMin = new double[componentCount]; componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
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

        int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Example: 16 bits and an x range of 0..100, so raw 32768 gives 32768*100/65535 ≈
            // 50.0008. The uint casts keep 32-bit raw values and the divisor positive.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        void ReadColor(ref double red, ref double green, ref double blue, int pixelCount)
        {
            int i;
            double[] components = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                // Example: 8 bits, range 0..1, raw 51 gives 51/255 = 0.2.
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }
            byte[] rgb = new byte[3];
            // One function gives all components; an array gives one function per component.
            if (functions.Length == 1) { components = functions[0].Calculate(components); }
            else if (functions.Length != 0)
            {
                double[] input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++) { components[i] = functions[i].Calculate(input)[0]; }
            }
            colorSpace.ConvertToRgb(components, 0, rgb, 0, pixelCount);
            // Colour space bytes 0..255 are scaled to fractions 0..1 for the vertex.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int pixelCount)
        {
            // The flag precedes the coordinates in the stream, so this read order must match the
            // data layout.
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, pixelCount);
            // Each vertex starts on a byte boundary, so leftover bits are dropped here.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices from start to start+count-1 in place, so those elements must already
        /// exist. It returns false when the data runs out before a vertex, leaving the remaining
        /// vertices unchanged.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int pixelCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData) { return false; }
                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, pixelCount);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
