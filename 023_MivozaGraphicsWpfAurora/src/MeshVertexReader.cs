using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class MeshVertexReader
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

        internal MeshVertexReader()
        {
        }

        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Init(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;
            if (stream == null)
            {
                return false;
            }

            // Missing bit sizes fall back to 0, 10 and 1; a zero coordinate or component size
            // rejects the shading.
            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // The per-vertex buffer in ReadColor holds at most 8 values.
            if (componentCount > 8)
            {
                return false;
            }

            // convert to 1 component using function
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // At 32 bits, 1 << 32 would wrap to 1 << 0 in C#, so the all-ones value is written as
            // -1 instead; the coordinate decode reads it as unsigned, 2^32 - 1.
            maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;
            // Decode holds x min/max, y min/max, then one min/max pair per colour value, so 2
            // colour values need exactly 8 entries.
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

        private int ReadFlag()
        {
            // Flags are 0 to 3, so higher bits of a wider flag field are dropped.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Coordinates are scaled into the Decode x and y ranges using the full range of the
            // coordinate bit width.
            x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int conversionMode)
        {
            int i;
            double[] values = new double[8];

            for (i = 0; i < this.componentCount; i++)
            {
                // Maps the raw integer linearly onto [min, max]; with 8 bits, raw 255 gives max
                // and raw 0 gives min.
                values[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            byte[] rgb = new byte[3];

            // One function gives all values; an array gives one function per colour component.
            if (functions.Length == 1)
            {
                values = functions[0].Calculate(values);
            }
            else if (functions.Length != 0)
            {
                double[] input = values;
                values = new double[8];
                for (i = 0; i < functions.Length; i++)
                {
                    values[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(values, 0, rgb, 0, conversionMode);
            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int conversionMode)
        {
            // The flag is read before the coordinates because that is the order within each
            // vertex.
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            // Positions are moved into device space before the colour is read; the colour reads do
            // not depend on them.
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, conversionMode);
            // Each vertex starts on a byte boundary, so leftover bits are skipped after every
            // vertex.
            reader.ByteAlign();

            return flag;
        }

        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int conversionMode)
        {
            // Fills the given number of vertices starting at the given index, and stops with false
            // as soon as the data runs out, leaving the remaining entries unchanged.
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, conversionMode);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
