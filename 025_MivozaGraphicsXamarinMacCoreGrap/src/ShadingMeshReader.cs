/*
 * Reads the vertices of a shading mesh from the packed bit data of a shading stream, turning raw
 * integers into transformed positions and RGB colors. Init must succeed first. It checks the
 * stream's bit widths and Decode array, caches the ranges, color space and functions, and creates
 * the bit reader that the other members share. Callers then read vertices with ReadVertex, which
 * also returns the per-vertex flag, or with ReadVertices for runs without flags, watching
 * NoMoreData. After each vertex the reader skips to a byte boundary.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics;

    internal class ShadingMeshReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinate;
        private int maxComponent;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader reader;

        /// <summary>
        /// Reports the shared reader's state; this is valid only after Init has succeeded, because
        /// the reader is created there.
        /// </summary>
        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }
        /// <summary>
        /// Returns false without creating a reader when the shading is not a stream, a bit width is
        /// zero, the color space has more than eight components, or the Decode array has the wrong
        /// length.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;

            if (cosStream == null)
            {
                return false;
            }

            // Missing keys fall back to 0, 10 and 1 bits; a missing coordinate width then fails
            // the check below.
            bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // Eight is the size of the fixed component buffer in ReadColor.
            if (componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries one value, and the functions turn it
            // into color components.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // This is the largest raw value for the bit width, e.g. 255 for 8 bits. For 32 bits,
            // -1 is stored, which the uint cast in ReadCoordinates turns into 4294967295; on an
            // int, 1 << 32 shifts by 0, so the formula would give 0.
            maxCoordinate = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = cosStream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x and y ranges, then one min/max pair per component: 10 entries for
            // three components, or 6 when functions are used.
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

            reader = new BitStreamReader(cosStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits are kept, so the flag is always 0 to 3.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps raw values linearly onto the Decode range. With 8 bits and an x range of 0 to 100,
        /// a raw 51 gives 51 * 100 / 255 = 20. X is read before Y.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        /// <summary>
        /// Decodes componentCount values the same way as coordinates, passes them through any
        /// functions, converts them to 8-bit RGB through the color space, and scales each channel
        /// to 0 to 1, so a channel of 255 gives 1.0.
        /// </summary>
        private void ReadColor(ref double r, ref double g, ref double b, int colorCount)
        {
            int i;
            double[] components = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            byte[] rgb = new byte[3];

            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one.
                double[] input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                    components[i] = functions[i].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex's flag, position and color in stream order, transforms the position by
        /// matrix, and returns the flag for the caller to act on. It does not check NoMoreData
        /// itself.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, colorCount);

            // Skips padding bits so that the next vertex starts on a byte boundary.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1], which must already exist, and
        /// reads no flags. Returns false as soon as the data runs out, leaving the remaining
        /// entries untouched; a count of 0 returns true.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, colorCount);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
