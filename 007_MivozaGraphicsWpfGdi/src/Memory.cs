/*
 * Decodes vertex data from a PDF mesh shading stream. UnregisterTemplate must succeed first: it
 * reads BitsPerCoordinate, BitsPerComponent, BitsPerFlag and the Decode array, stores the ranges,
 * color space and functions, and opens a bit reader over the decoded stream. UncheckAssembly then
 * reads one flagged vertex, and DeleteFunction reads a run of unflagged vertices into StreamTable
 * entries. Each vertex's packed integers are mapped into the Decode ranges, the point is
 * transformed by the matrix, and the color is converted to RGB from 0 to 1.
 */
using System;
using MivaFen;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class Memory
    {
        int bitsPerCoordinate; //Bits per coordinate
        int bitsPerComponent; //Bits per color component
        int bitsPerFlag; //Bits per flag
        int colorComponentCount; //Color components
        int maxCoordinateValue; //Maximum value of encoded data
        int maxComponentValue; //Maximum value of encoded color components

        double minX; //Minimum value of x (minX)
        double maxX; //Maximum value of x (maxX)
        double minY; //Minimum value of y (minY)
        double maxY; //Maximum value of y (maxY)

        double[] componentMinValues; //Color component minimum values
        double[] componentMaxValues; //Color component maximum values

        MivaFen.Graphics.PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        internal Memory()
        {
        }

        /// <summary>
        /// Callers check this between vertices; it reads the reader, so it needs a successful
        /// UnregisterTemplate first.
        /// </summary>
        internal bool JoinToolbar
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool UnregisterTemplate(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);

            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);

            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // A missing BitsPerCoordinate defaults to 0 and rejects the shading, as does an
            // explicit zero for either width.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            colorComponentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor holds components in fixed 8-element arrays, so a color space with more
            // components cannot be decoded.
            if (colorComponentCount > 8)
            {
                return false;
            }

            // With functions present, each vertex carries one parametric value instead of a full
            // color, so only one component is read and Decode needs six entries.
            if (shading.Functions.Length != 0)
            {
                colorComponentCount = 1;
            }

            // At 32 bits the shift would wrap, so -1 is used; ReadCoordinates reads it as unsigned,
            // giving the full 32-bit maximum.
            maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;

            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode holds xmin, xmax, ymin and ymax, then a min/max pair per component; three
            // components need 10 entries, and any other length rejects the shading.
            if (decode == null || decode.Length != 4 + (colorComponentCount * 2))
            {
                return false;
            }

            minX = decode.GetElementAsNumber(0);

            maxX = decode.GetElementAsNumber(1);

            minY = decode.GetElementAsNumber(2);

            maxY = decode.GetElementAsNumber(3);

            componentMinValues = new double[colorComponentCount];

            componentMaxValues = new double[colorComponentCount];

            for (int coordIndex = 0; coordIndex < colorComponentCount; coordIndex++)
            {
                componentMinValues[coordIndex] = decode.GetElementAsNumber(coordIndex * 2 + 4);

                componentMaxValues[coordIndex] = decode.GetElementAsNumber(coordIndex * 2 + 5);
            }

            // Init is called before any bits are read.
            reader = new BitStreamReader(stream.DecodedStream);

            reader.Init();

            colorSpace = shading.ColorSpace;

            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3 whatever BitsPerFlag
            // is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // The raw value is scaled linearly into the Decode range: with 8 bits the maximum is
            // 255, so with minX 0 and maxX 100 a raw 128 gives x = 128 * 100 / 255, about 50.2.
            x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;

            y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int componentCount)
        {
            int componentIndex;

            double[] colorComponents = new double[8];

            for (componentIndex = 0; componentIndex < colorComponentCount; componentIndex++)
            {
                // Each component maps into its own Decode pair the same way: with 8 bits and a
                // range of 0 to 1, a raw 255 gives 1.0.
                colorComponents[componentIndex] = componentMinValues[componentIndex] + reader.ReadBits(bitsPerComponent) * (componentMaxValues[componentIndex] - componentMinValues[componentIndex]) / maxComponentValue;
            }

            byte[] color = new byte[3];

            // A single function gives all components; an array gives one component per function.
            if (functions.Length == 1)
            {
                colorComponents = functions[0].Calculate(colorComponents);
            }
            else if (functions.Length > 1)
            {
                double[] input = colorComponents;
                colorComponents = new double[8];
                // Every function gets the same input array, and only the first output of each is
                // kept, filling the component slots in order.
                for (int functionIndex = 0; functionIndex < functions.Length; functionIndex++)
                {
                    colorComponents[functionIndex] = functions[functionIndex].Calculate(input)[0];
                }
            }
            // ConvertToRgb writes bytes, so each channel is divided by 255 to return a value from
            // 0 to 1.
            colorSpace.ConvertToRgb(colorComponents, 0, color, 0, componentCount);

            red = color[0] / 255d;

            green = color[1] / 255d;

            blue = color[2] / 255d;
        }

        /// <summary>
        /// Reads one vertex in the order flag, coordinates, color. It stores x and y after the
        /// matrix transform and the color in the StreamTable, then returns the 0 to 3 flag to the
        /// caller.
        /// </summary>
        internal int UncheckAssembly(StreamTable vertex, PdfMatrix matrix, int componentCount)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.uriInitialized, ref vertex.generatorDisposed);

            matrix.TransformPoint(ref vertex.uriInitialized, ref vertex.generatorDisposed);

            ReadColor(ref vertex.childVersion, ref vertex.previousCaption, ref vertex.activeSession, componentCount);

            // Skipping the remaining bits of the current byte makes the next vertex start on a
            // byte boundary.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[startIndex] through vertices[startIndex + count - 1], which must already
        /// exist, with unflagged vertices. It returns false as soon as the data runs out before a
        /// vertex, leaving earlier entries filled; a count of zero returns true.
        /// </summary>
        internal bool DeleteFunction(StreamTable[] vertices, int startIndex, int count, PdfMatrix matrix, int componentCount)
        {
            for (int vertexIndex = startIndex; vertexIndex < startIndex + count; vertexIndex++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[vertexIndex].uriInitialized, ref vertices[vertexIndex].generatorDisposed);

                matrix.TransformPoint(ref vertices[vertexIndex].uriInitialized, ref vertices[vertexIndex].generatorDisposed);

                ReadColor(ref vertices[vertexIndex].childVersion, ref vertices[vertexIndex].previousCaption, ref vertices[vertexIndex].activeSession, componentCount);

                reader.ByteAlign();
            }
            return true;
        }
    }
}
