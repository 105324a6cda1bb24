/*
 * Decodes a mesh shading's packed vertex stream into device-space points with RGB colours.
 * ProcessConnection must succeed first: it reads the bit widths and Decode ranges from the
 * shading's stream dictionary and opens the bit reader that every later call shares. GenerateStub
 * then reads one vertex that starts with an edge flag, and FormatTreeNode reads a run of vertices
 * without flags. Each vertex is rescaled from its raw integers by the Decode ranges, moved by the
 * given matrix, and has its colour run through any shading functions and the colour space before
 * it is stored in an AssemblyFactory.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;



namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// One decoded vertex: activeReason and reasonPosition receive the transformed x and y, and
    /// activeUri, previousManager and syncObjectCount receive red, green and blue in the range 0 to
    /// 1.
    /// </summary>
    internal class AssemblyFactory
    {
        internal double activeReason;
        internal double reasonPosition;
        internal double activeUri;
        internal double previousManager;
        internal double syncObjectCount;
    }





    internal class PackageProvider
    {
        int bitsPerCoordinate = 0;//BitsPerCoordinate
        int bitsPerComponent = 0;//BitsPerComponent
        int bitsPerFlag = 0;//BitsPerFlag
        int componentCount = 0;//color compenent count
        /// <summary>
        /// Largest raw values a coordinate or component can hold, used as the divisors that map raw
        /// integers onto the Decode ranges.
        /// </summary>
        int maxCoordinate = 0;
        int maxComponent = 0;
        double xMin = 0;
        double xMax = 0;
        double yMin = 0;
        double yMax = 0;
        double[] componentMin;
        double[] componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;





        internal PackageProvider()
        {
        }





        /// <summary>
        /// Becomes true once the shared reader has run out of data; the reader exists only after
        /// ProcessConnection has returned true.
        /// </summary>
        internal bool ToggleVector
        {
            get
            {
                return reader.NoMoreData;
            }
        }





        /// <summary>
        /// Returns false, leaving the reader unset, when the shading is not a stream, a bit width
        /// is zero, there are more than eight colour components, or Decode has the wrong length.
        /// </summary>
        internal bool ProcessConnection(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // Eight is the size of the scratch array in ReadColor, so a larger count could not be
            // stored.
            if (componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries a single value that the functions
            // turn into the colour.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // For 8 bits this gives 255; for 32 bits the shift cannot be used, so -1 is stored,
            // which ReadCoordinates casts to uint as 4294967295.
            maxCoordinate = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Decode holds an x range, a y range and one range per component: an RGB shading needs
            // 4 + 3 * 2 = 10 numbers, and a function-based one needs 6.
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





        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return (int)(reader.ReadBits(bitsPerFlag) & 0x03);
        }





        private void ReadCoordinates(ref double x, ref double y)
        {
            // With 8 bits, a raw value of 51 and an x range of 0 to 100, x = 0 + 51 * 100 / 255 =
            // 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }





        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            double[] components = new double[8];

            for (int i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            byte[] rgb = new byte[3];
            // A single function maps all input values to the full colour, while several functions
            // each take the same input and give one component apiece.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                double[] input = components;
                components = new double[functions.Length];
                for (int i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

            // ConvertToRgb gives bytes, so dividing by 255 brings each channel into 0 to 1.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }





        /// <summary>
        /// Returns the flag so the caller can tell how the vertex joins earlier ones; the byte
        /// alignment afterwards makes the next vertex start on a fresh byte.
        /// </summary>
        internal int GenerateStub(AssemblyFactory vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.activeReason, ref vertex.reasonPosition);
            matrix.TransformPoint(ref vertex.activeReason, ref vertex.reasonPosition);
            ReadColor(ref vertex.activeUri, ref vertex.previousManager, ref vertex.syncObjectCount, count);

            reader.ByteAlign();

            return flag;
        }





        /// <summary>
        /// Fills vertices[start] through vertices[start + length - 1], checking for data before
        /// each one and returning false at the first vertex that cannot be read, so earlier slots
        /// may already be filled.
        /// </summary>
        internal bool FormatTreeNode(AssemblyFactory[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].activeReason, ref vertices[i].reasonPosition);
                matrix.TransformPoint(ref vertices[i].activeReason, ref vertices[i].reasonPosition);
                ReadColor(ref vertices[i].activeUri, ref vertices[i].previousManager, ref vertices[i].syncObjectCount, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
