/*
 * Reads vertex data from a PDF mesh shading stream. Init takes the bit widths and Decode ranges
 * from the shading's stream dictionary and opens a bit reader over the decoded data. ReadVertex or
 * ReadVertices then pull packed values from that reader. Each vertex is two coordinates, scaled
 * into the Decode range and mapped through the caller's matrix, followed by a color whose
 * components are decoded, optionally passed through the shading's functions and converted to RGB.
 * All reads share one bit reader, so calls consume the stream strictly in order.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
namespace Mivoza.Graphics.Win.Skia
{
    class PdfShadingPathReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// Largest raw coordinate, 2^bits − 1, or -1 for 32 bits so that its uint cast gives
        /// 0xFFFFFFFF.
        /// </summary>
        private int maxCoordinate;
        private int maxComponent;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private MivaFen.Graphics.PdfColorSpace colorSpace;
        private MivaFen.PdfFunctions.PdfFunction[] functions;
        private MivaFen.Core.BitStreamReader reader;

        internal PdfShadingPathReader()
        {

        }

        internal bool NoMoreData { get => reader.NoMoreData; }

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, the color space has
        /// more than 8 components, or Decode lacks exactly 4 + 2·componentCount numbers.
        /// </summary>
        internal bool Init(MivaFen.Rendering.Core.GraphicShading shading)
        {
            var stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0d);
            // Missing keys default to 0 coordinate bits (rejected below), 10 component bits and 1
            // flag bit.
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10d);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1d);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }
            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor unpacks into a fixed 8-slot array, so larger color spaces are rejected.
            if (componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries one parametric value, so Decode holds a single
            // component range.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }
            // A C# shift count of 32 wraps to 0, so 1 << 32 − 1 would be 0; 32 bits is handled
            // separately.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;
            var decodeBottom = stream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
            // Example: RGB without functions needs 4 + 3·2 = 10 numbers, the x range, the y range,
            // then a min/max pair per component.
            if (decodeBottom == null || decodeBottom.Length != 4 + componentCount * 2)
            {
                return false;
            }
            xMin = decodeBottom.GetElementAsNumber(0);
            xMax = decodeBottom.GetElementAsNumber(1);
            yMin = decodeBottom.GetElementAsNumber(2);
            yMax = decodeBottom.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decodeBottom.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decodeBottom.GetElementAsNumber(i * 2 + 5);
            }
            reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 whatever bitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map into Decode: with 8 bits, raw 0 gives xMin and 255 gives xMax; the uint
            // casts keep 32-bit values non-negative.
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinate;
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
        {
            int i;
            double[] array = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                // Same linear decode: with 10 bits and range 0..1, raw 512 gives 512/1023 ≈ 0.5.
                array[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i])) / maxComponent;
            }
            byte[] components = new byte[3];
            if (functions.Length == 1)
            {
                array = functions[0].Calculate(array);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                double[] input = array;
                array = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    // Every function gets the same input and supplies one output component.
                    array[i] = functions[i].Calculate(input)[0];
                }
            }
            // The color space yields 8-bit RGB, scaled to 0..1 below.
            colorSpace.ConvertToRgb(array, 0, components, 0, colorComponentCount);
            red = (double)components[0] / 255.0;
            green = (double)components[1] / 255.0;
            blue = (double)components[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag before the vertex and returns it to the caller.
        /// </summary>
        internal int ReadVertex(ShadingVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int colorComponentCount)
        {
            int result = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, colorComponentCount);
            // Drops the rest of the current byte so the next vertex starts on a byte boundary.
            reader.ByteAlign();
            return result;
        }

        /// <summary>
        /// Reads count flagless vertices into vertices[start] onward; each slot must already hold
        /// an object. Returns false once data runs out, leaving earlier slots filled.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int colorComponentCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, colorComponentCount);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
