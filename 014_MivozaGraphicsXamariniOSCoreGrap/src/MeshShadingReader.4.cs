/*
 * Decodes the packed vertex data of a PDF mesh shading stream. Init reads the bit widths, the
 * Decode ranges, the color space and the functions from the shading's stream dictionary and opens
 * a bit reader on the decoded stream, and it must succeed before any read. ReadVertex and
 * ReadVertices then read coordinate and color bits, scale them into the Decode ranges, map the
 * points through a caller-given matrix, convert the colors to RGB in 0..1 and realign to a byte
 * boundary after each vertex. EndOfData lets callers stop when the stream runs out.
 */
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class MeshShadingReader
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

        private int maxCoordinate;


        private int maxComponent;

        private double xMin;

        private double xMax;

        private double yMin;

        private double yMax;

        private double[] componentMin;

        private double[] componentMax;

        // Colorspace
        private PdfColorSpace colorSpace;

        // functions in the colorspace
        private PdfFunction[] functions;

        private MivaFen.Core.BitStreamReader bitReader;

        internal MeshShadingReader()
        {
        }

        internal bool EndOfData
        {
            get
            {
                return bitReader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, with some fields already set, when the shading is not a stream,
        /// BitsPerCoordinate is missing or zero, BitsPerComponent is zero, the color space has more
        /// than 8 components, or Decode is missing or has the wrong length. When absent,
        /// BitsPerComponent defaults to 10 and BitsPerFlag to 1.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream o = shading.CosShading as PdfCosStream;
            if (o == null)
                return false;

            bitsPerCoordinate = (int)o.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int)o.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int)o.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
                return false;

            // When there are functions, each vertex carries one value, which ReadColor passes
            // through the last function, so Decode then needs only one range pair.
            if (shading.Functions.Length != 0)
                componentCount = 1;

            // 1 << 32 cannot be formed in an int, so -1 is stored; ReadCoordinates casts it to
            // uint, which gives 4294967295. With 8 bits, the value is 255.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray arr = o[PdfNames.Decode] as PdfCosArray;
            // Decode holds x min and max, then y min and max, then one min/max pair per component,
            // so 3 components need 10 numbers.
            if (arr == null || arr.Length != 4 + componentCount * 2)
                return false;

            xMin = arr.GetElementAsNumber(0);
            xMax = arr.GetElementAsNumber(1);

            yMin = arr.GetElementAsNumber(2);
            yMax = arr.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; ++i)
            {
                componentMin[i] = arr.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = arr.GetElementAsNumber(i * 2 + 5);
            }

            bitReader = new MivaFen.Core.BitStreamReader(o.DecodedStream);
            bitReader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Only the low two bits of the flag are kept, so a raw 6 read with a wider BitsPerFlag
        /// gives 2.
        /// </summary>
        private int ReadFlag()
        {
            return bitReader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Raw values are scaled linearly into the range, x before y. With 8 bits and an x range of
        /// 0..100, a raw 255 gives 100 and a raw 51 gives 20.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + ((uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate);
            y = yMin + ((uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate);
        }

        /// <summary>
        /// Components are scaled into their Decode ranges in an 8-slot buffer, which Init's cap of
        /// 8 keeps large enough. When there are functions, the last one is applied, and the result
        /// is converted to 8-bit RGB and divided by 255, so each channel ends up in 0..1. count is
        /// passed on to ConvertToRgb.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            double[] colors = new double[8];
            for (i = 0; i < componentCount; ++i)
            {
                colors[i] = componentMin[i] + (bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent);
            }

            byte[] rgb = new byte[3];
            if (functions.Length != 0)
                colors = functions[functions.Length - 1].Calculate(colors);

            colorSpace.ConvertToRgb(colors, 0, rgb, 0, count);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads the edge flag first and returns it; the given vertex object is filled in place.
        /// </summary>
        internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, count);
            bitReader.ByteAlign(); // byte align lookahead
            return flag;
        }

        /// <summary>
        /// Reads vertexCount vertices without flags into vertices from start onward. It returns
        /// false as soon as the data ends before a vertex, with earlier entries already filled. The
        /// array entries must already exist, because their fields are written through them.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + vertexCount; ++i)
            {
                if (bitReader.NoMoreData)
                    return false;
                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, count);
                bitReader.ByteAlign(); // byte align lookahead
            }
            return true;
        }
    }
}
