/*
 * Decodes the packed vertex data of a PDF shading stream into transformed points with RGB colors.
 * HideEmulator must succeed first: it reads the bit widths and Decode ranges from the stream
 * dictionary and opens the BitStreamReader that all later calls share. ChangeConnection reads one
 * flag and one vertex, and ProcessEmulator reads a run of vertices that have no flags. Each vertex
 * is scaled through the Decode ranges, transformed by the matrix, colored through any functions
 * and the color space, and then the reader is byte-aligned.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ActivatorContext
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// Largest raw coordinate, 2^bits − 1; the value -1 stands for 32 bits and becomes
        /// 4294967295 once cast to uint in ReadCoordinates.
        /// </summary>
        private int maxCoordinateValue;

        private int maxComponentValue;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;

        PdfColorSpace colorSpace;
        PdfFunction[] functions;

        BitStreamReader reader;

        /// <summary>
        /// True once the reader has used up the stream data; ChangeConnection does not check this
        /// itself.
        /// </summary>
        internal bool GenerateSelection
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false, leaving the reader unset, when the shading is not a stream, a bit width
        /// is zero, there are more than 8 components, or the Decode length is wrong.
        /// </summary>
        internal bool HideEmulator(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null)
                return false;

            this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
                return false;

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            if (this.componentCount > 8)
                return false;

            // With functions, each vertex carries a single parametric value rather than a full
            // color, so only one component and one Decode pair are read.
            if (shading.Functions.Length > 0)
                this.componentCount = 1;

            // C# masks an int shift count to five bits, so 1 << 32 would yield a maximum of 0; -1
            // keeps all 32 bits set instead. For 8 bits the maximum is 255.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Four numbers for the x and y ranges plus a min/max pair per component: 10 for RGB
            // without functions, 6 whenever functions are present.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
                return false;

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);
            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (int index = 0; index < this.componentCount; index++)
            {
                this.componentMin[index] = decode.GetElementAsNumber(index * 2 + 4);
                this.componentMax[index] = decode.GetElementAsNumber(index * 2 + 5);
            }

            this.reader = new BitStreamReader(shadingStream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 whatever BitsPerFlag says.
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map from 0..max onto the Decode range; with 8 bits and an x range of 0 to
            // 100, raw 51 becomes 51 × 100 / 255 = 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int index;
            double[] components = new double[8];

            for (index = 0; index < componentCount; index++)
            {
                components[index] = componentMin[index] + reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponentValue;
            }

            byte[] rgb = new byte[3];

            // A single function yields all components; otherwise each function yields one component.
            if (functions.Length == 1)
                components = functions[0].Calculate(components);
            else if (functions.Length > 1)
            {
                double[] input = components;
                components = new double[8];
                for (index = 0; index < functions.Length; index++)
                    components[index] = functions[index].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

            // Scales each byte into 0..1, so 255 gives 1.0 and 128 about 0.502.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag before the vertex and returns it; x and y go to rootPath and activeTimer,
        /// the color to wrapperMap, variableSet and idToken.
        /// </summary>
        internal int ChangeConnection(ActivatorSerializer vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.rootPath, ref vertex.activeTimer);
            matrix.TransformPoint(ref vertex.rootPath, ref vertex.activeTimer);
            ReadColor(ref vertex.wrapperMap, ref vertex.variableSet, ref vertex.idToken, count);
            // Drops the leftover bits of the current byte so the next read starts on a byte
            // boundary.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + length − 1] and returns false if data
        /// runs out before a vertex, keeping those already read.
        /// </summary>
        internal bool ProcessEmulator(ActivatorSerializer[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int index = start; index < start + length; index++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[index].rootPath, ref vertices[index].activeTimer);
                matrix.TransformPoint(ref vertices[index].rootPath, ref vertices[index].activeTimer);
                ReadColor(ref vertices[index].wrapperMap, ref vertices[index].variableSet, ref vertices[index].idToken, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
