using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// Reads the vertices of mesh shadings.
    /// </summary>
    internal class BitmapQueue
    {
        /// <summary>
        /// These values are set only by DeleteVector. The read methods assume it has returned true
        /// first.
        /// </summary>
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int colorComponentCount;
        private int maxCoordinate;
        private int maxColor;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] decodeMin;
        private double[] decodeMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal BitmapQueue()
        {
        }

        /// <summary>
        /// Checks if there is no more data to read.
        /// </summary>
        internal bool DisconnectMenuItem
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Prepares the reader for the shading.
        /// </summary>
        /// <param name="shading">The shading settings.</param>
        /// <returns>True on success, otherwise false.</returns>
        internal bool DeleteVector(GraphicShading shading)
        {
            var shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;

            // A default of 0 for BitsPerCoordinate causes a failure below, so that key is in
            // effect required.
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);

            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);

            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            colorComponentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor holds at most 8 components, so more than 8 are rejected.
            if (colorComponentCount > 8)
            {
                return false;
            }

            // With functions present, each vertex carries a single parametric value instead of
            // full color components.
            if (shading.Functions.Length > 0)
                colorComponentCount = 1;

            // At 32 bits, 1 << 32 would wrap in C#, so -1 is stored instead. The divisions that
            // use maxCoordinate read it as unsigned, which gives 2^32 - 1.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;

            // For example, 8 bits gives 255, which is the divisor that maps raw codes onto the
            // Decode range.
            maxColor = (1 << bitsPerComponent) - 1;

            var decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;
            // The Decode array holds x and y ranges followed by one min/max pair per color
            // component. For example, RGB needs 10 entries.
            if (decodeArray == null || decodeArray.Length != 4 + colorComponentCount * 2)
            {
                return false;
            }

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            decodeMin = new double[colorComponentCount];
            decodeMax = new double[colorComponentCount];
            for (int cont = 0; cont < colorComponentCount; cont++)
            {
                decodeMin[cont] = decodeArray.GetElementAsNumber(cont * 2 + 4);
                decodeMax[cont] = decodeArray.GetElementAsNumber(cont * 2 + 5);
            }

            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Reads the flag.
        /// </summary>
        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always in the range 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Reads an x and y coordinate.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        private void ReadCoordinates(ref double x, ref double y)
        {
            // For example, with 8 bits and a range of 0 to 100, a raw value of 51 gives 51 * 100 /
            // 255 = 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        /// <summary>
        /// Reads a color.
        /// </summary>
        /// <param name="red">The red component.</param>
        /// <param name="green">The green component.</param>
        /// <param name="blue">The blue component.</param>
        /// <param name="vertexCount">The number of vertices for the current shading.</param>
        private void ReadColor(ref double red, ref double green, ref double blue, int vertexCount)
        {
            int i;
            double[] color = new double[8];

            for (i = 0; i < colorComponentCount; i++)
            {
                color[i] = decodeMin[i] + reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / maxColor;
            }

            byte[] rgbBytes = new byte[3];

            // A single function maps the value to all components; otherwise each function gives
            // one component.
            if (functions.Length == 1)
                color = functions[0].Calculate(color);
            else if (functions.Length > 1)
            {
                double[] input = color;
                color = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                    color[i] = functions[i].Calculate(input)[0];
            }

            // Channels are converted to bytes and back. For example, 255 becomes 1.0 and 128
            // becomes about 0.502.
            colorSpace.ConvertToRgb(color, 0, rgbBytes, 0, vertexCount);
            red = rgbBytes[0] / 255.0;
            green = rgbBytes[1] / 255.0;
            blue = rgbBytes[2] / 255.0;
        }

        /// <summary>
        /// Reads a single vertex together with its flag.
        /// </summary>
        /// <param name="vertex">The vertex to fill.</param>
        /// <param name="matrix">The shading matrix.</param>
        /// <param name="vertexCount">The number of vertices.</param>
        /// <returns>The read flag.</returns>
        internal int ResolveIcon(IconSet vertex, PdfMatrix matrix, int vertexCount)
        {
            // The fields are read in this order: flag, coordinates, then color.
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, vertexCount);

            // Each vertex begins on a byte boundary, so leftover bits are skipped.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Reads a batch of vertices.
        /// </summary>
        /// <param name="vertices">An array of the vertices.</param>
        /// <param name="offset">The starting offset in the array.</param>
        /// <param name="count">The number of vertices to read and write.</param>
        /// <param name="matrix">The shading matrix.</param>
        /// <param name="vertexCount">The number of vertices.</param>
        /// <returns>True on success, otherwise false (if no data left to read).</returns>
        internal bool BatchBuildImage(IconSet[] vertices, int offset, int count,
            PdfMatrix matrix, int vertexCount)
        {
            for (int i = offset; i < offset + count; i++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, vertexCount);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
