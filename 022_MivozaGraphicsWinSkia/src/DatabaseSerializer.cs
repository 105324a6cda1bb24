/*
 * Decodes the packed vertex data of a PDF mesh shading stream into ControlService points.
 * ExitProject must succeed first. It reads the bit widths and Decode ranges from the shading
 * dictionary and opens a bit reader over the decoded stream, which every later read shares.
 * SelectAction then reads one flagged vertex, and RegisterBookmark reads a run of unflagged ones.
 * Both read the position, apply the matrix, read and convert the color, then realign to a byte.
 * ResolveNode reports when the stream is exhausted.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Skia
{
    internal class DatabaseSerializer
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int numComps;
        private int maxVal;
        private int maxCoord;
        private double maxTRCoord;
        private double minRXCoord;
        private double minRYCoord;
        private double maxUBCoord;
        private double minLBCoord;
        private double[] maxColorValues;
        private double[] minColorValues;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader vBitStreamReader;

        internal DatabaseSerializer()
        {

        }

        /// <summary>
        /// True once the reader has no more data. This is only valid after ExitProject has
        /// succeeded, since the reader is created there.
        /// </summary>
        internal bool ResolveNode
        {
            get
            {
                return vBitStreamReader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unset, in any of these cases: the shading is not a
        /// stream, a coordinate or component width is zero, there are more than eight color
        /// components, or the Decode array has the wrong length.
        /// </summary>
        internal bool ExitProject(GraphicShading shading)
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

            numComps = shading.ColorSpace.ColorComponentCount;

            if (numComps > 8)
            {
                return false;
            }

            // With functions present, each vertex carries a single value fed to the functions
            // instead of one value per color component, so only one decode pair is expected.
            if (shading.Functions.Length != 0)
            {
                numComps = 1;
            }

            // For 32-bit coordinates the shift cannot produce the mask, so -1 is stored instead.
            // Cast to uint in BuildPackage, it becomes 4294967295, the largest 32-bit value.
            maxVal = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxCoord = (1 << bitsPerComponent) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;

            // The array needs four entries for the x and y ranges plus a min/max pair per
            // component. That makes 10 entries for three components without functions, and 6 with
            // functions.
            if (decode == null || decode.Length != 4 + numComps * 2)
            {
                return false;
            }

            maxTRCoord = decode.GetElementAsNumber(0);
            minRXCoord = decode.GetElementAsNumber(1);
            minRYCoord = decode.GetElementAsNumber(2);
            maxUBCoord = decode.GetElementAsNumber(3);

            maxColorValues = new double[numComps];
            minColorValues = new double[numComps];

            for (int i = 0; i < numComps; i++)
            {
                minColorValues[i] = decode.GetElementAsNumber(i * 2 + 4);
                maxColorValues[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            vBitStreamReader = new BitStreamReader(stream.DecodedStream);
            vBitStreamReader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int SelectProject()
        {
            // Keeps only the low two bits, so the flag is always 0 to 3.
            return vBitStreamReader.ReadBits(bitsPerFlag) & 3;
        }

        private void BuildPackage(ref double x, ref double y)
        {
            // Maps each raw value linearly between the first two Decode entries for x and the next
            // two for y. With 8-bit coordinates maxVal is 255, so a raw 0 gives decode[0], 255
            // gives decode[1], and 51 lands a fifth of the way between them.
            x = maxTRCoord + ((uint)vBitStreamReader.ReadBits(bitsPerCoordinate) * (minRXCoord - maxTRCoord) / (uint)maxVal);
            y = minRYCoord + ((uint)vBitStreamReader.ReadBits(bitsPerCoordinate) * (maxUBCoord - minRYCoord) / (uint)maxVal);
        }

        /// <summary>
        /// Reads as many values as the field numComps, not the parameter, and scales each into its
        /// Decode range; the parameter is only the count handed to ConvertToRgb. The buffer holds
        /// eight, the limit ExitProject enforces.
        /// </summary>
        private void IncreaseWindow(ref double red, ref double green, ref double blue, int numComps)
        {
            double[] components = new double[8];

            for (int i = 0; i < this.numComps; i++)
            {
                components[i] = minColorValues[i] + (vBitStreamReader.ReadBits(this.bitsPerComponent) * (maxColorValues[i] - minColorValues[i]) / maxCoord);
            }

            byte[] rgb = new byte[3];

            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                double[] input = components;
                components = new double[functions.Length];
                for (int i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, numComps);

            // Scales the converted bytes to 0..1; through the callers, red, green and blue land in
            // x1, gPos and dPos.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int SelectAction(ControlService point, PdfMatrix matrix, int numComps)
        {
            // The reads follow the stream layout of flag, coordinates, then color, so this order
            // cannot change.
            var flag = SelectProject();

            BuildPackage(ref point.x, ref point.y);

            matrix.TransformPoint(ref point.x, ref point.y);

            IncreaseWindow(ref point.x1, ref point.gPos, ref point.dPos, numComps);

            // Realigns the reader to a byte boundary before the next vertex is read.
            vBitStreamReader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills points[ptr] through points[ptr + numberOfVertices - 1] without reading flags.
        /// Returns false as soon as data runs out before a vertex; vertices read before that stay
        /// filled.
        /// </summary>
        internal bool RegisterBookmark(ControlService[] points, int ptr, int numberOfVertices, PdfMatrix matrix, int numComps)
        {
            for (int i = ptr; i < ptr + numberOfVertices; i++)
            {
                if (vBitStreamReader.NoMoreData)
                {
                    return false;
                }

                BuildPackage(ref points[i].x, ref points[i].y);

                matrix.TransformPoint(ref points[i].x, ref points[i].y);

                IncreaseWindow(ref points[i].x1, ref points[i].gPos, ref points[i].dPos, numComps);

                vBitStreamReader.ByteAlign();
            }

            return true;
        }
    }
}
