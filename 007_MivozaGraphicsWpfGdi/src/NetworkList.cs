using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Reads the vertices of a free-form triangle mesh shading.
    /// </summary>
    internal class NetworkList
    {
        /// <summary>
        /// The number of bits used for each coordinate.
        /// </summary>
        private int bitsPerCoordinate;

        /// <summary>
        /// The number of bits used for each color component.
        /// </summary>
        private int bitsPerComponent;

        /// <summary>
        /// The number of bits used for the edge flag.
        /// </summary>
        private int bitsPerFlag;

        /// <summary>
        /// The number of color components of each vertex.
        /// </summary>
        private int componentCount;

        /// <summary>
        /// The largest value a coordinate can take.
        /// </summary>
        private int maxCoordinate;

        /// <summary>
        /// The largest value a color component can take.
        /// </summary>
        private int maxComponent;

        /// <summary>
        /// The smallest x coordinate.
        /// </summary>
        private double xMin;

        /// <summary>
        /// The largest x coordinate.
        /// </summary>
        private double xMax;

        /// <summary>
        /// The smallest y coordinate.
        /// </summary>
        private double yMin;

        /// <summary>
        /// The largest y coordinate.
        /// </summary>
        private double yMax;

        /// <summary>
        /// The smallest value of each color component.
        /// </summary>
        private double[] componentMin;

        /// <summary>
        /// The largest value of each color component.
        /// </summary>
        private double[] componentMax;

        /// <summary>
        /// The color space of the shading.
        /// </summary>
        private PdfColorSpace colorSpace;

        /// <summary>
        /// The functions of the shading.
        /// </summary>
        private PdfFunction[] functions;

        /// <summary>
        /// The reader of the shading data.
        /// </summary>
        private BitStreamReader reader;

        /// <summary>
        /// Gets whether the shading data has been read to the end.
        /// </summary>
        internal bool ListDevice
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Prepares the reading of the given shading.
        /// </summary>
        /// <param name="shading">The shading to read.</param>
        /// <returns>True if the shading can be read, otherwise false.</returns>
        internal bool InsertMethod(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate defaults to 0, so the check below rejects the shading.
            // BitsPerComponent defaults to 10 and BitsPerFlag defaults to 1.
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor uses a fixed buffer of 8 components, so shadings with more components are
            // refused.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries a single value that the functions map to the
            // colour components.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            // For example, 8 bits gives 255, so a raw value of 255 maps to the component's upper
            // Decode bound.
            maxComponent = (1 << bitsPerComponent) - 1;
            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Decode must hold xmin, xmax, ymin and ymax, then a min/max pair per component. An
            // RGB shading without functions needs 10 entries; with functions it needs 6.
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

            // The reader starts at the beginning of the decoded stream. Every read method depends
            // on this call having returned true.
            reader = new BitStreamReader((Stream)shadingStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Reads the edge flag of a vertex.
        /// </summary>
        /// <returns>The edge flag.</returns>
        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3 whatever bitsPerFlag
            // is.
            return this.reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Reads the coordinates of a vertex.
        /// </summary>
        /// <param name="x">Receives the x coordinate.</param>
        /// <param name="y">Receives the y coordinate.</param>
        private void ReadCoordinates(ref double x, ref double y)
        {
            // This is a linear map of the raw value into the Decode range. With 8 bits, xMin 0 and
            // xMax 100, a raw 51 gives 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        /// <summary>
        /// Reads the color of a vertex and converts it to RGB.
        /// </summary>
        /// <param name="red">Receives the red component.</param>
        /// <param name="green">Receives the green component.</param>
        /// <param name="blue">Receives the blue component.</param>
        /// <param name="count">The count passed to the color conversion.</param>
        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            // Slots beyond componentCount stay 0. The size of 8 matches the limit checked in
            // InsertMethod.
            double[] components = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            byte[] c = new byte[3];

            if (functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one
                // component. The result replaces the buffer passed to the colour conversion.
                if (functions.Length == 1)
                {
                    components = functions[0].Calculate(components);
                }
                else
                {
                    double[] input = components;
                    components = new double[8];

                    for (i = 0; i < functions.Length; i++)
                    {
                        components[i] = functions[i].Calculate(input)[0];
                    }
                }
            }

            // The conversion writes bytes from 0 to 255, which are divided by 255 to give the 0 to
            // 1 range that PageScope holds.
            colorSpace.ConvertToRgb(components, 0, c, 0, count);
            red = c[0] / 255.0;
            green = c[1] / 255.0;
            blue = c[2] / 255.0;
        }

        /// <summary>
        /// Reads the next vertex together with its edge flag.
        /// </summary>
        /// <param name="vertex">The vertex that receives the position and color.</param>
        /// <param name="matrix">The matrix applied to the position.</param>
        /// <param name="count">The count passed to the color conversion.</param>
        /// <returns>The edge flag of the vertex.</returns>
        internal int SearchNetwork(PageScope vertex, PdfMatrix matrix, int count)
        {
            // The order of flag, x, y and then colour follows the bit layout of each vertex;
            // reordering these reads misreads the whole stream.
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.activeVersion, ref vertex.currentUri);
            // The matrix is applied after decoding, so the Decode ranges are in shading space, not
            // page space.
            matrix.TransformPoint(ref vertex.activeVersion, ref vertex.currentUri);
            ReadColor(ref vertex.valuesLength, ref vertex.rootLine, ref vertex.addressDisposed, count);
            // Each vertex starts on a byte boundary, so any leftover bits of this vertex are
            // skipped.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Reads a series of vertices without edge flags.
        /// </summary>
        /// <param name="vertices">The vertices that receive the positions and colors.</param>
        /// <param name="start">The index of the first vertex to read.</param>
        /// <param name="length">The number of vertices to read.</param>
        /// <param name="matrix">The matrix applied to the positions.</param>
        /// <param name="count">The count passed to the color conversion.</param>
        /// <returns>True if all vertices were read, false if the data ended first.</returns>
        internal bool ToggleDevice(PageScope[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                // This is checked before each vertex. On a false return, the vertices already read
                // keep their new values and the rest keep their old ones.
                if (reader.NoMoreData)
                {
                    return false;
                }

                // No flag is read here, only the same coordinate and colour layout as in
                // SearchNetwork.
                ReadCoordinates(ref vertices[i].activeVersion, ref vertices[i].currentUri);
                matrix.TransformPoint(ref vertices[i].activeVersion, ref vertices[i].currentUri);
                ReadColor(ref vertices[i].valuesLength, ref vertices[i].rootLine, ref vertices[i].addressDisposed, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
