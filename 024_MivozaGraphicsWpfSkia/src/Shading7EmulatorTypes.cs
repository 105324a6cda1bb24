/*
 * Decodes the packed vertex stream of a PDF mesh shading into transformed points with RGB colours.
 * Init reads the bit widths and the Decode array from the shading's stream dictionary and opens a
 * BitStreamReader over the decoded data; reads need Init to have returned true first. For each
 * vertex, coordinates are scaled into their Decode ranges and passed through the given matrix.
 * Colour components are then run through the shading's functions, if it has any, and through the
 * colour space to RGB in 0..1, and the reader skips to the next byte. ReadVertexWithFlag reads a
 * leading edge flag first, while ReadVertices fills a range of existing vertices and stops once
 * the data runs out.
 */
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// X and Y hold points already passed through the read's matrix, and Red, Green and Blue hold
    /// 0..1 values set by ReadColor.
    /// </summary>
    internal class ShadingVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }

    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

        /// <summary>
        /// Largest raw coordinate, 2^bits - 1; at 32 bits it is stored as -1, which the uint cast
        /// in ReadCoordinates turns into 4294967295.
        /// </summary>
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

        internal MeshShadingReader()
            : base()
        {
        }

        internal bool NoMoreData
        {
            get { return reader.NoMoreData; }
        }

        internal bool Init(GraphicShading shading)
        {
            var dictionary = shading.CosShading as PdfCosStream;
            if (dictionary == null)
                return false;

            this.bitsPerCoordinate = (int)dictionary.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)dictionary.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0x0A);
            bitsPerFlag = (int)dictionary.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 0x01);

            // A zero width would make the maximum raw value 0, and the Decode scaling would then
            // divide by zero.
            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor works in fixed 8-slot buffers, so larger colour spaces are rejected.
            if (componentCount > 8)
                return false;

            // When functions are present, each vertex carries one parametric value instead of
            // colour components.
            if (shading.Functions.Length != 0)
                componentCount = 1;

            maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var decode = dictionary[PdfNames.Decode] as PdfCosArray;

            // Needs four numbers for the x and y ranges plus a min/max pair per component; for
            // example, one component needs 6 entries.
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

            reader = new BitStreamReader(dictionary.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, which gives a flag in 0..3.
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the range 0..max linearly onto the Decode range. For example, with 8 bits, raw
            // 128 and range 0..510, x = 128 * 510 / 255 = 256.
            x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;

            var components = new double[8];

            for (i = 0; i < this.componentCount; i++)
            {
                // Same linear mapping per component; for example, raw 1023 at 10 bits with range
                // 0..1 gives 1.
                components[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            var outputRgb = new byte[3];

            // One function turns the parametric value into colour components; an array gives one
            // function per component.
            if (functions.Length == 1)
                components = functions[0].Calculate(components);
            else if (functions.Length != 0)
            {
                // The decoded values are kept as shared input, so every function sees the same
                // arguments while results fill a fresh 8-slot array.
                var input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                    components[i] = functions[i].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(components, 0, outputRgb, 0, count);

            red = outputRgb[0] / 255.0;
            green = outputRgb[1] / 255.0;
            blue = outputRgb[2] / 255.0;
        }

        internal int ReadVertexWithFlag(ShadingVertex vertex, PdfMatrix matrix, int count)
        {
            int edgeFlag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);

            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);

            // Drops the bits left in the current byte, so the next vertex starts on a whole byte.
            reader.ByteAlign();

            return edgeFlag;
        }

        internal bool ReadVertices(ShadingVertex[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + vertexCount; i++)
            {
                // Checked before each vertex; returning false leaves the rest of the range
                // untouched.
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
