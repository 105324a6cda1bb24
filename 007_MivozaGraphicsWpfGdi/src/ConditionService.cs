/*
 * Decodes the vertices of a stream-based PDF shading from its bit-packed data. PrintPage must run
 * first: it reads the bit widths and Decode ranges from the shading's stream dictionary and opens
 * a BitStreamReader on the decoded stream, returning false when required data is missing or out of
 * range. After that, SortAction reads one vertex that starts with a flag, and ReplaceBuilder reads
 * a run of vertices with no flags into a caller's array. Both scale the raw values by the Decode
 * ranges, apply the given matrix to the position, turn the color into RGB in 0..1 and skip to the
 * next byte boundary after each vertex.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Stream shading implementation class.
    /// </summary>
    internal class ConditionService
    {
        private int bitsPerCoordinate = 0;

        private int bitsPerComponent = 0;

        private int bitsPerFlag = 0;

        private int componentCount = 0;

        private int maxCoordinateValue = 0;

        private int maxComponentValue = 0;

        private double xMin;

        private double xMax;

        private double yMin;

        private double yMax;

        private double[] componentMin;

        private double[] componentMax;

        private PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        private BitStreamReader reader;

        internal ConditionService()
        {
        }

        /// <summary>
        /// True once the reader has used up the stream; reader is set only by PrintPage, so this
        /// needs PrintPage to have succeeded.
        /// </summary>
        internal bool SortEditor
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool PrintPage(GraphicShading shading)
        {
            PdfCosStream cosMapping = shading.CosShading as PdfCosStream;

            if (cosMapping == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate defaults to 0, which the check below turns into a
            // failure.
            bitsPerCoordinate = (int)cosMapping.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosMapping.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosMapping.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor uses fixed 8-slot buffers, so more components than that are rejected here.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions present, each vertex stores one parametric value instead of full
            // color components, so only one Decode pair and one read are expected.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // In C#, 1 << 32 is the same as 1 << 0 and would give 0, so 32 bits is special-cased
            // to -1, which ReadCoordinates treats as 0xFFFFFFFF via its uint cast. For 8 bits this
            // gives 255.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray cosMappingDecodeResult = cosMapping[PdfNames.Decode] as PdfCosArray;

            // Decode needs an x pair, a y pair and one pair per component. For example, three
            // components give 4 + 3 * 2 = 10 entries.
            if (cosMappingDecodeResult == null || cosMappingDecodeResult.Length != 4 + (componentCount * 2))
            {
                return false;
            }

            xMin = cosMappingDecodeResult.GetElementAsNumber(0);
            xMax = cosMappingDecodeResult.GetElementAsNumber(1);
            yMin = cosMappingDecodeResult.GetElementAsNumber(2);
            yMax = cosMappingDecodeResult.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = cosMappingDecodeResult.GetElementAsNumber((i * 2) + 4);
                componentMax[i] = cosMappingDecodeResult.GetElementAsNumber((i * 2) + 5);
            }

            reader = new BitStreamReader(cosMapping.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // The uint casts keep full 32-bit values and the 32-bit maximum from going negative.
            // For example, with 8 bits, xMin 0 and xMax 100, a raw 255 maps to 100 and a raw 51
            // maps to 20.
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue);
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int pixelCount)
        {
            int i;

            double[] components = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                // Linear mapping of the raw value into the component's Decode range. For example,
                // with 8 bits and a range of 0 to 1, a raw 255 gives 1.0.
                components[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue);
            }

            byte[] rgb = new byte[3];

            if (functions.Length > 0)
            {
                // A single function yields all components; otherwise each function yields one component.
                if (functions.Length == 1)
                {
                    // The function's output array replaces the decoded input as the color
                    // components.
                    components = functions[0].Calculate(components);
                }
                else
                {
                    double[] output = new double[8];
                    for (int j = 0; j < functions.Length; j++)
                    {
                        // Every function gets the same decoded input and adds only its first
                        // output.
                        output[j] = functions[j].Calculate(components)[0];
                    }

                    components = output;
                }
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, pixelCount);

            // ConvertToRgb fills bytes, so dividing by 255 gives the 0..1 range the vertex fields
            // hold.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag before the vertex and returns it. Reading order is flag, x, y, then
        /// color.
        /// </summary>
        internal int SortAction(BuilderFactory vertex, PdfMatrix matrix, int pixelCount)
        {
            int v = ReadFlag();

            ReadCoordinates(ref vertex.userDataAvailable, ref vertex.userDataInitialized);

            matrix.TransformPoint(ref vertex.userDataAvailable, ref vertex.userDataInitialized);

            ReadColor(ref vertex.valuesAvailable, ref vertex.colorHandle, ref vertex.timerDisposed, pixelCount);

            // Each vertex starts on a byte boundary, so leftover bits after the color are dropped.
            reader.ByteAlign();

            return v;
        }

        /// <summary>
        /// Fills vertices start to start + count - 1 with no flag reads. It returns false as soon
        /// as data runs out, leaving the vertices already written in place.
        /// </summary>
        internal bool ReplaceBuilder(BuilderFactory[] vertices, int start, int count, PdfMatrix matrix, int pixelCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].userDataAvailable, ref vertices[i].userDataInitialized);

                matrix.TransformPoint(ref vertices[i].userDataAvailable, ref vertices[i].userDataInitialized);

                ReadColor(ref vertices[i].valuesAvailable, ref vertices[i].colorHandle, ref vertices[i].timerDisposed, pixelCount);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
