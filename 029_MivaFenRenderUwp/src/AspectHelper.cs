/*
 * Decodes packed vertex records from a shading stream. ReduceStore checks the stream's bit widths
 * and Decode array, then opens a BitStreamReader over the decoded data. After that,
 * AllocateComponent reads one vertex with its flag, and PublishTeltanex reads a run of vertices
 * without flags. Each vertex is mapped from raw integers onto the Decode ranges and transformed by
 * the given matrix; its color is turned into RGB fractions through the optional functions and the
 * color space. ReduceStore must return true before any other member is used, because the reader is
 * created only there.
 */
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal class AspectHelper
    {
        /// <summary>
        /// The maximum raw values come from the bit widths in ReduceStore; dividing a raw integer
        /// by them gives its fraction of the Decode range.
        /// </summary>
        int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinate, maxComponent;
        double xMin, xMax, yMin, yMax;
        double[] componentMin, componentMax;

        PdfColorSpace colorSpace;
        MivaFen.PdfFunctions.PdfFunction[] functions;
        BitStreamReader reader;

        internal AspectHelper() { }

        internal bool HideTreeNode
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false without creating a reader when the shading is not a stream, a bit width is
        /// zero, there are more than 8 components or Decode has the wrong length.
        /// </summary>
        internal bool ReduceStore(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0xa);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor keeps components in an 8-slot array, so larger counts are rejected here.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions present, each vertex carries one input value in place of full color
            // components.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // C# masks a 32-bit shift count to zero, so 1 << 32 would give 1. -1 read as uint is
            // 4294967295 instead. For 16 bits the maximum is 65535.
            maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Two entries per axis plus two per component; for example, three components need 4 +
            // 3 * 2 = 10 numbers.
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

            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        int ReadFlag()
        {
            // Only the low two bits of the flag are kept, so the result is 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Example: with 8 bits, a raw 64 over an x range of 0 to 510 gives 0 + 64 * 510 / 255
            // = 128.
            x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            double[] result = new double[0x8];

            for (i = 0; i < this.componentCount; ++i)
            {
                result[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            byte[] rgb = new byte[3];

            // The functions take the decoded components as input, so the color space sees their
            // outputs.
            if (functions.Length == 1)
            {
                // A single function gives all components.
                result = functions[0].Calculate(result);
            }
            else if (functions.Length > 1)
            {
                // One function per component, each giving one output.
                double[] input = result;
                result = new double[0x8];
                for (i = 0; i < functions.Length; ++i)
                {
                    result[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(result, 0, rgb, 0, count);

            // ConvertToRgb fills bytes of 0 to 255, which are scaled here to 0 to 1.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int AllocateComponent(ProjectManager vertex, PdfMatrix matrix, int count)
        {
            var result = ReadFlag();

            ReadCoordinates(ref vertex.dataHeader, ref vertex.wrapperSet);

            matrix.TransformPoint(ref vertex.dataHeader, ref vertex.wrapperSet);

            ReadColor(ref vertex.variableHandle, ref vertex.firstLine, ref vertex.keywordsHeader, count);

            // Every vertex record starts on a byte boundary, so leftover bits are skipped.
            reader.ByteAlign();

            return result;
        }

        /// <summary>
        /// Fills vertices from start onward. Returns false as soon as the stream ends, and vertices
        /// already read stay in place.
        /// </summary>
        internal bool PublishTeltanex(ProjectManager[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + vertexCount; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].dataHeader, ref vertices[i].wrapperSet);

                matrix.TransformPoint(ref vertices[i].dataHeader, ref vertices[i].wrapperSet);

                ReadColor(ref vertices[i].variableHandle, ref vertices[i].firstLine, ref vertices[i].keywordsHeader, count);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
