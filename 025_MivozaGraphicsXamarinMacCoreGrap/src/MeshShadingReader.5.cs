using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    /// <summary>
    /// Reads vertex data of mesh shadings.
    /// </summary>
    /// <exclude/>
    internal class MeshShadingReader
    {
        /// <summary>
        /// Caps the color components per vertex and sets the size of the decode buffer in
        /// ReadColor.
        /// </summary>
        const int MaximumComponentCount = 8;

        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        int maximumCoordinate;
        int maximumComponent;

        double minimumX;
        double maximumX;
        double minimumY;
        double maximumY;

        double[] minimumComponents;
        double[] maximumComponents;

        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshShadingReader"/> class.
        /// </summary>
        internal MeshShadingReader()
        {
        }

        /// <summary>
        /// Gets a value indicating whether the object is at end of stream.
        /// </summary>
        internal bool EndOfData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Initializes the reader with the mesh data of a shading.
        /// </summary>
        /// <param name="shading"><see cref="GraphicShading"/> instance containing mesh data.</param>
        /// <returns><strong>True</strong> if initialization succeeded; otherwise <strong>false</strong>.</returns>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false;

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            // When the dictionary has no value, the defaults are 10 bits per component and 1 bit
            // per flag; zero coordinate or component widths are rejected below.
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0)
                return false;

            if (bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            // Checked before a function can reduce the count, so a color space with too many
            // components is refused even when a function is present.
            if (componentCount > MaximumComponentCount)
                return false;

            // With a function present, each vertex holds one parametric value instead of full
            // color components.
            if (shading.Functions.Length > 0)
                componentCount = 1;

            // At 32 bits the shift would overflow, so -1 (all bits set) is used and read back as
            // uint.
            maximumCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maximumComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray cosDecodeArray = stream[PdfNames.Decode] as PdfCosArray;
            // Decode must hold xmin, xmax, ymin, ymax, then one min/max pair per component; for
            // example, 3 components need 10 entries.
            if ((cosDecodeArray == null) || (cosDecodeArray.Length != (4 + (componentCount * 2))))
                return false;

            minimumX = cosDecodeArray.GetElementAsNumber(0);
            maximumX = cosDecodeArray.GetElementAsNumber(1);
            minimumY = cosDecodeArray.GetElementAsNumber(2);
            maximumY = cosDecodeArray.GetElementAsNumber(3);

            minimumComponents = new double[componentCount];
            maximumComponents = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                int j = ((i * 2) + 4);
                minimumComponents[i] = cosDecodeArray.GetElementAsNumber(j);
                maximumComponents[i] = cosDecodeArray.GetElementAsNumber(j + 1);
            }

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Get the edge flag.
        /// </summary>
        /// <returns>The edge flag.</returns>
        private int ReadFlag()
        {
            // Only the lowest two bits of the flag are kept, which gives values 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 0x3;  // only two least significant bits are valid
        }

        /// <summary>
        /// Decodes points X and Y.
        /// </summary>
        /// <param name="x">Decoded X point.</param>
        /// <param name="y">Decoded Y point.</param>
        private void ReadPoint(ref double x, ref double y)
        {
            // Maps the raw integer linearly onto the Decode range; for example, with 8 bits, raw
            // 255 gives maximumX and raw 0 gives minimumX.
            x = minimumX + ((((uint)reader.ReadBits(bitsPerCoordinate) * (maximumX - minimumX)) / (uint)maximumCoordinate));
            y = minimumY + ((((uint)reader.ReadBits(bitsPerCoordinate) * (maximumY - minimumY)) / (uint)maximumCoordinate));
        }

        /// <summary>
        /// Decodes color.
        /// </summary>
        /// <param name="r">Red intensity.</param>
        /// <param name="g">Green intensity.</param>
        /// <param name="b">Blue intensity.</param>
        /// <param name="count">Count passed to the color space conversion.</param>
        private void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            int i;
            double[] decodedColor = new double[MaximumComponentCount];
            for (i = 0; i < componentCount; i++)
            {
                decodedColor[i] = minimumComponents[i] + ((reader.ReadBits(bitsPerComponent) * (maximumComponents[i] - minimumComponents[i])) / maximumComponent);
            }

            byte[] buffer = new byte[3];
            if (functions.Length == 1)
            {
                decodedColor = functions[0].Calculate(decodedColor);
            }
            else if (functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one.
                double[] input = decodedColor;
                decodedColor = new double[MaximumComponentCount];
                for (i = 0; i < functions.Length; i++)
                    decodedColor[i] = functions[i].Calculate(input)[0];
            }

            // Conversion goes through 8-bit channels, so the results are quantised to steps of
            // 1/255.
            colorSpace.ConvertToRgb(decodedColor, 0, buffer, 0, count);

            r = buffer[0] / 255.0;
            g = buffer[1] / 255.0;
            b = buffer[2] / 255.0;
        }

        /// <summary>
        /// Reads a vertex together with its edge flag.
        /// </summary>
        /// <param name="vertex">The vertex that receives the coordinates and color.</param>
        /// <param name="matrix">The matrix used to transform the point.</param>
        /// <param name="colorCount">Count passed to the color space conversion.</param>
        /// <returns>Returns the edge flag.</returns>
        internal int ReadFlaggedVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            int flag = ReadFlag();
            ReadPoint(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, colorCount);
            // Each vertex starts on a byte boundary, so leftover bits after the color are skipped.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Reads a sequence of vertices without edge flags.
        /// </summary>
        /// <param name="vertices">The array of coordinates and colors.</param>
        /// <param name="start">The index of the first vertex to read.</param>
        /// <param name="count">The number of vertices to read.</param>
        /// <param name="matrix">The matrix used to transform the points.</param>
        /// <param name="colorCount">Count passed to the color space conversion.</param>
        /// <returns><strong>False</strong> if there is no more data; otherwise <strong>true</strong>.</returns>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            // The end of data is checked only before each vertex; a vertex that is cut short
            // partway is still read. The array slots must already hold MeshVertex objects.
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadPoint(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, colorCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
