/*
 * Reads the packed vertex data of a mesh shading stream one vertex at a time, turning each vertex
 * into a transformed point with an RGB colour. Initialize checks the shading dictionary, takes the
 * bit widths and Decode ranges, and opens a bit reader on the decoded stream; it must succeed
 * before any other member is used. ReadVertex reads a flag, a coordinate pair and the colour
 * components, and ReadVertices reads the same layout without flags. Each vertex is padded to a
 * byte boundary, so the next one starts on a fresh byte.
 */
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class FreeFormShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// All ones for the coordinate bit width, used as the divisor when scaling raw coordinates
        /// into the Decode range. For 32 bits it is -1, which reads as 0xFFFFFFFF once cast to
        /// uint.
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

        internal bool NoMoreData
        {
            get
            {
                return this.reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unusable, when the shading is not a stream, a bit
        /// width is zero, there are more than eight components, or Decode has the wrong length.
        /// </summary>
        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false;

            this.bitsPerCoordinate = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0));
            bitsPerComponent = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10));
            bitsPerFlag = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 01));

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
                return false;

            this.componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor works in a fixed eight-slot buffer, so it cannot hold more components.
            if (this.componentCount > 8)
                return false;

            if (shading.Functions.Length != 0)
                this.componentCount = 1; // according to the specs

            maxCoordinateValue = (this.bitsPerCoordinate == 32) ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Decode holds an x range, a y range, then a min/max pair per component, so three
            // components need 10 numbers and a function-based shading needs 6.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
                return false;

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (int i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            this.reader = new BitStreamReader(stream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the two low bits count: with 8 flag bits, a raw 0x05 gives 1.
            return this.reader.ReadBits(this.bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Scales the raw value linearly into the Decode range. With 8 bits and an x range of 0
            // to 100, raw 51 gives 51 * 100 / 255 = 20.
            x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)maxCoordinateValue;
            y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;

            double[] components = new double[8];
            for (i = 0; i < this.componentCount; i++)
            {
                components[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;
            }

            byte[] clrData = new byte[3];

            // A single function, or one function per colour component, replaces the components
            // before colour conversion.
            if (this.functions.Length == 1)
                components = this.functions[0].Calculate(components);
            else if (this.functions.Length > 1)
            {
                // Each function gets the full input and supplies its first output as one colour
                // component.
                double[] input = components;
                components = new double[8];
                for (i = 0; i < this.functions.Length; i++)
                    components[i] = this.functions[i].Calculate(input)[0];
            }

            // The colour space writes 8-bit RGB, which is then scaled to the range 0 to 1.
            this.colorSpace.ConvertToRgb(components, 0, clrData, 0, colorCount);
            red = (clrData[0] / 255.0);
            green = (clrData[1] / 255.0);
            blue = (clrData[2] / 255.0);
        }

        /// <summary>
        /// Returns the vertex's flag. The vertex object must already exist, because its fields are
        /// filled in place.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            int i = this.ReadFlag();
            this.ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);

            this.reader.ByteAlign();

            return i;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] with flagless vertices. It
        /// returns false as soon as the data runs out and keeps the vertices already read.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData == true)
                    return false;

                this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

                this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);

                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
