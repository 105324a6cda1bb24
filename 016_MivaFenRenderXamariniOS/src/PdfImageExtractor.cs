/*
 * Decodes vertices of a PDF mesh shading from its bit-packed stream, turning each into a
 * page-space point with an RGB colour. Initialize must succeed first, since it reads the bit
 * widths and Decode ranges, picks the colour path and opens the bit reader that the read methods
 * share. ReadVertex reads a flag, two coordinates and the colour components, then skips to the
 * next byte boundary. ReadVertices reads the same fields without a flag into a slice of an array.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MeshVertex
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }
    internal class FreeFormMeshReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// All-ones raw values for each width map to the Decode maximum; with 32 coordinate bits
        /// this is -1, which reads as 4294967295 once cast to uint.
        /// </summary>
        private int coordinateMaxValue;
        private int componentMaxValue;

        private double minX;
        private double maxX;
        private double minY;
        private double maxY;
        private double[] componentMin;
        private double[] componentMax;

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private MivaFen.Core.BitStreamReader bitReader;

        /// <summary>
        /// Reports whether the shared bit reader has run out of data, so callers can stop before
        /// reading a partial vertex.
        /// </summary>
        internal bool EndOfData => bitReader.NoMoreData;

        /// <summary>
        /// Returns false if the shading is not a stream, if a bit width is out of range, if there
        /// are more than eight components, or if Decode has the wrong length; the fields are then
        /// left partly set.
        /// </summary>
        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream baseStream = shading.CosShading as PdfCosStream;
            if ((object)baseStream == null)
            {
                return false;
            }
            bitsPerCoordinate = (int)baseStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int)baseStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int)baseStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if ((bitsPerCoordinate <= 0) | (bitsPerCoordinate > 32) | (bitsPerComponent <= 0) | (bitsPerComponent > 31) | (bitsPerFlag < 0) | (bitsPerFlag > 32))
            {
                return false;
            }
            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
            {
                return false;
            }
            if (shading.Functions.Length != 0)
            {
                // With functions, each vertex holds one parametric value instead of colour-space
                // components.
                componentCount = 1;
            }
            coordinateMaxValue = ((bitsPerCoordinate == 32) ? (-1) : ((1 << bitsPerCoordinate) - 1));
            componentMaxValue = (1 << bitsPerComponent) - 1;
            // Decode holds x and y ranges and then one range per component: three components need
            // 10 numbers, and one parametric value needs 6.
            if (!(baseStream[PdfNames.Decode] is PdfCosArray pdfCosArray) || pdfCosArray.Length != 4 + componentCount * 2)
            {
                return false;
            }
            minX = pdfCosArray.GetElementAsNumber(0);
            maxX = pdfCosArray.GetElementAsNumber(1);
            minY = pdfCosArray.GetElementAsNumber(2);
            maxY = pdfCosArray.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
            }
            bitReader = new MivaFen.Core.BitStreamReader(baseStream.DecodedStream);
            bitReader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3.
            return bitReader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly into the Decode range: with 8 bits, raw 128 and x range
            // 0 to 510 gives 128 × 510 / 255 = 256.
            x = minX + (double)(uint)bitReader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (double)(uint)coordinateMaxValue;
            y = minY + (double)(uint)bitReader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (double)(uint)coordinateMaxValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int conversionArgument)
        {
            // Eight slots suffice because Initialize rejects more than eight components.
            var value = new double[8];
            for (int i = 0; i < componentCount; i++)
            {
                // With the default 10 bits, raw 1023 gives the component maximum and raw 0 gives
                // the minimum.
                value[i] = componentMin[i] + (double)bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / (double)componentMaxValue;
            }
            var array = new byte[3];
            if (functions.Length == 1)
            {
                // A single function yields all color components.
                value = functions[0].Calculate(value);
            }
            else if (functions.Length > 1)
            {
                // One function per color component, each giving one output.
                var input = value;
                // Keeps at least eight slots for the conversion, one output per function.
                value = new double[functions.Length > 8 ? functions.Length : 8];
                for (int i = 0; i < functions.Length; i++)
                {
                    value[i] = functions[i].Calculate(input)[0];
                }
            }
            colorSpace.ConvertToRgb(value, 0, array, 0, conversionArgument);
            // Scales each RGB byte to the range 0 to 1.
            red = (double)((int)array[0] & 0xFF) / 255.0;
            green = (double)((int)array[1] & 0xFF) / 255.0;
            blue = (double)((int)array[2] & 0xFF) / 255.0;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int conversionArgument)
        {
            int result = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, conversionArgument);
            // Skips to the next byte boundary so the next read starts on a whole byte.
            bitReader.ByteAlign();
            return result;
        }

        /// <summary>
        /// Returns false when data runs out before count vertices; vertices already read keep their
        /// values. Every array entry in the range must already exist.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int conversionArgument)
        {
            for (int i = start; i < start + count; i++)
            {
                if (bitReader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, conversionArgument);
                bitReader.ByteAlign();
            }
            return true;
        }
    }
}
