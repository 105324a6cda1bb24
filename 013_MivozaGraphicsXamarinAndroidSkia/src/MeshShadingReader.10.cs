/*
 * Decodes the packed vertex data of a mesh shading stream into positioned, colored vertices.
 * Initialize must succeed before any read. It takes bit widths and the Decode ranges from the
 * stream dictionary and opens a bit reader over the decoded data, and every later read advances
 * that reader. ReadVertex reads a flag, two coordinates and a color, maps the point through the
 * given matrix, then skips to the next byte. ReadVertices reads a run of such vertices without
 * flags and stops when the data ends.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int colorComponentCount;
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
        {
        }

        internal bool EndOfData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Initialize(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;

            if (stream == null)
                return false;

            // A missing or zero coordinate width makes the shading unusable, and the check below
            // then returns false.
            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);

            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);

            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            this.colorComponentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed array of eight slots, so more components than that
            // are rejected.
            if (this.colorComponentCount > 8)
                return false;

            // With functions, the stream carries one parametric value per vertex instead of one
            // value per color component.
            if (shading.Functions.Length != 0)
            {
                this.colorComponentCount = 1;
            }

            // Largest raw coordinate, used as the divisor when mapping into [xMin, xMax]. For 32
            // bits the shift can't form 2^32, so -1 is stored; ReadCoordinates casts it to uint,
            // which gives 4294967295.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;

            this.maxComponentValue = (1 << bitsPerComponent) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode holds xMin, xMax, yMin, yMax and then a min/max pair per component, so three
            // components need 10 numbers and a function-based shading needs 6.
            if (decode == null || decode.Length != 4 + this.colorComponentCount * 2)
                return false;

            this.xMin = decode.GetElementAsNumber(0);

            this.xMax = decode.GetElementAsNumber(1);

            this.yMin = decode.GetElementAsNumber(2);

            this.yMax = decode.GetElementAsNumber(3);

            componentMin = new double[this.colorComponentCount];

            componentMax = new double[this.colorComponentCount];

            for (var i = 0; i < this.colorComponentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);

                this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader((Stream)stream.DecodedStream);

            reader.Init();

            colorSpace = shading.ColorSpace;

            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept, so the result is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map of the raw value: with 8 bits (max 255) and an x range of 0 to 100, a raw
            // 51 gives 0 + 51 * 100 / 255 = 20.
            x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;

            y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue,
            int componentCount)
        {
            int i;

            var components = new double[8];

            // Each raw component is scaled into its own Decode range, the same way as the
            // coordinates.
            for (i = 0; i < this.colorComponentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent)
                    * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            var rgb = new byte[3];

            // A single function receives all decoded inputs, and its output replaces them. With
            // several functions, each receives the same inputs and contributes its first output as
            // one color component.
            if (functions.Length == 1)
                components = functions[0].Calculate(components);
            else if (functions.Length > 1)
            {
                var outputs = new double[8];

                for (var j = 0; j < functions.Length; j++)
                    outputs[j] = functions[j].Calculate(components)[0];

                components = outputs;
            }

            // componentCount comes from the caller and sets how many components the color space
            // converts, independent of how many were read.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, componentCount);

            // ConvertToRgb yields bytes from 0 to 255, and dividing maps them to 0 to 1.
            red = (double)rgb[0] / 255;

            green = (double)rgb[1] / 255;

            blue = (double)rgb[2] / 255;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int componentCount)
        {
            var flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);

            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B,
                componentCount);

            // Each vertex starts on a byte boundary, so bits left over after the color are
            // dropped.
            reader.ByteAlign();

            return flag;
        }

        internal bool ReadVertices(MeshVertex[] vertices, int start, int count,
            PdfMatrix matrix, int componentCount)
        {
            for (var i = start; i < start + count; i++)
            {
                // Returns false as soon as the data runs out; vertices already read stay filled
                // and the rest are left unchanged.
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

                ReadColor(ref vertices[i].R, ref vertices[i].G,
                    ref vertices[i].B, componentCount);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
