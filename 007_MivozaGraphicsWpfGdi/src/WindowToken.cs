/*
 * Reads vertices from a mesh-based shading stream, scaling the packed values into user space and
 * RGB colours between 0 and 1. UpdateDialog must succeed first. It reads bit widths and the Decode
 * ranges from the stream dictionary and opens a bit reader over the decoded data. ReduceAssembly
 * then reads one flagged vertex, and UncheckTextFile fills a run of unflagged vertices. Both share
 * the same reader position and ByteAlign after each vertex.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class WindowToken
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        int maxCoordinate;
        int maxComponent;
        double xMin;
        double xMax;
        double yMin;
        double yMax;
        double[] componentMin;
        double[] componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        /// <summary>
        /// Fields stay unset until UpdateDialog returns true; the other members dereference reader
        /// before that.
        /// </summary>
        internal WindowToken() { }

        internal bool UnregisterMenuItem
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool UpdateDialog(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false;
            // The defaults are 0, 10 and 1. A missing BitsPerCoordinate therefore fails the zero
            // check below.
            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
                return false;
            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor's scratch array holds eight entries, so larger colour spaces are rejected.
            if (componentCount > 8)
                return false;
            // With functions present, each vertex carries a single parametric value instead of
            // full colour components.
            if (shading.Functions.Length != 0)
                componentCount = 1;
            // A width of 32 cannot be shifted safely, so -1 is stored. Cast to uint it becomes
            // 4294967295, the full 32-bit range.
            maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : ((1 << this.bitsPerCoordinate) - 1);
            maxComponent = (1 << this.bitsPerComponent) - 1;
            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Decode needs x and y ranges plus a pair per component, for example 4 + 3 * 2 = 10
            // for three components.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
                return false;
            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);
            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];
            for (int id = 0; id < this.componentCount; id++)
            {
                componentMin[id] = decode.GetElementAsNumber(id * 2 + 4);
                componentMax[id] = decode.GetElementAsNumber(id * 2 + 5);
            }
            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear mapping from raw bits to the Decode range. With 8 bits, maxCoordinate is 255,
            // so raw 255 gives xMax and raw 0 gives xMin.
            x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int id;
            double[] sizeTable = new double[8];
            for (id = 0; id < this.componentCount; id++)
                sizeTable[id] = componentMin[id] + reader.ReadBits(this.bitsPerComponent) * (componentMax[id] - componentMin[id]) / maxComponent;
            byte[] colorData = new byte[3];
            if (functions.Length != 0)
                sizeTable = functions[functions.Length - 1].Calculate(sizeTable);
            colorSpace.ConvertToRgb(sizeTable, 0, colorData, 0, count);
            // ConvertToRgb writes bytes, so dividing by 255 maps them into 0 to 1.
            red = (double)colorData[0] / 255;
            green = (double)colorData[1] / 255;
            blue = (double)colorData[2] / 255;
        }

        /// <summary>
        /// Reads the flag, then position (transformed by matrix) and colour into vertex, and
        /// returns the flag to the caller.
        /// </summary>
        internal int ReduceAssembly(FileType vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.fontToken, ref vertex.nextNode);
            matrix.TransformPoint(ref vertex.fontToken, ref vertex.nextNode);
            ReadColor(ref vertex.currentData, ref vertex.parentId, ref vertex.syncObjectCache, count);
            reader.ByteAlign();
            return flag;
        }

        internal bool UncheckTextFile(FileType[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            // Stops with false on exhausted data, leaving vertices before id already filled.
            for (int id = start; id < start + length; id++)
            {
                if (reader.NoMoreData)
                    return false;
                ReadCoordinates(ref vertices[id].fontToken, ref vertices[id].nextNode);
                matrix.TransformPoint(ref vertices[id].fontToken, ref vertices[id].nextNode);
                ReadColor(ref vertices[id].currentData, ref vertices[id].parentId, ref vertices[id].syncObjectCache, count);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
