/*
 * Reads PDF mesh-shading vertex data from a shading's decoded stream. It turns packed bit fields
 * into transformed coordinates and RGB colours in the range 0–1. Initialize reads the bit widths
 * and the Decode array from the stream dictionary and creates the bit reader, so it must succeed
 * before any read. ReadVertexWithFlag reads an edge flag and then one vertex, while ReadVertices
 * reads flagless vertices into an array. Both go through ReadCoordinates and ReadColor, share the
 * reader's position, and byte-align after every vertex.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class MeshShadingReader
    {
        int bitsPerCoordinate = 0;
        int bitsPerComponent = 0;
        int bitsPerFlag = 0;
        int componentCount = 0;
        int maxCoordinateValue = 0;
        int maxComponentValue = 0;

        double xMin = 0;
        double xMax = 0;
        double yMin = 0;
        double yMax = 0;

        double[] componentMin;
        double[] componentMax;

        MivaFen.Graphics.PdfColorSpace colorSpace;
        MivaFen.PdfFunctions.PdfFunction[] functions;

        MivaFen.Core.BitStreamReader reader;

        internal bool EndOfData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, without creating a reader, when the shading is not a stream, a bit width
        /// is zero, there are more than eight colour components, or the Decode array has the wrong
        /// length.
        /// </summary>
        internal bool Initialize(MivaFen.Rendering.Core.GraphicShading shading)
        {
            MivaFen.Core.Cos.PdfCosStream stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor fills a fixed eight-slot input buffer, so more components would not fit.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one value that the functions map to a colour,
            // instead of a full colour.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // In C#, 1 << 32 wraps to 1, so 32 bits is special-cased to -1, which ReadCoordinates
            // casts to uint as 4294967295.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            MivaFen.Core.Cos.PdfCosArray decodeArray = stream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;

            // Four coordinate bounds plus a min/max pair per component, e.g. 10 entries for three
            // colour components, or 6 when functions reduce the count to one.
            if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int index = 0; index < componentCount; index++)
            {
                componentMin[index] = decodeArray.GetElementAsNumber(index * 2 + 4);
                componentMax[index] = decodeArray.GetElementAsNumber(index * 2 + 5);
            }

            reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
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
            // Raw values map linearly onto the Decode range, e.g. 8-bit coordinates with xMin 0
            // and xMax 100 turn raw 51 into 51 * 100 / 255 = 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int pixelCount)
        {
            double[] input = new double[8];
            for (int index = 0; index < componentCount; index++)
            {
                input[index] = componentMin[index] + reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponentValue;
            }

            byte[] rgb = new byte[3];

            if (functions.Length != 0)
            {
                // A single function yields all components; otherwise each function yields one.
                if (functions.Length == 1)
                {
                    input = functions[0].Calculate(input);
                }
                else
                {
                    double[] output = new double[functions.Length];
                    for (int index = 0; index < functions.Length; index++)
                    {
                        output[index] = functions[index].Calculate(input)[0];
                    }
                    input = output;
                }
            }

            // The colour space writes bytes from 0 to 255, which are scaled below to 0–1.
            colorSpace.ConvertToRgb(input, 0, rgb, 0, pixelCount);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int ReadVertexWithFlag(MeshVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int pixelCount)
        {
            int result = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, pixelCount);
            // Each vertex record is padded to a whole byte, so the next vertex starts on a byte
            // boundary.
            reader.ByteAlign();

            return result;
        }

        internal bool ReadVertices(MeshVertex[] vertices, int startIndex, int count, MivaFen.Graphics.PdfMatrix matrix, int pixelCount)
        {
            // Every array element in the range must already be a non-null MeshVertex, since its
            // fields are written in place.
            for (int index = startIndex; index < startIndex + count; index++)
            {
                if (reader.NoMoreData)
                {
                    // Stops at the first vertex with no data left; the entries already read stay
                    // filled.
                    return false;
                }

                ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
                matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);

                ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, pixelCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
