/*
 * Decodes the packed vertex data of a PDF mesh shading stream into device-space points with RGB
 * colours. SelectTeltanex must run first and succeed. It checks the bit widths and the Decode
 * array, keeps the colour space and functions, and opens the bit reader that the other methods
 * share. After that, SaveSymbol reads one vertex that starts with a flag, and SplitTextFile reads
 * a run of vertices without flags. Both decode coordinates, transform them by the matrix and
 * convert the colour. ChangeStore reports when the stream is used up.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    class ComponentStack
    {
        /// <summary>
        /// Bit widths come from the stream dictionary; the two max values are 2^bits - 1 and scale
        /// raw integers into their Decode ranges.
        /// </summary>
        private int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, coordinateMaxValue, componentMaxValue;
        private double xMin, xMax, yMin, yMax;
        private double[] componentMin, componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private Core.BitStreamReader bitReader;

        /// <summary>
        /// Meaningful only after SelectTeltanex has succeeded, since the reader is created there.
        /// </summary>
        internal bool ChangeStore => bitReader.NoMoreData;

        /// <summary>
        /// Returns false without reading any vertex data when the shading is not a stream, a bit
        /// width is out of range, the colour space has more than 8 components, or the Decode array
        /// has the wrong length; fields set before the failing check keep their new values.
        /// </summary>
        internal bool SelectTeltanex(GraphicShading shading)
        {
            var shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;

            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate < 1 || bitsPerCoordinate > 32)
                return false;
            if (bitsPerComponent < 1 || bitsPerComponent > 16)
                return false;
            if (bitsPerFlag < 0 || bitsPerFlag > 32)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
                return false;

            // With functions, each vertex carries one parametric value that the functions map to
            // colour, so Decode holds a single colour range after x and y.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // At 32 bits the shift overflows, so -1 is stored; read as unsigned it is the 32-bit
            // maximum. Example: 8 bits gives 255.
            coordinateMaxValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMaxValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Example: an RGB space without functions needs 4 + 3 * 2 = 10 entries; with functions
            // it needs 4 + 2 = 6.
            if (decodeArray == null || decodeArray.Length != (4 + componentCount * 2))
                return false;

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            bitReader = new Core.BitStreamReader(shadingStream.DecodedStream);
            bitReader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits survive, so the returned flag is always 0 to 3 whatever
            // BitsPerFlag is.
            var flag = bitReader.ReadBits(bitsPerFlag) & 3;
            return flag;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // The raw value maps linearly onto the Decode range, e.g. 8 bits with x range 0..612:
            // raw 0 gives 0, 255 gives 612, 128 gives 307.2; the uint casts keep 32-bit raw values
            // above int.MaxValue positive.
            x = xMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMaxValue;
            y = yMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMaxValue;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int colorComponentCount)
        {
            int i;
            // Sized 8 because SelectTeltanex rejects colour spaces with more components.
            var decodedComponent = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                // Example: 8 bits with range 0..1, raw 51 decodes to 51 / 255 = 0.2.
                decodedComponent[i] = componentMin[i] + bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / componentMaxValue;
            }

            var rgb = new byte[3];
            // Several functions each give their first output as one colour component; a single
            // function maps the value to all components; with none, the decoded components go
            // straight to the colour space.
            if (functions.Length > 1)
            {
                var outputs = new double[8];
                for (i = 0; i < functions.Length; i++)
                    outputs[i] = functions[i].Calculate(decodedComponent)[0];
                decodedComponent = outputs;
            }
            else if (functions.Length > 0)
                decodedComponent = functions[0].Calculate(decodedComponent);
            // ConvertToRgb fills bytes 0..255, which are then scaled to 0..1.
            colorSpace.ConvertToRgb(decodedComponent, 0, rgb, 0, colorComponentCount);
            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        internal int SaveSymbol(SelectionConverter vertex, PdfMatrix matrix, int colorComponentCount)
        {
            // Reads in the packed order flag, x, y, colour; ByteAlign drops leftover bits so the
            // next vertex starts on a byte boundary.
            var flag = ReadFlag();
            ReadCoordinates(ref vertex.timerList, ref vertex.reasonLength);
            matrix.TransformPoint(ref vertex.timerList, ref vertex.reasonLength);
            ReadColor(ref vertex.categoryAvailable, ref vertex.nameSet, ref vertex.previousUri, colorComponentCount);
            bitReader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices startIndex to startIndex + count - 1 without reading flags; the elements
        /// must already exist. Returns false at the first vertex with no data left, keeping earlier
        /// vertices and leaving later ones untouched.
        /// </summary>
        internal bool SplitTextFile(SelectionConverter[] vertices, int startIndex, int count, PdfMatrix matrix, int colorComponentCount)
        {
            for (int i = startIndex; i < startIndex + count; i++)
            {
                if (bitReader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].timerList, ref vertices[i].reasonLength);
                matrix.TransformPoint(ref vertices[i].timerList, ref vertices[i].reasonLength);
                ReadColor(ref vertices[i].categoryAvailable, ref vertices[i].nameSet, ref vertices[i].previousUri, colorComponentCount);
                bitReader.ByteAlign();
            }
            return true;
        }
    }
}
