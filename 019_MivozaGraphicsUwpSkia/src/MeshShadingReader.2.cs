/*
 * Decodes the packed vertex stream of a PDF mesh shading into positioned, RGB-coloured vertices.
 * Init reads the bit widths and the Decode array from the shading's stream dictionary and opens a
 * bit reader over the decoded stream data. It must return true before any other member is used.
 * ReadVertex and ReadVertices then consume the stream in order, one vertex at a time. Each
 * vertex's raw coordinates are scaled into the Decode ranges and transformed by the caller's
 * matrix. Its colour passes through the shading functions, if any, and then through the colour
 * space into 0..1 RGB.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// Largest raw coordinate value, used as the divisor when scaling. For 32-bit coordinates
        /// it holds -1, which the uint cast in ReadCoordinates turns into 4294967295.
        /// </summary>
        private int maxCoordinate;
        private int maxComponent;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader reader;

        /// <summary>
        /// Valid only after a successful Init, because the reader is created there.
        /// </summary>
        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal MeshShadingReader()
        {

        }

        /// <summary>
        /// Returns false and leaves the reader unset in these cases: the shading is not a stream,
        /// the coordinate or component width is zero, the colour space has more than 8 components,
        /// or the Decode array is missing or has the wrong length.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false;

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if ((bitsPerCoordinate == 0) || (bitsPerComponent == 0))
                return false;
            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
                return false;

            // When functions are present, each vertex carries a single parametric value instead of
            // a full colour, so only one decode range is read for colour.
            if (shading.Functions.Length != 0)
                componentCount = 1;

            // In C#, an int shift count is masked to 5 bits, so 1 << 32 would yield 1; the 32-bit
            // case is special-cased for that reason.
            maxCoordinate = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // The Decode array holds x and y ranges plus one pair per component. For example, 3
            // components need 4 + 6 = 10 entries, and one parametric value needs 6.
            if ((decode == null) || (decode.Length != 4 + componentCount * 2))
                return false;

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int index = 0; index < componentCount; index++)
            {
                componentMin[index] = decode.GetElementAsNumber(index * 2 + 4);
                componentMax[index] = decode.GetElementAsNumber(index * 2 + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return (int)(reader.ReadBits(bitsPerFlag) & 3);
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // For example, with 8-bit coordinates, maxCoordinate is 255 and the range is 0..100,
            // so a raw value of 51 maps to 51 * 100 / 255 = 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int conversionMode)
        {
            int index;
            // Sized to the 8-component limit enforced in Init. Slots past componentCount stay
            // zero.
            double[] components = new double[8];
            for (index = 0; index < componentCount; index++)
                components[index] = componentMin[index] + (reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponent);

            byte[] rgb = new byte[3];
            // A single function gives all components; otherwise each function gives one component.
            if (functions.Length == 1)
                components = functions[0].Calculate(components);
            else if (functions.Length > 1)
            {
                double[] outputs = new double[functions.Length];
                for (index = 0; index < functions.Length; index++)
                    outputs[index] = functions[index].Calculate(components)[0];
                components = outputs;
            }
            // The colour space writes 0..255 bytes, which are divided by 255 to give the 0..1
            // channels stored in the vertex.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// The fields are read in the order flag, coordinates, colour. The flag is returned so the
        /// caller can decide how this vertex joins the previous ones.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int conversionMode)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, conversionMode);
            // Remaining bits are discarded so that the next vertex starts on a byte boundary.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] without reading any flags.
        /// Each slot must already hold a MeshVertex. Returns false as soon as the data runs out,
        /// leaving the slots read so far filled.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int conversionMode)
        {
            for (int index = start; index < start + count; index++)
            {
                if (reader.NoMoreData)
                    return false;
                ReadCoordinates(ref vertices[index].x, ref vertices[index].y);
                matrix.TransformPoint(ref vertices[index].x, ref vertices[index].y);
                ReadColor(ref vertices[index].red, ref vertices[index].green, ref vertices[index].blue, conversionMode);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
