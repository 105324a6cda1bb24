/*
 * Reads shading mesh vertices from the bit-packed data of a shading stream. SymbolResolver is a
 * plain vertex record: after a read, lineSet and colorInitialized hold the transformed x and y,
 * and cancelInitialized, generatorAvailable and firstNames hold red, green and blue in the range 0
 * to 1. FileLayout.BuildAspect must succeed first, because it reads the bit widths and Decode
 * ranges and creates the bit reader. ProcessFunction and FreeDeployment then consume that reader
 * in stream order, and ResolveDeployment reports when it has run out of data.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

using MivaFen.Core;

using MivaFen.Core.Cos;
using MivaFen.Core.Fonts;
using MivaFen.Core.ColorSpaces;
using MivaFen.Core.Compression;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class SymbolResolver
    {
        internal double lineSet;
        internal double colorInitialized;
        internal double cancelInitialized;
        internal double generatorAvailable;
        internal double firstNames;

        public SymbolResolver()
        {

        }
    }

    /// <summary>
    /// Holds the decoding parameters of one shading stream together with the reader positioned in
    /// its data; a later successful BuildAspect replaces both.
    /// </summary>
    internal class FileLayout
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int colorComponentCount;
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

        private BitStreamReader bitReader;

        internal FileLayout()
        {

        }

        internal bool ResolveDeployment => bitReader.NoMoreData;


        /// <summary>
        /// Returns false before creating a reader if the shading is not a stream, a coordinate or
        /// component width is zero, there are more than 8 colour components, or the Decode length
        /// is wrong. Decode needs four coordinate bounds plus a min/max pair per component, so 3
        /// components need 10 entries; with functions only one component is decoded, so 6 entries.
        /// </summary>
        internal bool BuildAspect(GraphicShading shading)
        {
            var cosShading = shading.CosShading as PdfCosStream;
            if (cosShading == null) return false;

            bitsPerCoordinate = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if ((bitsPerCoordinate == 0) || (bitsPerComponent == 0)) return false;


            colorComponentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed 8-element buffer, so wider colour spaces are
            // rejected.
            if (colorComponentCount > 8) return false;
            if (shading.Functions.Length > 0) colorComponentCount = 1;

            // For 32 bits, 1 << 32 wraps in C#, so -1 is stored explicitly. Note that
            // ReadCoordinates reads it unsigned, as 2^32 - 1.
            maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            // Largest raw component value, used as the divisor: 8 bits give 255.
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var decodeArray = cosShading[PdfNames.Decode] as PdfCosArray;
            if ((decodeArray == null) || ((decodeArray.Length != 4 + colorComponentCount * 2))) return false;
            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);
            componentMin = new double[colorComponentCount];
            componentMax = new double[colorComponentCount];
            for (var i = 0; i < colorComponentCount; i++)
            {
                componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            bitReader = new BitStreamReader(cosShading.DecodedStream);
            bitReader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }


        /// <summary>
        /// Keeps only the low two bits of the flag, so the result is 0 to 3.
        /// </summary>
        private int ReadFlag()
        {
            return (int)bitReader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps each raw value linearly onto the Decode range, x before y: with 16 bits and an x
        /// range of 0 to 100, raw 65535 gives 100 and raw 0 gives 0.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {

            x = xMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;

            y = yMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }


        /// <summary>
        /// Decodes colorComponentCount components, passes them through the shading functions when
        /// any exist, converts the result to RGB bytes and scales each byte to 0 to 1;
        /// componentCount is only forwarded to ConvertToRgb.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int componentCount)
        {
            var colorComponents = new double[8];
            for (var i = 0; i < colorComponentCount; i++)
                colorComponents[i] = componentMin[i] + bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;

            var lrgb = new byte[3];
            // A single function gives all components; otherwise each function gives one component.
            if (functions.Length == 1) colorComponents = functions[0].Calculate(colorComponents);
            else if (functions.Length > 1)
            {
                var input = colorComponents;
                colorComponents = new double[functions.Length];
                for (var i = 0; i < functions.Length; i++) colorComponents[i] = functions[i].Calculate(input)[0];
            }
            colorSpace.ConvertToRgb(colorComponents, 0, lrgb, 0, componentCount);
            red = (double)lrgb[0] / 255;
            green = (double)lrgb[1] / 255;
            blue = (double)lrgb[2] / 255;
        }

        /// <summary>
        /// Reads one vertex preceded by its flag, transforms the point by matrix and returns the
        /// flag to the caller.
        /// </summary>
        internal int ProcessFunction(SymbolResolver vertex, PdfMatrix matrix, int componentCount)
        {
            var edgeFlag = ReadFlag();
            ReadCoordinates(ref vertex.lineSet, ref vertex.colorInitialized);
            matrix.TransformPoint(ref vertex.lineSet, ref vertex.colorInitialized);
            ReadColor(ref vertex.cancelInitialized, ref vertex.generatorAvailable, ref vertex.firstNames, componentCount);

            // Skips padding bits so that the next vertex starts on a byte boundary.
            bitReader.ByteAlign();

            return edgeFlag;
        }


        /// <summary>
        /// Reads count vertices without flags into the array from startIndex. Returns false as soon
        /// as the data runs out before a vertex, with earlier entries already overwritten.
        /// </summary>
        internal bool FreeDeployment(SymbolResolver[] vertices, int startIndex, int count, PdfMatrix matrix, int componentCount)
        {

            for (var i = startIndex; i < startIndex + count; i++)
            {
                if (bitReader.NoMoreData) return false;

                ReadCoordinates(ref vertices[i].lineSet, ref vertices[i].colorInitialized);
                matrix.TransformPoint(ref vertices[i].lineSet, ref vertices[i].colorInitialized);

                ReadColor(ref vertices[i].cancelInitialized, ref vertices[i].generatorAvailable, ref vertices[i].firstNames, componentCount);
                bitReader.ByteAlign();
            }
            return true;

        }

    }
}
