/*
 * Decodes the packed vertex data of a stream-based shading into vertex records. UncheckCondition
 * must succeed first, because it reads the bit widths and Decode ranges, opens the bit reader on
 * the decoded stream and keeps the color space and functions. LoadSymbol then reads one flagged
 * vertex, and FormatBuilder reads a run of unflagged ones. Both methods scale raw integers into
 * Decode ranges, transform positions by the matrix and convert colors to RGB fractions.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    class ProjectDictionary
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

        internal bool EnableImage
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, there are more than
        /// eight components, or Decode lacks two bounds per coordinate and per component.
        /// </summary>
        internal bool UncheckCondition(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;
            if (stream == null)
            {
                return false;
            }
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }
            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
            {
                return false;
            }
            // With functions, only one input value is read per vertex, so Decode must hold just
            // one component pair.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }
            // Shifting by 32 would overflow, so the all-ones bit pattern is built directly;
            // ReadCoordinates casts it to uint, giving 4294967295. For 8 bits the maximum is 255.
            maxCoordinate = (bitsPerCoordinate == 32) ? unchecked(((int)(0xffffffff >> 1)) << 1 | ((int)(0xffffffff & 0x1))) : ((1 << bitsPerCoordinate) - 1);
            maxComponent = (1 << bitsPerComponent) - 1;
            var decode = stream[PdfNames.Decode] as PdfCosArray;
            // For three components without functions, Decode needs 4 + 3 * 2 = 10 numbers.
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

        /// <summary>
        /// Only the low two bits of the flag are kept, so the result ranges from 0 to 3.
        /// </summary>
        int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 0x3;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Raw values scale linearly into the Decode range: with 8 bits, xMin 0 and xMax 100, a
            // raw 51 gives 51 * 100 / 255 = 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            // Eight slots cover the largest component count UncheckCondition accepts; unused slots
            // stay zero.
            var node = new double[8];
            for (i = 0; i < componentCount; ++i)
            {
                node[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }
            var black = new byte[3];

            if (functions.Length == 1)
            {
                node = functions[0].Calculate(node);
            }
            else if (functions.Length != 0)
            {
                // Each function of an array gives one component from the decoded values.
                var outputs = new double[functions.Length];
                for (i = 0; i < functions.Length; ++i)
                {
                    outputs[i] = functions[i].Calculate(node)[0];
                }
                node = outputs;
            }

            // The color space writes three bytes, which are scaled to fractions of 255 below.
            colorSpace.ConvertToRgb(node, 0, black, 0, count);

            red = black[0] / 255.0;
            green = black[1] / 255.0;
            blue = black[2] / 255.0;
        }

        internal int LoadSymbol(ActivatorFactory vertex, PdfMatrix matrix, int count)
        {
            // The flag comes before the vertex and is returned to the caller.
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.nodeCount, ref vertex.colorHeader);
            matrix.TransformPoint(ref vertex.nodeCount, ref vertex.colorHeader);
            ReadColor(ref vertex.parentPropStore, ref vertex.managerCount, ref vertex.parentTimer, count);
            // Skipping the rest of the current byte makes the next vertex start on a byte
            // boundary.
            reader.ByteAlign();
            return flag;
        }

        internal bool FormatBuilder(ActivatorFactory[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            // Unflagged vertices fill the given slots; false means the data ended early, and slots
            // already read stay written.
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].nodeCount, ref vertices[i].colorHeader);
                matrix.TransformPoint(ref vertices[i].nodeCount, ref vertices[i].colorHeader);
                ReadColor(ref vertices[i].parentPropStore, ref vertices[i].managerCount, ref vertices[i].parentTimer, count);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
