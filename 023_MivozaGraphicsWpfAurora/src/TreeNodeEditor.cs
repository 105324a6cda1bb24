/*
 * Decodes the packed vertex stream of a mesh shading into transformed positions and RGB colours.
 * ChangePage takes bit widths, Decode ranges, the colour space and the functions from the shading
 * stream and opens a bit reader over its data, so it must succeed before any read. AllocateBitmap
 * then reads one flagged vertex, and TestVector reads a run of unflagged vertices, into
 * RegistryHelper objects. SortStub tells the caller when the data is used up.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class TreeNodeEditor
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int colorComponentCount;
        int maxCoordinateValue;
        int maxColorComponentValue;
        /// <summary>
        /// Decode range for x; the pair ending in 2 holds the range for y.
        /// </summary>
        double minCoordinateRawValue;
        double maxCoordinateRawValue;
        double minCoordinateRawValue2;
        double maxCoordinateRawValue2;
        double[] minColorComponentRawValues;
        double[] maxColorComponentRawValues;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader bitStreamReader;

        internal TreeNodeEditor()
        {
        }

        /// <summary>
        /// True once the bit reader has no data left, so a caller can stop reading vertices.
        /// </summary>
        internal bool SortStub
        {
            get
            {
                return bitStreamReader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, there are more than
        /// eight colour components or the Decode array has the wrong length. On these paths the
        /// reader is not reset.
        /// </summary>
        internal bool ChangePage(GraphicShading aGraphicShading)
        {
            PdfCosStream cosShading = aGraphicShading.CosShading as PdfCosStream;

            if (cosShading == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            colorComponentCount = aGraphicShading.ColorSpace.ColorComponentCount;
            // ReadColor gathers components into a fixed eight-slot array, so more would not fit.
            if (colorComponentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one input value that the functions turn into
            // colour.
            if (aGraphicShading.Functions.Length != 0)
            {
                colorComponentCount = 1;
            }

            // Gives 2^n - 1, the largest raw value: 8 bits gives (2 << 7) - 1 = 255. At 32 bits
            // the result wraps to -1, which the uint casts in ReadCoordinates read as 4294967295.
            maxCoordinateValue = (2 << (bitsPerCoordinate - 1)) - 1;
            maxColorComponentValue = (2 << (this.bitsPerComponent - 1)) - 1;

            PdfCosArray decode = cosShading[PdfNames.Decode] as PdfCosArray;

            // Four entries for the x and y ranges plus a min/max pair per component. RGB without
            // functions needs 10 entries, and any colour space with functions needs 6.
            if (decode == null || decode.Length != (4 + colorComponentCount * 2))
            {
                return false;
            }

            minCoordinateRawValue = decode.GetElementAsNumber(0);
            maxCoordinateRawValue = decode.GetElementAsNumber(1);
            minCoordinateRawValue2 = decode.GetElementAsNumber(2);
            maxCoordinateRawValue2 = decode.GetElementAsNumber(3);

            minColorComponentRawValues = new double[colorComponentCount];
            maxColorComponentRawValues = new double[colorComponentCount];

            for (int i = 0; i < colorComponentCount; i++)
            {
                minColorComponentRawValues[i] = decode.GetElementAsNumber(i * 2 + 4);
                maxColorComponentRawValues[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            bitStreamReader = new BitStreamReader(cosShading.DecodedStream);
            bitStreamReader.Init();

            colorSpace = aGraphicShading.ColorSpace;
            functions = aGraphicShading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so a flag is always 0 to 3.
            return bitStreamReader.ReadBits(bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps a raw value linearly onto its Decode range. With 8 bits and a range of 0 to
            // 100, raw 51 gives 51 * 100 / 255 = 20.
            x = minCoordinateRawValue + ((double)(uint)bitStreamReader.ReadBits(this.bitsPerCoordinate) * (maxCoordinateRawValue - minCoordinateRawValue)) / (double)(uint)maxCoordinateValue;
            y = minCoordinateRawValue2 + ((double)(uint)bitStreamReader.ReadBits(this.bitsPerCoordinate) * (maxCoordinateRawValue2 - minCoordinateRawValue2)) / (double)(uint)maxCoordinateValue;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int nColorComps)
        {
            int i;

            double[] components = new double[8];
            for (i = 0; i < this.colorComponentCount; i++)
            {
                components[i] = minColorComponentRawValues[i] + ((double)bitStreamReader.ReadBits(this.bitsPerComponent) * (maxColorComponentRawValues[i] - minColorComponentRawValues[i])) / (double)maxColorComponentValue;
            }

            byte[] rgba = new byte[3];

            // A single function takes the whole input array. With several functions, each one
            // contributes its first output as one component.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // Each function's output gives one colour component.
                double[] results = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    results[i] = functions[i].Calculate(components)[0];
                }
                components = results;
            }

            colorSpace.ConvertToRgb(components, 0, rgba, 0, nColorComps);

            // Conversion yields bytes, which are scaled here to the 0 to 1 range.
            r = (double)rgba[0] / 255;
            g = (double)rgba[1] / 255;
            b = (double)rgba[2] / 255;
        }

        /// <summary>
        /// Reads the flag and then one vertex, maps its point through matrix and fills its colour,
        /// then returns the flag.
        /// </summary>
        internal int AllocateBitmap(RegistryHelper aRegistryHelper, PdfMatrix matrix, int nColorComps)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref aRegistryHelper.x, ref aRegistryHelper.y);
            matrix.TransformPoint(ref aRegistryHelper.x, ref aRegistryHelper.y);
            ReadColor(ref aRegistryHelper.r, ref aRegistryHelper.g, ref aRegistryHelper.b, nColorComps);

            // Skips padding so the next vertex starts on a byte boundary.
            bitStreamReader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertexCount consecutive entries from startIndex, each of which must already exist.
        /// Returns false as soon as data runs out, leaving earlier entries filled and later ones
        /// untouched.
        /// </summary>
        internal bool TestVector(RegistryHelper[] aRegistryHelper, int startIndex, int vertexCount, PdfMatrix matrix, int nColorComps)
        {
            for (int i = startIndex; i < startIndex + vertexCount; i++)
            {
                if (bitStreamReader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref aRegistryHelper[i].x, ref aRegistryHelper[i].y);
                matrix.TransformPoint(ref aRegistryHelper[i].x, ref aRegistryHelper[i].y);
                ReadColor(ref aRegistryHelper[i].r, ref aRegistryHelper[i].g, ref aRegistryHelper[i].b, nColorComps);

                bitStreamReader.ByteAlign();
            }

            return true;
        }
    }
}
