/*
 * Reads vertices of a PDF mesh shading from its stream. DeployToolbar checks the bit widths and
 * the Decode array, then sets up a bit reader; it must return true before any read, because the
 * reader is null until then. RegisterActivity reads one vertex together with its edge flag, while
 * DisconnectClient reads a run of vertices that have no flags. Each vertex maps its raw
 * coordinates through the Decode ranges and the matrix, and its colour becomes RGB from 0 to 1 in
 * a ToolboxSite. ClearClient reports when the data has run out.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class SymbolTree
    {
        private int coordinateBits, componentBits, flagBits, componentCount, maxCoordinate, maxComponent;

        private double xMin, xMax, yMin, yMax;

        private Double[] componentMin, componentMax;

        private PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        private BitStreamReader reader;

        internal SymbolTree()
        {
        }

        internal Boolean ClearClient => this.reader.NoMoreData;

        internal bool DeployToolbar(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null) return false;

            // Missing keys take the defaults given here; a coordinate width of 0 is rejected
            // below.
            this.coordinateBits = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);

            this.componentBits = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);

            this.flagBits = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.coordinateBits == 0 || this.componentBits == 0)
                return false;

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            // More than 8 components is rejected, since ReadColor fills a fixed 8-slot array.
            if (this.componentCount > 8) return false;

            // When functions are present, each vertex carries a single input value instead of full
            // colour components.
            if (shading.Functions.Length != 0) this.componentCount = 1;

            // In C#, 1 << 32 on an int shifts by 0 and gives 1, so 32 bits is special-cased to -1;
            // as a uint divisor that becomes 4294967295.
            this.maxCoordinate = this.coordinateBits == 32 ? -1 : (1 << this.coordinateBits) - 1;

            this.maxComponent = (1 << this.componentBits) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode needs an x range, a y range and a min/max pair per component; 3 components
            // give 10 elements.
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

            // Init must run before any ReadBits call.
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;

            this.functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits of the flag are kept, so the result is 0 to 3.
        /// </summary>
        private int ReadFlag() => this.reader.ReadBits(this.flagBits) & 3;

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly into its Decode range; with 8 bits over 0 to 100, a raw
            // 51 gives 51 × 100 / 255 = 20.
            x = this.xMin + (uint)this.reader.ReadBits(this.coordinateBits) * (this.xMax - this.xMin) / (uint)this.maxCoordinate;

            y = this.yMin + (uint)this.reader.ReadBits(this.coordinateBits) * (this.yMax - this.yMin) / (uint)this.maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int conversionMode)
        {
            int i;

            double[] components = new double[8];

            for (i = 0; i < this.componentCount; i++)
            {
                components[i] = this.componentMin[i] + this.reader.ReadBits(this.componentBits) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponent;
            }

            byte[] rgb = new byte[3];

            // A single function maps the whole input to the colour vector; several functions each
            // take the same input and give one component.
            if (this.functions.Length == 1)
            {
                components = this.functions[0].Calculate(components);
            }
            else if (this.functions.Length > 1)
            {
                double[] input = components;

                components = new double[8];

                for (i = 0; i < this.functions.Length; i++)
                {
                    components[i] = this.functions[i].Calculate(input)[0];
                }
            }

            // The colour space yields bytes, which are then scaled to 0 to 1.
            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

            red = rgb[0] / 255d;

            green = rgb[1] / 255d;

            blue = rgb[2] / 255d;
        }

        internal int RegisterActivity(ToolboxSite vertex, PdfMatrix matrix, int conversionMode)
        {
            // The order is flag, coordinates, matrix transform and colour; ByteAlign then skips
            // padding so the next vertex starts on a byte boundary.
            int flag = this.ReadFlag();

            this.ReadCoordinates(ref vertex.wrapperHeader, ref vertex.syncObjectCollection);

            matrix.TransformPoint(ref vertex.wrapperHeader, ref vertex.syncObjectCollection);

            this.ReadColor(ref vertex.urlCount, ref vertex.rootQuery, ref vertex.address, conversionMode);

            this.reader.ByteAlign();

            return flag;
        }

        internal bool DisconnectClient(ToolboxSite[] vertices, int start, int count, PdfMatrix matrix, int conversionMode)
        {
            // Fills vertices[start] to vertices[start + count - 1] with no flags read. Running out
            // of data returns false, and any vertices already filled keep their values.
            for (int i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData) return false;

                this.ReadCoordinates(ref vertices[i].wrapperHeader, ref vertices[i].syncObjectCollection);

                matrix.TransformPoint(ref vertices[i].wrapperHeader, ref vertices[i].syncObjectCollection);

                this.ReadColor(ref vertices[i].urlCount, ref vertices[i].rootQuery, ref vertices[i].address, conversionMode);

                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
