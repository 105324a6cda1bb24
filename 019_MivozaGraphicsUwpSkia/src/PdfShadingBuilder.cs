/*
 * Decodes vertex data from a PDF shading stream into ShadingVertex objects for rendering. Init
 * must run first and return true. It reads the bit widths and Decode ranges from the stream
 * dictionary and opens a BitStreamReader over the decoded data, which every read method then
 * shares. Each vertex is read as packed coordinates, scaled into the Decode ranges and moved
 * through the given matrix. Its packed colour components then pass through any shading functions
 * and the colour space to RGB. ReadPatch also reads a leading edge flag, ReadPatches reads a run
 * of vertices without flags, and both realign to a byte boundary after each vertex.
 */
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// The PDF color shader builder.
    /// </summary>
    internal class PdfShadingBuilder
    {
        int bitsPerCoordinate, bitsPerComponent, bitsPerFlag;
        /// <summary>
        /// Largest raw values for the coordinate and component bit widths, used as divisors when
        /// scaling raw values into the Decode ranges.
        /// </summary>
        int componentCount, maxCoordinate, maxComponent;
        double xMin, xMax, yMin, yMax;
        /// <summary>
        /// Per-component Decode ranges; their length is componentCount, which Init caps at 8.
        /// </summary>
        double[] componentMin, componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;
        
        internal PdfShadingBuilder()
        {

        }

        /// <summary>
        /// Gets a value indicating whether shader stream is fully loaded.
        /// </summary>
        internal bool NoMoreData
        {
            // reader is only created by Init, so this property needs a successful Init first.
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Initializes data.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            // Only stream-based shadings carry packed vertex data; anything else makes Init fail.
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null)
                return false;

            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // A zero width for coordinates or components leaves no usable vertex layout.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor stores components in an 8-slot buffer, so wider colour spaces are rejected
            // here.
            if (componentCount > 8)
                return false;

            // With shading functions, each vertex carries a single input value instead of full
            // colour components.
            if (shading.Functions.Length > 0)
                componentCount = 1;

            // A 32-bit width cannot be shifted into an int mask, so -1 is stored and
            // ReadCoordinates casts it to uint, giving 4294967295. For 16 bits the value is 65535.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray cosDecode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x and y ranges, then one min/max pair per component. For example, 3
            // components need 10 entries, and with functions 6.
            if (cosDecode == null || cosDecode.Length != 4 + componentCount * 2)
                return false;

            xMin = cosDecode.GetElementAsNumber(0);
            xMax = cosDecode.GetElementAsNumber(1);
            yMin = cosDecode.GetElementAsNumber(2);
            yMax = cosDecode.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = cosDecode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = cosDecode.GetElementAsNumber(i * 2 + 5);
            }

            // The reader must be initialised here before any read method pulls bits from it.
            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Reads the edge flag.
        /// </summary>
        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept, so the result ranges from 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 0x3;
        }

        /// <summary>
        /// Reads vertex coordinates.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear scaling: with 16 bits, xMin 0 and xMax 100, a raw 32768 gives about 50.0. The
            // uint casts keep full 32-bit raw values and the 32-bit divisor non-negative.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        /// <summary>
        /// Reads vertex color.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int nComps)
        {
            // Eight slots match the component cap in Init; slots past componentCount stay 0.
            double[] values = new double[8];

            for (int i = 0; i < componentCount; i++)
            {
                // Same linear Decode mapping as for coordinates, with maxComponent as the divisor:
                // with 8 bits and a range of 0 to 1, raw 255 gives 1.0.
                values[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            byte[] rgbValues = new byte[3];

            // A single function maps t to all colour components; otherwise each function gives one.
            if (functions.Length == 1)
                values = functions[0].Calculate(values);
            else if (functions.Length > 1)
            {
                // Each function gets the same input and contributes its first output as one
                // component.
                double[] input = values;
                values = new double[functions.Length];
                for (int i = 0; i < functions.Length; i++)
                    values[i] = functions[i].Calculate(input)[0];
            }

            // The colour space fills 0–255 bytes, which are scaled to 0–1 below.
            colorSpace.ConvertToRgb(values, 0, rgbValues, 0, nComps);

            red = rgbValues[0] / 255.0;
            green = rgbValues[1] / 255.0;
            blue = rgbValues[2] / 255.0;
        }

        /// <summary>
        /// Reads patch from stream. Patch contains flag, coordinates, color.
        /// </summary>
        internal int ReadPatch(ShadingVertex patch, PdfMatrix matrix, int nComps)
        {
            //flag
            int flag = ReadFlag();

            //patch coordinates are aligned to byte boundary
            ReadCoordinates(ref patch.x, ref patch.y);
            // Vertices are stored after Decode scaling and in the space given by the matrix.
            matrix.TransformPoint(ref patch.x, ref patch.y);
            ReadColor(ref patch.red, ref patch.green, ref patch.blue, nComps);
            // The next vertex starts on a byte boundary, so leftover bits of this one are skipped.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Reads multiple patches from stream.
        /// </summary>
        internal bool ReadPatches(ShadingVertex[] patches, int patchStart, int patchCount, PdfMatrix matrix, int nComps)
        {
            // Fills patches[patchStart] through patches[patchStart + patchCount - 1]. Each element
            // must already exist, because its fields are written through refs.
            for (int i = patchStart; i < patchStart + patchCount; i++)
            {
                // Running out of data stops early with false; vertices filled so far keep their
                // values.
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref patches[i].x, ref patches[i].y);
                matrix.TransformPoint(ref patches[i].x, ref patches[i].y);
                ReadColor(ref patches[i].red, ref patches[i].green, ref patches[i].blue, nComps);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
