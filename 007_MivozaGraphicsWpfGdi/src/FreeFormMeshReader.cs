/*
 * Decodes vertices from the packed bit data of a PDF shading stream. Initialize reads the bit
 * widths and the Decode array from the stream dictionary, checks them, and sets up a bit reader
 * over the decoded stream. Once it returns true, ReadVertex and ReadVertices pull vertices in
 * stream order. They map the raw integers linearly into the Decode ranges and transform each point
 * by the given matrix. Colors become 0 to 1 RGB through the optional function and the color space,
 * and byte alignment follows every vertex.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class FreeFormMeshReader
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

        internal FreeFormMeshReader()
        {
        }

        /// <summary>
        /// Needs a successful Initialize first, since the reader is created there.
        /// </summary>
        internal bool IsEndOfData => reader.NoMoreData;

        internal bool Initialize(GraphicShading shading)
        {
            var shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            // A missing BitsPerCoordinate defaults to 0, so the shading is rejected.
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor unpacks into a fixed eight-slot buffer, so more components are refused.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one parametric value instead of full color
            // components.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // At 32 bits the shift would overflow, so -1 is stored; ReadCoordinates casts it to
            // uint, giving 4294967295. For 16 bits the value is 65535.
            maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            maxComponent = (1 << this.bitsPerComponent) - 1;
            var decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Two entries per axis plus two per component: RGB without functions needs 10, with a
            // function 6.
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
            for (var i = 0; i < this.componentCount; i++)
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
            // Keeps only the low two bits, so the flag is 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map of the raw value: with 16 bits and Decode x from 0 to 100, raw 32768
            // gives 100 × 32768 / 65535 ≈ 50.0.
            x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            var components = new double[8];
            for (i = 0; i < this.componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            var rgb = new byte[3];
            // Only the last function is applied, to the whole eight-slot buffer whose first slot
            // holds the parametric value.
            if (functions.Length != 0)
            {
                components = functions[functions.Length - 1].Calculate(components);
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
            // Byte channels are scaled to 0..1, so 255 becomes 1.0.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            var flag = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, count);
            // Drops leftover bits so the next vertex starts on a byte boundary.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + length - 1] without reading flags, and
        /// the slots must already hold MeshVertex objects. It returns false as soon as data runs
        /// out, leaving earlier slots filled.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
