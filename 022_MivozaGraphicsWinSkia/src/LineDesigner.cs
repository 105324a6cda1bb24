/*
 * Decodes vertex records from a PDF mesh shading stream for drawing. Initialize reads the bit
 * widths and the Decode array from the shading dictionary and opens a bit reader over the decoded
 * stream. It must return true before any read method is called, because every read uses the reader
 * and the ranges it sets. ReadVertex reads one vertex that starts with a flag, and ReadVertices
 * fills a run of vertices that carry no flag. Each vertex's coordinates are mapped into the Decode
 * ranges and then through the given matrix, and its color is decoded, passed through any shading
 * functions and converted to RGB in the 0 to 1 range.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Skia
{
    internal class LineDesigner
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

        private double[] colorMin;

        private double[] colorMax;

        private PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        private BitStreamReader reader;

        internal LineDesigner()
        {
        }

        internal bool NoMoreData => reader.NoMoreData;

        internal bool Initialize(GraphicShading shading)
        {
            // The vertex data is in the stream body, so a shading that is not a stream cannot be
            // decoded.
            if (!(shading.CosShading is PdfCosStream cosStream)) return false;
            bitsPerCoordinate = (int) cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int) cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int) cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0) return false;
            colorComponentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed array of eight slots, so color spaces with more
            // components are rejected.
            if (colorComponentCount > 8) return false;
            // With functions, each vertex carries a single parametric value instead of a full
            // color, so only one component is read and decoded.
            if (shading.Functions.Length != 0)
            {
                colorComponentCount = 1;
            }

            // The largest raw value is 2^n - 1. For 32 bits the shift would wrap, so -1 is stored
            // and later read as uint, which is 4294967295.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;

            maxComponentValue = (1 << bitsPerComponent) - 1;

            // The Decode array needs x and y ranges plus a min and max for each component: one
            // function input gives 4 + 1 * 2 = 6 entries.
            if (!(cosStream[PdfNames.Decode] is PdfCosArray cosArray) || cosArray.Length != 4 + colorComponentCount * 2) return false;
            xMin = cosArray.GetElementAsNumber(0);
            xMax = cosArray.GetElementAsNumber(1);
            yMin = cosArray.GetElementAsNumber(2);
            yMax = cosArray.GetElementAsNumber(3);

            colorMin = new double[colorComponentCount];
            colorMax = new double[colorComponentCount];
            for (var i = 0; i < colorComponentCount; i++)
            {
                colorMin[i] = cosArray.GetElementAsNumber(i * 2 + 4);
                colorMax[i] = cosArray.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(cosStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;

            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the Decode range: with 8 bits, a range of 0 to 510
            // and a raw value of 128, x = 128 * 510 / 255 = 256.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue,
            int count)
        {
            // Slots that are not decoded stay zero, and without functions the whole eight-slot
            // array goes to the color space.
            double[] dArray = new double[8];

            for (var i = 0; i < colorComponentCount; i++)
            {
                dArray[i] = colorMin[i] + reader.ReadBits(bitsPerComponent) * (colorMax[i] - colorMin[i]) / maxComponentValue;
            }

            var buffer = new byte[3];

            if (functions.Length == 1)
            {
                dArray = functions[0].Calculate(dArray);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                double[] input = dArray;
                // Each function takes the same decoded input and contributes the first value of
                // its output.
                dArray = new double[functions.Length];
                for (var i = 0; i < functions.Length; i++)
                {
                    dArray[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(dArray, 0, buffer, 0, count);

            // The color space yields bytes from 0 to 255, and the division scales them to the 0 to
            // 1 range stored in the vertex.
            red = buffer[0] / 255.0;
            green = buffer[1] / 255.0;
            blue = buffer[2] / 255.0;
        }

        internal int ReadVertex(ProcessContext vertex, PdfMatrix matrix, int count)
        {
            var flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, count);
            // Each vertex record is padded to a byte boundary, so the next read starts at a fresh
            // byte.
            reader.ByteAlign();

            return flag;
        }

        internal bool ReadVertices(ProcessContext[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {
            for (var i = start; i < start + vertexCount; i++)
            {
                // Returns false as soon as the data runs out. Vertices already read keep their
                // values, the rest are left untouched, and every entry in the range must already
                // exist.
                if (reader.NoMoreData) return false;
                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].R, ref vertices[i].G,
                    ref vertices[i].B, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
