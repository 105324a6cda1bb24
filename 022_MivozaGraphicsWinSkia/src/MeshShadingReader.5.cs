/*
 * Decodes the vertices of a PDF mesh shading from the shading's stream. Initialize reads the bit
 * widths and Decode array from the stream dictionary, checks them, and opens a bit reader over the
 * decoded data; it must return true before any read method is called. Each vertex is read as
 * packed coordinates, which are scaled into the Decode ranges and transformed by the caller's
 * matrix. Its color components follow and may pass through the shading's functions before
 * conversion to RGB. After every vertex the reader moves to the next byte boundary.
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
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinateValue;
        private int maxComponentValue;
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

        internal bool NoMoreData => reader.NoMoreData;

        internal bool Initialize(GraphicShading shading)
        {
            var pdfCosStream = shading.CosShading as PdfCosStream;
            if (pdfCosStream == null)
                return false;

            // A missing BitsPerCoordinate reads as 0 and is rejected below; a missing
            // BitsPerComponent gives 10 and a missing BitsPerFlag gives 1.
            bitsPerCoordinate = (int) pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int) pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int) pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed eight-slot array, so more components than that are
            // refused here.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions present each vertex carries one parametric value, so only one
            // component is read and Decode must hold one pair for it.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // In C# a 32-bit shift count wraps to zero, so 1 << 32 would give 1 and a maximum of
            // 0; -1 is used instead and becomes 4294967295 once cast to uint in ReadCoordinates.
            // For 16 bits the maximum is 65535.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;
            var pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;

            // Decode must hold the x range, the y range and a min/max pair per component, for
            // example 10 numbers for three components.
            if (pdfCosArray == null || pdfCosArray.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = pdfCosArray.GetElementAsNumber(0);
            xMax = pdfCosArray.GetElementAsNumber(1);
            yMin = pdfCosArray.GetElementAsNumber(2);
            yMax = pdfCosArray.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];


            for (int index = 0; index < componentCount; ++index)
            {
                componentMin[index] = pdfCosArray.GetElementAsNumber(index * 2 + 4);
                componentMax[index] = pdfCosArray.GetElementAsNumber(index * 2 + 5);
            }

            reader = new BitStreamReader(pdfCosStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Masking keeps the flag in 0 to 3 whatever width BitsPerFlag gives.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // The raw value maps linearly onto the Decode range: with 8 bits and x from 0 to 100,
            // raw 51 gives 51 * 100 / 255 = 20. The uint casts keep 32-bit raw values and the -1
            // maximum unsigned.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) /
                            (uint)maxCoordinateValue;
            y = yMin +
                           (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) /
                           (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            var index = 0;
            double[] numArray = new double[8];
            for (; index < componentCount; ++index)
            {
                // Same linear mapping as the coordinates: 8 bits, raw 128 and range 0 to 1 give
                // about 0.502.
                numArray[index] = componentMin[index] +
                                  reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) /
                                  maxComponentValue;
            }

            byte[] numArray1 = new byte[3];
            // One function gives all components; an array gives one function per component.
            if (functions.Length == 1)
            {
                numArray = functions[0].Calculate(numArray);
            }
            else if (functions.Length != 0)
            {
                // Each per-component function gets the same decoded input and contributes the
                // first value of its output.
                double[] input = numArray;
                numArray = new double[functions.Length];
                for (index = 0; index < functions.Length; ++index)
                {
                    numArray[index] = functions[index].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(numArray, 0, numArray1, 0, colorCount);

            // Bytes from ConvertToRgb are scaled to 0 to 1, so 255 becomes 1.0.
            red = numArray1[0] / 255.0;
            green = numArray1[1] / 255.0;
            blue = numArray1[2] / 255.0;
        }

        /// <summary>
        /// Returns the flag that precedes the vertex in the stream; the reads run in stream order:
        /// flag, coordinates, color, then alignment.
        /// </summary>
        internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int colorCount)
        {
            var num = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue,
                colorCount);
            // Leftover bits after the color are skipped so the next vertex starts on a byte
            // boundary.
            reader.ByteAlign();
            return num;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] with vertices that carry no
        /// flag. It returns false when data runs out before a vertex, leaving that slot and later
        /// ones unchanged; the check is not repeated inside a vertex. Each slot must already hold
        /// an instance, since fields are written through it.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix matrix,
            int colorCount)
        {
            for (int index = start; index < start + count; ++index)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
                matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);
                ReadColor(ref vertices[index].Red, ref vertices[index].Green,
                    ref vertices[index].Blue, colorCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
