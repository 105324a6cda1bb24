/*
 * Decodes the vertex data of a PDF shading stream, where each vertex is packed as bit fields: a
 * flag, two coordinates, then color components. FreeTreeNode must succeed first, because it reads
 * the field widths and Decode ranges and creates the bit reader the other members use.
 * CleanNetwork then reads one flagged vertex, and RegisterDisk reads a run of vertices without
 * flags. Each one transforms the point by the given matrix, turns the color into 0–1 RGB and moves
 * on to the next byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class AssistantStack
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinateValue;
        private int maxComponentValue;
        private double xMin, xMax, yMin, yMax;
        private double[] componentMin, componentMax;

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader bitReader;

        internal AssistantStack()
        {
        }

        /// <summary>
        /// True once the bit reader has no more data; if FreeTreeNode never succeeded, bitReader is
        /// still null and reading this throws.
        /// </summary>
        internal bool LoadStream
        {
            get
            {
                return this.bitReader.NoMoreData;
            }
        }

        internal bool FreeTreeNode(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false;

            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // Zero widths are rejected because no vertex could be read with them.
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
                return false;

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            // When functions are present, each vertex carries a single value that the functions
            // expand, so only one component is read.
            if (this.componentCount > 8)
                return false;
            else if (shading.Functions.Length != 0)
                this.componentCount = 1;

            // In C# a shift count of 32 acts as 0, so (1 << 32) - 1 would be 0 and the division in
            // ReadCoordinates would fail; -1 cast to uint gives 4294967295 instead.
            this.maxCoordinateValue = (uint)this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x and y ranges, then a min/max pair per component, e.g. 4 + 3 * 2 =
            // 10 numbers for three components with no functions.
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

            this.bitReader = new BitStreamReader(stream.DecodedStream);
            this.bitReader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 whatever BitsPerFlag is.
            return bitReader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the Decode range: with 8 bits, xMin 0 and xMax 100,
            // a raw 128 gives 128 * 100 / 255 ≈ 50.2.
            x = this.xMin + (uint)bitReader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
            y = this.yMin + (uint)bitReader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            double[] colors = new double[8];

            for (i = 0; i < this.componentCount; i++)
                colors[i] = this.componentMin[i] + this.bitReader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;

            byte[] rgb = new byte[3];

            // A single function gives all components; otherwise each function gives one component.
            if (this.functions.Length == 1)
                colors = this.functions[0].Calculate(colors);
            else if (this.functions.Length > 1)
            {
                double[] outputs = new double[8];
                for (i = 0; i < this.functions.Length; i++)
                    outputs[i] = this.functions[i].Calculate(colors)[0];
                colors = outputs;
            }

            // ConvertToRgb fills rgb with 0–255 bytes, which are scaled to 0–1 below.
            this.colorSpace.ConvertToRgb(colors, 0, rgb, 0, count);

            red = (double)rgb[0] / 0xff;
            green = (double)rgb[1] / 0xff;
            blue = (double)rgb[2] / 0xff;
        }

        internal int CleanNetwork(ActivityType vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            this.ReadCoordinates(ref vertex.lastNode, ref vertex.nextReason);
            matrix.TransformPoint(ref vertex.lastNode, ref vertex.nextReason);
            this.ReadColor(ref vertex.captionPosition, ref vertex.lineInstance, ref vertex.variableCollection, count);

            // Each vertex starts on a byte boundary, so any leftover bits are skipped.
            bitReader.ByteAlign();

            return flag;
        }

        internal bool RegisterDisk(ActivityType[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                // Returns false as soon as data runs out; vertices already read in this call keep
                // their new values.
                if (this.bitReader.NoMoreData)
                    return false;

                this.ReadCoordinates(ref vertices[i].lastNode, ref vertices[i].nextReason);
                matrix.TransformPoint(ref vertices[i].lastNode, ref vertices[i].nextReason);
                this.ReadColor(ref vertices[i].captionPosition, ref vertices[i].lineInstance, ref vertices[i].variableCollection, count);
                bitReader.ByteAlign();
            }

            return true;
        }
    }
}
