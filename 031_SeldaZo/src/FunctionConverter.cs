/*
 * Decodes per-vertex data from a PDF shading stream into device-space points with RGB colours.
 * Disconnect must run first and return true: it reads the bit widths and the Decode array, then
 * opens a bit reader on the decoded stream. FormatDisk reads one vertex that starts with a flag,
 * and CleanSymbol reads a run of vertices with no flags. For each vertex, raw integers are scaled
 * into the Decode ranges, the point is transformed by the matrix, and the colour passes through
 * any functions and the colour space into 0..1 RGB. Every vertex ends on a byte boundary.
 */
namespace SeldaZo
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;

    internal enum NodeStream
    {
        colorAvailable,
        outputCount,
        session,
        generatorHandle,
        fontToken,
        rootFilter,
        wrapperPosition,
        handlerDisposed,
        firstOptions,
        urlInitialized,
        wrapperList,
        parentName,
        activeFont,
        messagePosition,
        containerCache,
        namesLength,
        previousVersion,
        filterEnabled,
        userDataInitialized,
        outputToken,
        queryAvailable,
        sessionCount,
        namesList,
        addressInstance
    }

    internal enum ResourceInfo
    {
        colorAvailable,
        outputCount,
        session,
        generatorHandle
    }

    internal class FunctionConverter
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

        internal FunctionConverter()
        {
        }

        /// <summary>
        /// Reports whether the reader has run out of data; reader is only set by a successful
        /// Disconnect, so this needs that call first.
        /// </summary>
        internal bool FindProcess
        {
            get
            {
                return this.reader.NoMoreData;
            }
        }

        internal bool Disconnect(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;
            if (stream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);
            // Zero bit widths cannot be scaled, because the maximum value would be 0, so the
            // shading is rejected.
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;
            if (this.componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex stores one parametric value and not a full
            // colour, so only one component pair is read from Decode.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // In C#, 1 << 32 wraps to 1 because the shift count is masked, so 32 bits uses -1,
            // which reads as 4294967295 after the uint cast. For 8 bits the result is 255.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;
            // Decode holds x and y ranges plus a min/max pair per component, e.g. RGB with no
            // functions needs 4 + 3*2 = 10 entries, and one function needs 6.
            if (decode == null || decode.Length != 4 + (this.componentCount * 2))
            {
                return false;
            }

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (var i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber((i * 2) + 4);
                this.componentMax[i] = decode.GetElementAsNumber((i * 2) + 5);
            }

            this.reader = new BitStreamReader(stream.DecodedStream);
            this.reader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return this.reader.ReadBits(this.bitsPerFlag) & 0x3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map from raw bits to the Decode range: with 8 bits, xMin 0 and xMax 100, raw
            // 255 gives 100 and raw 0 gives 0. The uint casts keep 32-bit values non-negative.
            x = this.xMin + (((double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin)) / (double)(uint)this.maxCoordinateValue);
            y = this.yMin + (((double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin)) / (double)(uint)this.maxCoordinateValue);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
        {
            int i;
            // Eight slots match the limit of eight colour components that Disconnect enforces.
            double[] components = new double[8];
            var rgb = new byte[3];

            for (i = 0; i < this.componentCount; i++)
            {
                components[i] = this.componentMin[i] + (((double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i])) / this.maxComponentValue);
            }

            if (this.functions.Length == 1)
            {
                // A single function yields all colour components.
                components = this.functions[0].Calculate(components);
            }
            else if (this.functions.Length > 1)
            {
                // One single-output function per colour component.
                var input = components;
                components = new double[this.functions.Length];
                for (i = 0; i < this.functions.Length; i++)
                {
                    components[i] = this.functions[i].Calculate(input)[0];
                }
            }

            // ConvertToRgb fills bytes 0..255, which are divided to give channels in 0..1.
            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorComponentCount);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int FormatDisk(ContextInvoker vertex, PdfMatrix matrix, int colorComponentCount)
        {
            // The read order is flag, coordinates, colour, then byte alignment, so the next vertex
            // starts on a fresh byte.
            int flag = this.ReadFlag();
            this.ReadCoordinates(ref vertex.colorAvailable, ref vertex.outputCount);
            matrix.TransformPoint(ref vertex.colorAvailable, ref vertex.outputCount);
            this.ReadColor(ref vertex.session, ref vertex.generatorHandle, ref vertex.fontToken, colorComponentCount);
            this.reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start .. start+count-1] without flags. It returns false as soon as data
        /// runs out, and leaves any vertices already filled in place.
        /// </summary>
        internal bool CleanSymbol(ContextInvoker[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
        {
            int i;
            for (i = start; i < start + count; i++)
            {
                // Checked only before each vertex, so a stream that ends partway through a vertex
                // is not caught here.
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref vertices[i].colorAvailable, ref vertices[i].outputCount);
                matrix.TransformPoint(ref vertices[i].colorAvailable, ref vertices[i].outputCount);
                this.ReadColor(ref vertices[i].session, ref vertices[i].generatorHandle, ref vertices[i].fontToken, colorComponentCount);
                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
