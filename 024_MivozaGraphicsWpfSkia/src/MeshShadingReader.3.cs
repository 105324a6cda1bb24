/*
 * Decodes vertices of a PDF mesh shading from the shading's bit-packed stream data. Initialize
 * must succeed first: it reads the bit widths and the Decode array from the stream dictionary,
 * computes the largest raw values for coordinates and color components, and opens a
 * BitStreamReader on the decoded stream. ReadVertex then reads a flag, a point and a color for one
 * vertex, while ReadVertices fills a run of vertices that carry no flags. Both map points through
 * the given matrix, convert colors to RGB in 0..1 and realign to a byte boundary after each
 * vertex.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;

    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// Largest raw coordinate value and divisor in ReadCoordinates; for 32 bits it is -1, which
        /// the uint cast there turns into 4294967295.
        /// </summary>
        private int maxCoordinate;
        private int maxComponent;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        /// <summary>
        /// Per-component decode ranges, taken from the Decode pairs that follow the four coordinate
        /// entries.
        /// </summary>
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal MeshShadingReader()
        {
        }

        internal bool IsEndOfData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;

            if (pdfCosStream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate becomes 0 and fails the check below; a missing
            // BitsPerComponent becomes 10 and a missing BitsPerFlag becomes 1.
            bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor works with fixed 8-slot arrays, so wider color spaces are rejected here.
            if (componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries one input value that the functions
            // turn into color components, so only one component is read.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // In C# 1 << 32 wraps to 1 and would give 0, so the all-ones 32-bit maximum is written
            // as -1.
            maxCoordinate = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);
            maxComponent = (1 << bitsPerComponent) - 1;
            PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;

            // Decode must hold xmin, xmax, ymin, ymax and then one pair per component; for example
            // 3 components need 4 + 3*2 = 10 numbers.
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

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
            }

            // Reading starts at the beginning of the decoded stream, and each successful call
            // replaces the reader.
            reader = new BitStreamReader(pdfCosStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0..3 whatever BitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map from raw value to the Decode range, x first and then y. With 8 bits and
            // range 0..100, raw 0 gives 0, raw 255 gives 100 and raw 128 gives about 50.2. The
            // uint casts keep 32-bit raw values and the -1 maximum nonnegative.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int conversionMode)
        {
            int i;
            double[] array = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                // Same linear map per component; with 10 bits, raw 1023 gives componentMax[i].
                array[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            // Receives the 8-bit RGB result of the color-space conversion.
            byte[] array2 = new byte[3];

            if (functions.Length > 0)
            {
                // A single function yields all components; an array yields one component per function.
                if (functions.Length == 1)
                {
                    array = functions[0].Calculate(array);
                }
                else
                {
                    double[] output = new double[8];

                    for (int j = 0; j < functions.Length; j++)
                    {
                        // Every function gets the same input, and only its first output value is
                        // kept.
                        output[j] = functions[j].Calculate(array)[0];
                    }

                    array = output;
                }
            }

            colorSpace.ConvertToRgb(array, 0, array2, 0, conversionMode);
            // Bytes are scaled to 0..1, so 255 becomes 1.0.
            red = array2[0] / 255.0;
            green = array2[1] / 255.0;
            blue = array2[2] / 255.0;
        }

        /// <summary>
        /// Field order per vertex is flag, x, y, then the color components; the flag is not
        /// interpreted here but returned to the caller.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int conversionMode)
        {
            int result = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            // The point is transformed in place after it has been mapped into the Decode range.
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, conversionMode);
            // Each vertex starts on a byte boundary, so bits left over after the color are
            // skipped.
            reader.ByteAlign();
            return result;
        }

        /// <summary>
        /// Unlike ReadVertex this reads no flag per vertex. It fills slots startIndex to
        /// startIndex+count-1, which must already hold MeshVertex objects, and returns false as
        /// soon as the stream is exhausted before a vertex, leaving later slots unchanged.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int startIndex, int count, PdfMatrix matrix, int conversionMode)
        {
            for (int i = startIndex; i < startIndex + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, conversionMode);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
