/*
 * Decodes vertices of a PDF mesh shading from its bit-packed stream. CloseActivity must succeed
 * first: it reads the bit widths and Decode ranges and opens a bit reader over the decoded stream.
 * After that, BatchBuildServer reads one flagged vertex and JoinConfig reads a run of unflagged
 * vertices. Both map the coordinates through a matrix and store RGB values in 0–1.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class Connection
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

        /// <summary>
        /// All-ones value for the coordinate width; for 32 bits it holds -1, which ReadCoordinates
        /// reads as uint 4294967295.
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

        internal Connection()
        {
        }

        /// <summary>
        /// True once the reader has no data left; use it only after CloseActivity succeeds, because
        /// reader is set there.
        /// </summary>
        internal bool EnablePath
        {
            get
            {
                return this.reader.NoMoreData;
            }
        }

        internal bool CloseActivity(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;
            if (cosStream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate defaults to 0, which rejects the shading below;
            // BitsPerComponent defaults to 10 and BitsPerFlag to 1.
            this.bitsPerCoordinate = (int)((PdfCosDictionary)cosStream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            this.bitsPerComponent = (int)((PdfCosDictionary)cosStream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            this.bitsPerFlag = (int)((PdfCosDictionary)cosStream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed 8-slot buffer, so larger colour spaces are refused.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one value that the functions expand into colour
            // components.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // C# masks int shift counts to five bits, so 1 << 32 gives 1 and the maximum would be
            // 0; 32 bits is therefore set to -1 (all bits). For example, 8 bits gives 255.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
            PdfCosArray decode = ((PdfCosDictionary)cosStream)[PdfNames.Decode] as PdfCosArray;
            // Decode holds the x and y ranges plus one min/max pair per component; 3 components
            // need 10 numbers.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
            {
                return false;
            }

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

            this.reader = new BitStreamReader((Stream)cosStream.DecodedStream);
            this.reader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0–3.
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the range. With 8 bits and an x range of 0..100,
            // raw 51 gives 51 × 100 / 255 = 20. The uint casts treat 32-bit values as unsigned.
            x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
            y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;
            double[] components = new double[8];
            for (i = 0; i < this.componentCount; i++)
            {
                // Uses the same linear mapping; buffer slots beyond componentCount stay 0.
                components[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;
            }

            byte[] rgb = new byte[3];
            if (this.functions.Length == 1)
            {
                // A single function maps the decoded value to all colour components.
                components = this.functions[0].Calculate(components);
            }
            else if (this.functions.Length > 1)
            {
                // One function per colour component, each giving one output.
                double[] outputs = new double[this.functions.Length];
                for (int j = 0; j < this.functions.Length; j++)
                {
                    outputs[j] = this.functions[j].Calculate(components)[0];
                }

                components = outputs;
            }

            // colorCount is passed through unchanged; the byte results are scaled to 0–1 below, so
            // 255 becomes 1.0.
            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag, then the coordinates, then the colour, and byte-aligns the reader before
        /// the next vertex; returns the flag to the caller.
        /// </summary>
        internal int BatchBuildServer(NodeSettings vertex, PdfMatrix matrix, int colorCount)
        {
            int flag = this.ReadFlag();
            this.ReadCoordinates(ref vertex.urlList, ref vertex.colorHeader);
            matrix.TransformPoint(ref vertex.urlList, ref vertex.colorHeader);
            this.ReadColor(ref vertex.propStoreAvailable, ref vertex.nodeCount, ref vertex.activeVersion, colorCount);
            this.reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills the slots from start through start+count-1 in order, with no flags. It returns
        /// false as soon as the data runs out, leaving earlier slots filled; the slots must already
        /// hold objects.
        /// </summary>
        internal bool JoinConfig(NodeSettings[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref vertices[i].urlList, ref vertices[i].colorHeader);
                matrix.TransformPoint(ref vertices[i].urlList, ref vertices[i].colorHeader);
                this.ReadColor(ref vertices[i].propStoreAvailable, ref vertices[i].nodeCount, ref vertices[i].activeVersion, colorCount);
                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
