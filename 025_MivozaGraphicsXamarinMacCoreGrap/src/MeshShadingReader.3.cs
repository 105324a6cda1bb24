/*
 * Reads vertices of a PDF mesh shading from its bit-packed stream. Init has to return true before
 * any read; it takes the bit widths, the component count, the Decode ranges, the color space and
 * the functions from the shading, then opens a BitStreamReader on the decoded stream. Each vertex
 * is read as two coordinates scaled into the Decode ranges and mapped through the given matrix,
 * then color components scaled the same way, passed through any functions, and converted to RGB in
 * 0 to 1. The reader then moves to the next byte boundary. ReadVertex reads a leading flag first,
 * while ReadVertices reads runs of vertices that have no flags.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    using MivaFen.Rendering.Core;

    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;

    internal class MeshShadingReader
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        /// <summary>
        /// For 32-bit coordinates this is -1, which the uint cast in ReadCoordinates turns into
        /// 0xFFFFFFFF, so the shift by 32 is never done.
        /// </summary>
        int maxCoordinateValue;
        int maxComponentValue;
        double xMin;
        double xMax;
        double yMin;
        double yMax;
        double[] componentMin;
        double[] componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Init(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            // Missing keys fall back to 0 bits for coordinates (rejected just below), 10 bits for
            // components and 1 bit for the flag.
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor keeps components in a fixed 8-entry buffer, so color spaces with more
            // components are rejected.
            if (componentCount > 8)
            {
                return false;
            }

            if (shading.Functions.Length != 0)
            {
                // With functions, each vertex carries one parametric value instead of full color
                // components.
                componentCount = 1;
            }

            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var cosDecode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode must hold an x range, a y range and one range per component, for example 4 +
            // 3 * 2 = 10 entries for RGB without functions.
            if (cosDecode == null || cosDecode.Length != 4 + componentCount * 2)
            {
                return false;
            }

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

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;

            functions = shading.Functions;

            return true;
        }

        int ReadFlag()
        {
            // Only the low two bits are kept, so flags fall in 0 to 3 whatever bitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly from 0..maxCoordinateValue into xMin..xMax. Example:
            // with 8 bits (max 255) and x range 0 to 100, a raw value of 51 gives 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            int i;
            double[] colorComponents = new double[8];

            for (i = 0; i < this.componentCount; i++)
            {
                // Components scale the same way as coordinates, from 0..maxComponentValue into
                // each component's Decode range.
                colorComponents[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            byte[] color = new byte[3];

            if (functions.Length == 1)
            {
                colorComponents = functions[0].Calculate(colorComponents);
            }
            else if (functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one.
                double[] input = colorComponents;
                colorComponents = new double[8];
                for (i = 0; i < functions.Length; i++)
                    colorComponents[i] = functions[i].Calculate(input)[0];
            }

            // ConvertToRgb writes 0 to 255 bytes, which are divided by 255 below to give 0 to 1.
            colorSpace.ConvertToRgb(colorComponents, 0, color, 0, count);

            r = color[0] / 255.0;
            g = color[1] / 255.0;
            b = color[2] / 255.0;
        }

        /// <summary>
        /// Returns the vertex's flag after filling the vertex in place.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, count);
            // Every vertex starts on a byte boundary, so leftover bits after the color are
            // skipped.
            reader.ByteAlign();
            return flag;
        }

        internal bool ReadVertices(MeshVertex[] vertices, int first, int count, PdfMatrix matrix, int colorCount)
        {
            // Returns false as soon as data runs out; vertices read before that stay filled, and
            // the rest are left as they were.
            for (int i = first; i < first + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                // MeshVertex is a class, so filling this local updates the array element, which
                // must already be a non-null object.
                MeshVertex vertex = vertices[i];

                ReadCoordinates(ref vertex.X, ref vertex.Y);
                matrix.TransformPoint(ref vertex.X, ref vertex.Y);
                ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, colorCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
