/*
 * Reads vertices out of a packed PDF mesh shading stream and stores each as a transformed point
 * with an RGB color in 0..1 in a MeshVertex. Initialize must succeed first: it reads the bit
 * widths and Decode ranges from the shading dictionary and opens the bit reader that all later
 * reads share. ReadVertex reads a flag, the coordinates and the color for one vertex, while
 * ReadVertices fills a run of vertices without reading flags. Both realign to a byte boundary
 * after each vertex.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class MeshVertex
    {
        internal double X;
        internal double Y;
        internal double R;
        internal double G;
        internal double B;
    }

    internal class MeshShadingReader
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
        private MivaFen.PdfFunctions.PdfFunction[] functions;
        private MivaFen.Core.BitStreamReader bitReader;

        internal bool NoMoreData
        {
            get { return bitReader.NoMoreData; }
        }

        /// <summary>
        /// Returns false, leaving the reader unusable, when the shading is not a stream, a
        /// coordinate or component width is zero, the color space has more than 8 components, or
        /// Decode does not hold exactly 4 + 2 × component-count numbers.
        /// </summary>
        internal bool Initialize(GraphicShading shading)
        {
            MivaFen.Core.Cos.PdfCosStream cosShading = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;

            if (cosShading == null)
                return false;

            bitsPerCoordinate = (int) cosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int) cosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int) cosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);

            if ((bitsPerCoordinate == 0) || (bitsPerComponent == 0))
                return false;

            colorComponentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed 8-element buffer, so larger color spaces are rejected
            // here.
            if (colorComponentCount > 8)
                return false;

            // When functions are present, each vertex carries a single value that the functions
            // expand, instead of full color components.
            if (shading.Functions.Length != 0)
                colorComponentCount = 1;

            // For 32-bit coordinates the maximum is stored as -1, which the uint casts in
            // ReadCoordinates turn into 4294967295; other widths use 2^n − 1.
            maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);

            maxComponentValue = (1 << bitsPerComponent) - 1;

            var decode = cosShading[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;

            if ((decode == null) || (decode.Length != (4 + colorComponentCount * 2)))
                return false;

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            componentMin = new double[colorComponentCount];
            componentMax = new double[colorComponentCount];

            for (int i = 0; i < colorComponentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber((i * 2) + 4);
                componentMax[i] = decode.GetElementAsNumber((i * 2) + 5);
            }

            bitReader = new MivaFen.Core.BitStreamReader(cosShading.DecodedStream);
            bitReader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept, so the result is always 0 to 3.
            return bitReader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Each raw value is scaled linearly into its Decode range. For example, with 8 bits
            // (maximum 255) and an x range of 0 to 100, a raw 128 becomes about 50.2.
            x = xMin + ((uint) bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint) maxCoordinateValue);
            y = yMin + ((uint) bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint) maxCoordinateValue);
        }

        private void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            int i;
            double[] components = new double[8];

            for (i = 0; i < colorComponentCount; i++)
                components[i] = componentMin[i] + (bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue);

            var colorBytes = new byte[3];

            // One function gives all components; an array gives one function per component. The
            // output replaces the raw components.
            if (functions.Length == 1)
                components = functions[0].Calculate(components);
            else if (functions.Length != 0)
            {
                var input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                    components[i] = functions[i].Calculate(input)[0];
            }

            // count is passed through to the color space, and the resulting bytes are divided by
            // 255 to give 0..1.
            colorSpace.ConvertToRgb(components, 0, colorBytes, 0, count);
            r = colorBytes[0] / 255.0;
            g = colorBytes[1] / 255.0;
            b = colorBytes[2] / 255.0;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, count);
            bitReader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Stops and returns false as soon as the stream runs out, leaving the vertices read so far
        /// filled in. Every entry in the range must already hold a MeshVertex.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (bitReader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, count);
                bitReader.ByteAlign();
            }
            return true;
        }
    }
}
