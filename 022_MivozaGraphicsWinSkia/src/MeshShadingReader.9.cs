/*
 * Reads vertices of a stream-based mesh shading from its decoded bit stream, turning packed
 * integers into device-space points with RGB colors in 0..1. Initialize must succeed first: it
 * reads the bit widths and Decode ranges from the stream dictionary, opens the bit reader and
 * keeps the color space and functions that every later read shares. ReadVertex reads one vertex
 * and returns its flag, ReadVertices fills a run of vertices without reading flags, and EndOfData
 * reports when the stream is spent.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Skia
{
    internal class MeshShadingReader
    {
        #region Fields

        int bitsPerCoordinate;      // bits per coordinate
        int bitsPerComponent;       // bits per component
        int bitsPerFlag;            // bits per flag
        /// <summary>
        /// Components stored per vertex: the color space's count, or 1 when functions are present,
        /// because the single stored value is then the function input.
        /// </summary>
        int componentCount;         // number of color components
        int maxCoordinateValue;     // max encoded coordinate value

        int maxComponentValue;      // max encoded component value

        double xMin;        // decoded X min
        double xMax;        // decoded X max
        double yMin;        // decoded Y min
        double yMax;        // decoded Y max

        double[] componentMin;      // min component values
        double[] componentMax;      // max component values

        PdfColorSpace colorSpace;
        PdfFunction[] functions;

        BitStreamReader reader;

        #endregion

        #region Methods

        internal MeshShadingReader()
        {
        }

        internal bool EndOfData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate defaults to 0, which the check below rejects.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed 8-slot buffer, so more components are refused.
            if (componentCount > 8)
            {
                return false;
            }

            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // C# masks an int shift count to five bits, so 1 << 32 would give 1. The 32-bit case
            // uses -1 instead, whose bits read as uint.MaxValue in ReadCoordinates. Example: 16
            // bits gives 65535.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode lists x min/max and y min/max, then one min/max pair per component. Three
            // components need 10 numbers, and a function-driven shading with 1 component needs 6.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; ++i)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 whatever BitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Maps 0..max linearly onto the Decode range, and the uint casts keep a 32-bit raw
            // value non-negative. Example: with 16 bits, raw 32768 and Decode 0..100, x is
            // 32768*100/65535 ≈ 50.0008.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int componentIndex;

            double[] components = new double[8];

            for (componentIndex = 0; componentIndex < componentCount; ++componentIndex)
            {
                components[componentIndex] = componentMin[componentIndex] + reader.ReadBits(bitsPerComponent) * (componentMax[componentIndex] - componentMin[componentIndex]) / maxComponentValue;
            }

            byte[] rgb = new byte[3];

            // One function gives all components; an array gives one function per component.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // Each function gets the same decoded input and supplies the first value of its
                // output as one component.
                double[] input = components;
                components = new double[functions.Length];
                for (componentIndex = 0; componentIndex < functions.Length; ++componentIndex)
                {
                    components[componentIndex] = functions[componentIndex].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            // Example: a byte of 128 becomes 128/255 ≈ 0.502.
            red = (double)rgb[0] / 255;
            green = (double)rgb[1] / 255;
            blue = (double)rgb[2] / 255;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
            // Each vertex record is padded to a whole byte, so the next vertex starts on a byte
            // boundary.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[startIndex] through vertices[startIndex + count - 1] without reading
        /// flags. When data runs out it returns false, with earlier entries filled and later ones
        /// untouched.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int startIndex, int count, PdfMatrix matrix, int colorCount)
        {
            for (int index = startIndex; index < startIndex + count; ++index)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
                matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);
                ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, colorCount);
                reader.ByteAlign();
            }

            return true;
        }

        #endregion
    }
}
