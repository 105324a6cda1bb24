/*
 * Decodes vertex records from a PDF mesh shading stream into transformed points with RGB colors.
 * IncreaseSelection must be called first and return true, because it reads the bit widths and
 * Decode ranges and creates the reader that every other member uses. After that, DisposeSymbol
 * reads one vertex preceded by its flag, UpdateTemplate reads a run of vertices without flags, and
 * OrderEditor reports when the data is used up. Each vertex color is passed through the shading
 * functions, if any, and then converted by the color space.
 */
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia
{
    internal class RegistryTree
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;

        uint maxCoordinateValue;
        uint maxComponentValue;

        double minX;
        double maxX;
        double minY;
        double maxY;

        double[] componentMin;
        double[] componentMax;

        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        internal RegistryTree()
        {
        }

        internal bool OrderEditor
        {
            get { return reader.NoMoreData; }
        }

        internal bool IncreaseSelection(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;

            // A missing BitsPerCoordinate defaults to 0 and is rejected below.
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            // More than 8 components would not fit the fixed 8-slot buffer in ReadColor.
            if (componentCount > 8)
                return false;

            // When functions are present, each vertex carries a single input value instead of full
            // color components.
            if (shading.Functions.Length > 0)
                componentCount = 1;

            // 32 is handled separately because C# masks an int shift count to 5 bits, so 1 << 32
            // would be 1 and the maximum would come out as 0.
            maxCoordinateValue = bitsPerCoordinate == 32 ? uint.MaxValue : (uint)((1 << bitsPerCoordinate) - 1);
            maxComponentValue = (uint)((1 << bitsPerComponent) - 1);

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x range, the y range, then one min/max pair per component; an RGB
            // shading without functions needs 4 + 2 * 3 = 10 numbers.
            if (decode == null || decode.Length != 4 + 2 * componentCount)
                return false;

            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);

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

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag ranges from 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 0x3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map of the raw code onto the Decode range: with 16-bit coordinates and an x
            // range of 0..1000, a raw value of 32768 gives about 500.008. The uint cast keeps a
            // 32-bit code with its top bit set positive.
            x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / maxCoordinateValue;
            y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;
            double[] v = new double[8];

            for (i = 0; i < componentCount; i++)
                v[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;

            byte[] colorsRgb = new byte[3];

            // One function gives all component values; an array gives one function per component.
            if (functions.Length == 1)
                v = functions[0].Calculate(v);
            else if (functions.Length > 0)
            {
                double[] input = v;
                v = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                    v[i] = functions[i].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(v, 0, colorsRgb, 0, colorCount);

            // ConvertToRgb yields bytes from 0 to 255; dividing by 255 puts each channel in 0..1.
            red = colorsRgb[0] / 255d;
            green = colorsRgb[1] / 255d;
            blue = colorsRgb[2] / 255d;
        }

        internal int DisposeSymbol(AssistantResolver point, PdfMatrix matrix, int colorCount)
        {
            int isLastPoint = ReadFlag();
            ReadCoordinates(ref point.lastFont, ref point.lastPath);
            matrix.TransformPoint(ref point.lastFont, ref point.lastPath);
            ReadColor(ref point.wrapperCount, ref point.propStoreHeader, ref point.handlerHandle, colorCount);

            // Skips leftover bits so the next vertex record starts on a byte boundary.
            reader.ByteAlign();

            return isLastPoint;
        }

        internal bool UpdateTemplate(AssistantResolver[] vertexes, int index, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = index; i < index + count; i++)
            {
                // Running out of data ends the run early; vertices before i keep their new values
                // and the rest are left untouched.
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertexes[i].lastFont, ref vertexes[i].lastPath);
                matrix.TransformPoint(ref vertexes[i].lastFont, ref vertexes[i].lastPath);
                ReadColor(ref vertexes[i].wrapperCount, ref vertexes[i].propStoreHeader, ref vertexes[i].handlerHandle, colorCount);

                reader.ByteAlign();
            }
            return true;
        }
    }

    internal class AssistantResolver
    {
        public AssistantResolver()
        {
        }

        /// <summary>
        /// lastFont and lastPath receive a vertex's transformed x and y; wrapperCount,
        /// propStoreHeader and handlerHandle receive its red, green and blue in 0..1.
        /// </summary>
        internal double lastFont;
        internal double lastPath;
        internal double wrapperCount;
        internal double propStoreHeader;
        internal double handlerHandle;
    }
}
