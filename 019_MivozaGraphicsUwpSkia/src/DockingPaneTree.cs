/*
 * Decodes the packed vertex stream of a PDF mesh shading into transformed positions and RGB
 * colors. ReduceStore reads the stream dictionary's bit widths and Decode array into fields and
 * opens a bit reader over the decoded data. It must return true before any other member is used,
 * because bitReader is set only there. AllocateComponent then reads one vertex with its flag, and
 * PublishTeltanex reads a run of vertices without flags. Both transform each point by the given
 * matrix and byte-align after every vertex, while HideTreeNode reports when the data is used up.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class DockingPaneTree
    {
        /// <summary>
        /// The two max values are the largest raw integers for the coordinate and component widths,
        /// and they are the divisors when raw values are mapped onto Decode ranges.
        /// </summary>
        private int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, coordinateMaxValue, componentMaxValue;
        private double xMin, xMax, yMin, yMax;
        private double[] decodeMin, decodeMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        /// <summary>
        /// Reads through bitReader, so ReduceStore must have succeeded first.
        /// </summary>
        internal bool HideTreeNode { get { return bitReader.NoMoreData; } }

        private BitStreamReader bitReader;

        internal bool ReduceStore(GraphicShading graphicShading)
        {
            // read shading parameters.
            var cosStream = graphicShading.CosShading as PdfCosStream;

            if (cosStream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate yields 0, which the check below rejects;
            // BitsPerComponent defaults to 10 and BitsPerFlag to 1.
            this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = graphicShading.ColorSpace.ColorComponentCount;

            // This cap matches the fixed eight-slot buffer that ReadColor decodes into.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one input value for them instead of full color
            // components, so Decode then needs only one pair for color.
            if (graphicShading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // For 8 bits this is 255; for 32 the shift cannot produce the maximum, so -1 is
            // stored, which ReadCoordinates casts to uint as 4294967295.
            this.coordinateMaxValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.componentMaxValue = (1 << this.bitsPerComponent) - 1;

            var decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;

            // Expected length is one pair each for x and y plus one pair per component, e.g. 10
            // for three components or 6 when functions are used.
            if (decodeArray == null || decodeArray.Length != 4 + this.componentCount * 2)
            {
                return false;
            }

            this.xMin = decodeArray.GetElementAsNumber(0);
            this.xMax = decodeArray.GetElementAsNumber(1);
            this.yMin = decodeArray.GetElementAsNumber(2);
            this.yMax = decodeArray.GetElementAsNumber(3);

            this.decodeMin = new double[this.componentCount];
            this.decodeMax = new double[this.componentCount];

            for (var i = 0; i < this.componentCount; i++)
            {
                this.decodeMin[i] = decodeArray.GetElementAsNumber((i * 2) + 4);
                this.decodeMax[i] = decodeArray.GetElementAsNumber((i * 2) + 5);
            }

            this.bitReader = new BitStreamReader(cosStream.DecodedStream);
            this.bitReader.Init();

            this.colorSpace = graphicShading.ColorSpace;
            this.functions = graphicShading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept, so a raw 6 yields 2.
            return this.bitReader.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw integer linearly onto the Decode range: with 8 bits, xMin 0 and xMax
            // 100, a raw 51 gives 51*100/255 = 20; the uint casts keep 32-bit raw values
            // non-negative.
            x = this.xMin + ((uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin)) / (uint)this.coordinateMaxValue;
            y = this.yMin + ((uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin)) / (uint)this.coordinateMaxValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int pixelFormat)
        {
            int i;
            // Eight slots match the cap in ReduceStore; unused slots stay 0 and are passed to a
            // single function along with the rest.
            var coordinate = new double[8];

            for (i = 0; i < this.componentCount; i++)
            {
                // Same linear mapping as coordinates, onto this component's Decode pair.
                coordinate[i] = this.decodeMin[i] + (this.bitReader.ReadBits(this.bitsPerComponent) * (this.decodeMax[i] - this.decodeMin[i])) / this.componentMaxValue;
            }

            var rgb = new byte[3];

            // A single function gives all components; otherwise each function gives one component.
            if (this.functions.Length == 1)
            {
                coordinate = this.functions[0].Calculate(coordinate);
            }
            else if (this.functions.Length > 1)
            {
                var outputs = new double[this.functions.Length];
                for (i = 0; i < this.functions.Length; i++)
                {
                    outputs[i] = this.functions[i].Calculate(coordinate)[0];
                }
                coordinate = outputs;
            }

            // ConvertToRgb fills three bytes, which are scaled to 0..1 below, so 255 becomes 1.0.
            this.colorSpace.ConvertToRgb(coordinate, 0, rgb, 0, pixelFormat);

            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }
        
        internal int AllocateComponent(TextFileType pixel, PdfMatrix matrix, int pixelFormat)
        {
            // The read order is flag, then x and y, then the color components.
            var flag = ReadFlag();

            ReadCoordinates(ref pixel.dataHeader, ref pixel.wrapperSet);
            matrix.TransformPoint(ref pixel.dataHeader, ref pixel.wrapperSet);

            ReadColor(ref pixel.variableHandle, ref pixel.firstLine, ref pixel.keywordsHeader, pixelFormat);
            // Skips the bits left in the current byte so the next vertex starts on a byte
            // boundary.
            bitReader.ByteAlign();

            return flag;
        }

        internal bool PublishTeltanex(TextFileType[] pixel, int pixelIndex, int pixelCount, PdfMatrix matrix, int pixelFormat)
        {
            // Fills slots pixelIndex through pixelIndex+pixelCount-1 without reading flags; if
            // data ends early it returns false, and the slots already read keep their new values.
            for (var i = pixelIndex; i < pixelIndex + pixelCount; i++)
            {
                if (bitReader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref pixel[i].dataHeader, ref pixel[i].wrapperSet);
                matrix.TransformPoint(ref pixel[i].dataHeader, ref pixel[i].wrapperSet);

                ReadColor(ref pixel[i].variableHandle, ref pixel[i].firstLine, ref pixel[i].keywordsHeader, pixelFormat);
                bitReader.ByteAlign();
            }

            return true;
        }
    }
}
