/*
 * Decodes vertex records from a PDF mesh shading stream into positioned RGB vertices. QuoteForm
 * must succeed first: it reads bit widths and the Decode array, creates the bit reader and keeps
 * the colour space and functions that every read method uses. NavigateAssembly then reads one
 * flagged vertex, and RebuildNetwork reads a run of unflagged ones. Both map coordinates through
 * the given matrix, convert colour to RGB in 0..1 and byte-align after each vertex.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds one decoded vertex: containerToken and lastUserData receive the transformed x and y,
    /// while lockHeader, firstKeywords and previousQuery receive red, green and blue in 0..1.
    /// </summary>
    internal class AssistantToken
    {
        internal double containerToken;
        internal double lastUserData;
        internal double lockHeader;
        internal double firstKeywords;
        internal double previousQuery;
    }

    internal class ProcessDesigner
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;

        private int bitsPerFlag;
        private int componentCount;

        private int maxCoordinate;
        private int maxComponent;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] decodeMin;
        private double[] decodeMax;

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal ProcessDesigner()
        {
        }

        /// <summary>
        /// Reports the reader's end-of-data state, so it can only be used after QuoteForm has
        /// returned true.
        /// </summary>
        internal bool FormatDeployment
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false without creating the reader when the shading is not a stream, a bit width
        /// is zero, there are more than 8 colour components or the Decode array length does not
        /// match.
        /// </summary>
        internal bool QuoteForm(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed 8-element buffer, so more components cannot be held.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one parametric value instead of full colour
            // components.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // With 32 bits the shift would wrap, so -1 is stored and read back as unsigned 2^32 - 1; other widths give 2^n
            // - 1, e.g. 8 bits gives 255.
            maxCoordinate = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decode;

            decode = stream[PdfNames.Decode] as PdfCosArray;

            // Needs four coordinate bounds plus a min/max pair per component; with functions,
            // componentCount is 1, so exactly 6 entries are required.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            decodeMin = new double[componentCount];
            decodeMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                decodeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                decodeMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);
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
            // Maps the raw integer linearly onto the Decode range: with 8 bits, xMin 0, xMax 100
            // and raw 128, x = 128 * 100 / 255 ≈ 50.2. The uint casts keep 32-bit values and the
            // -1 maximum positive.
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate);
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
        {
            var components = new double[8];

            for (int i = 0; i < componentCount; i++)
            {
                components[i] = decodeMin[i] + (reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / maxComponent);
            }

            var rgb = new byte[3];

            if (functions.Length == 1)
            {
                // A single function's output replaces the decoded inputs
                // before colour conversion.
                components = functions[0].Calculate(components);
            }
            else if (functions.Length > 1)
            {
                // One function per colour component; each yields that component's value.
                var outputs = new double[8];
                for (int j = 0; j < functions.Length && j < outputs.Length; j++)
                {
                    outputs[j] = functions[j].Calculate(components)[0];
                }
                components = outputs;
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorComponentCount);

            // ConvertToRgb fills bytes, so dividing by 255 gives channel values in 0..1.
            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        /// <summary>
        /// Reads the flag before the vertex and returns it to the caller; the position is
        /// transformed in place.
        /// </summary>
        internal int NavigateAssembly(AssistantToken vertex, PdfMatrix matrix, int colorComponentCount)
        {
            var flag = ReadFlag();

            ReadCoordinates(ref vertex.containerToken, ref vertex.lastUserData);

            matrix.TransformPoint(ref vertex.containerToken, ref vertex.lastUserData);

            ReadColor(ref vertex.lockHeader, ref vertex.firstKeywords, ref vertex.previousQuery, colorComponentCount);

            // Discards the remaining bits of the current byte so the next vertex starts on a byte
            // boundary.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices from start up to start + count - 1 without reading flags. It returns
        /// false once data runs out, leaving the vertices already read filled.
        /// </summary>
        internal bool RebuildNetwork(AssistantToken[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].containerToken, ref vertices[i].lastUserData);

                matrix.TransformPoint(ref vertices[i].containerToken, ref vertices[i].lastUserData);

                ReadColor(ref vertices[i].lockHeader, ref vertices[i].firstKeywords, ref vertices[i].previousQuery, colorComponentCount);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
