/*
 * Decodes a vertex stream of a mesh shading into points and RGB colors. DisconnectStream must be
 * called first and must return true. It reads the bit widths and the Decode ranges from the
 * shading dictionary and sets up the shared BitStreamReader, which the read methods then consume
 * in order. DisconnectBuilder reads one vertex that begins with an edge flag, and AllocateDialog
 * reads a run of vertices that have no flag. Both map raw integers through the Decode ranges,
 * transform the point by the given matrix and convert the color to RGB in the range 0 to 1.
 * SearchActivator reports whether the reader has run out of data.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class VectorLayout
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;

        private int colorComponentCount;
        private int maxCoordinate;
        private int maxComponent;

        private double minX;
        private double maxX;
        private double minY;
        private double maxY;

        private double[] componentMin;
        private double[] componentMax;

        private PdfColorSpace colorSpace;
        private MivaFen.PdfFunctions.PdfFunction[] functions;

        private BitStreamReader reader;

        internal bool SearchActivator
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unset, when the shading is not a stream, a bit width
        /// is zero, there are more than 8 components, or the Decode array has the wrong length.
        /// Missing BitsPerComponent and BitsPerFlag keys default to 10 and 1.
        /// </summary>
        internal bool DisconnectStream(GraphicShading graphicShading)
        {
            PdfCosStream shading = graphicShading.CosShading as PdfCosStream;

            if (shading == null)
            {
                return false;
            }

            //Get main dictionary
            bitsPerCoordinate = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            colorComponentCount = graphicShading.ColorSpace.ColorComponentCount;

            // The limit matches the fixed 8-slot buffer in ReadColor.
            if (colorComponentCount > 8)
            {
                return false;
            }

            //If we have functions, we have only one color value between... Not the color space count of elements.

            if (graphicShading.Functions.Length != 0)
            {
                colorComponentCount = 1;
            }

            // For 32 bits, (1 << 32) - 1 would wrap to 0 because C# masks the shift count. -1 is
            // used instead; ReadCoordinates reads it unsigned, as 2^32 - 1.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            //Some validation

            PdfCosArray decode = shading[PdfNames.Decode] as PdfCosArray;

            // Decode holds x, y and then one min/max pair per component. Three components need 10
            // entries; with functions the count is forced to 1, so 6 are needed.
            if (decode == null || decode.Length != 4 + colorComponentCount * 2)
            {
                return false;
            }

            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);
            componentMin = new double[colorComponentCount];
            componentMax = new double[colorComponentCount];

            for (int i = 0; i < colorComponentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shading.DecodedStream);
            reader.Init();

            //From shading dictionary
            colorSpace = graphicShading.ColorSpace;
            functions = graphicShading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always between 0 and 3 whatever
            // BitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Raw values are scaled linearly into the Decode range. With 8 bits, maxCoordinate is
            // 255, so a raw 0 gives minX and a raw 255 gives maxX. The uint casts stop 32-bit raw
            // values from being read as negative.
            x = minX + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinate);
            y = minY + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinate);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            double[] components = new double[8];

            for (i = 0; i < colorComponentCount; i++)
            {
                components[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent);
            }

            byte[] data = new byte[3];

            // A single function maps the decoded input to the whole color. Several functions each
            // receive the same input and supply one output component, in order.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length > 1)
            {
                // Each function gives one component.
                double[] input = components;
                components = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(components, 0, data, 0, count);

            // ConvertToRgb fills three bytes, which are scaled to doubles from 0 to 1.
            red = data[0] / 255d;
            green = data[1] / 255d;
            blue = data[2] / 255d;

        }




        /// <summary>
        /// Reads the flag, the point and the color of one vertex into the given NetworkOptions. The
        /// point is transformed in place by the matrix. Returns the flag and aligns the reader
        /// after the vertex.
        /// </summary>
        internal int DisconnectBuilder(NetworkOptions vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.uriDisposed, ref vertex.childFilter);
            matrix.TransformPoint(ref vertex.uriDisposed, ref vertex.childFilter);
            ReadColor(ref vertex.addressDisposed, ref vertex.wrapperLength, ref vertex.outputCount, count);
            reader.ByteAlign();
            return flag;
        }


        /// <summary>
        /// Fills vertices[start] through vertices[start + length - 1] without reading flags. It
        /// returns false as soon as the data runs out, and any vertices filled before that keep
        /// their values.
        /// </summary>
        internal bool AllocateDialog(NetworkOptions[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData) return false;
                ReadCoordinates(ref vertices[i].uriDisposed, ref vertices[i].childFilter);
                matrix.TransformPoint(ref vertices[i].uriDisposed, ref vertices[i].childFilter);
                ReadColor(ref vertices[i].addressDisposed, ref vertices[i].wrapperLength, ref vertices[i].outputCount, count);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
