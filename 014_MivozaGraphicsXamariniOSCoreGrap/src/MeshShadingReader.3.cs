/*
 * Reads the vertices of a PDF mesh shading bit by bit from its decoded stream. Init must run
 * first: it reads the bit widths and Decode ranges from the shading dictionary and creates the
 * BitStreamReader that NoMoreData, ReadVertex and ReadVertices share. Each vertex has an optional
 * flag, two coordinates scaled into the Decode range and transformed by a matrix, and color
 * components. The components are scaled, passed through the shading's function if it has one, and
 * converted to RGB values from 0 to 1. After each vertex the reader moves to the next byte
 * boundary.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// These are the largest raw values for the two bit widths, used to scale raw values into
        /// the Decode ranges. For 32-bit coordinates the value is -1, which read as uint is
        /// 4294967295.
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

        internal MeshShadingReader()
        {

        }

        /// <summary>
        /// Valid only after Init has returned true, because Init is where reader is set.
        /// </summary>
        internal bool NoMoreData { get { return reader.NoMoreData; } }

        internal bool Init(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;

            if (stream == null) return false;

            // A missing BitsPerCoordinate defaults to 0, which makes Init return false;
            // BitsPerComponent defaults to 10 and BitsPerFlag to 1.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }


            componentCount = shading.ColorSpace.ColorComponentCount;

            // More than 8 components is rejected because ReadColor works in a fixed array of 8
            // slots.
            if (componentCount > 8) return false;

            // When functions are present, each vertex carries one input value instead of full
            // color components, so the Decode array holds one pair for it.
            if (shading.Functions.Length != 0) componentCount = 1;

            maxCoordinate = bitsPerCoordinate == 32 ? -1 : ((1 << bitsPerCoordinate) - 1);
            maxComponent = (1 << bitsPerComponent) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode must hold the x and y ranges plus one pair per component; for example, 3
            // components need 4 + 6 = 10 numbers.
            if (decode == null || decode.Length != (4 + componentCount * 2))
            {
                return false;
            }

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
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

        /// <summary>
        /// Reads bitsPerFlag bits and keeps the low two, giving a value from 0 to 3.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Scales each raw value linearly, so raw 0 gives the minimum and the largest raw value
        /// gives the maximum; with 8 bits and a range of 0 to 100, raw 51 maps to 20. The uint
        /// casts keep 32-bit raw values and the divisor from turning negative.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) /
                (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        /// <summary>
        /// Components are scaled the same way into their Decode ranges. If functions are present,
        /// only the last one turns them into color values. ConvertToRgb then writes three bytes,
        /// and each is divided by 255.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue,
            int colorCount)
        {
            var components = new double[8];
            for (var i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) *
                       (componentMax[i] - componentMin[i]) / maxComponent;
            }

            var rgb = new byte[3];

            if (functions.Length != 0)
            {
                components = functions[functions.Length - 1].Calculate(components);
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex that begins with a flag, transforms its point in place by matrix, and
        /// returns the flag to the caller.
        /// </summary>
        internal int ReadVertex(MeshVertex data, PdfMatrix matrix, int count)
        {
            var nextUpdate = ReadFlag();
            ReadCoordinates(ref data.X, ref data.Y);
            matrix.TransformPoint(ref data.X, ref data.Y);
            ReadColor(ref data.Red, ref data.Green, ref data.Blue, count);
            reader.ByteAlign();
            return nextUpdate;
        }

        /// <summary>
        /// Fills data[startIndex] through data[startIndex + count - 1] with vertices that have no
        /// flag. It returns false as soon as the stream runs out, leaving the remaining entries
        /// unchanged. Each slot must already hold a MeshVertex object.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] data, int startIndex, int count, PdfMatrix matrix, int xCount)
        {
            for (var i = startIndex; i < startIndex + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref data[i].X, ref data[i].Y);
                matrix.TransformPoint(ref data[i].X, ref data[i].Y);
                ReadColor(ref data[i].Red, ref data[i].Green, ref data[i].Blue, xCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
