/*
 * Reads the vertices of a mesh shading bit by bit from its decoded stream and turns each into a
 * point transformed by a given matrix, with an RGB colour in 0..1. Init must succeed before any
 * read. It loads the bit widths, Decode ranges, colour space and functions, and it creates the bit
 * reader that every later call shares. Each vertex is read as coordinates, then colour components,
 * then the reader is aligned to the next byte. ReadVertex also reads a leading flag, while
 * ReadVertices fills a run of vertices without flags and stops early when the data ends.
 */
using CoreGraphics;
using Mivoza.Graphics.Xamarin.iOS.CoreGraphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// One decoded vertex: its position after the matrix transform and its colour components scaled
    /// to 0..1.
    /// </summary>
    class MeshVertex
    {
        #region Internal **Fields
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
        #endregion Internal **Fields
    }

    class MeshShadingReader
    {
        #region Private **Fields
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
        #endregion Private **Fields

        #region Internal *Methods
        /// <summary>
        /// Returns false when the shading is not a stream, when a coordinate or component width is
        /// zero, when the colour space has more than 8 components (ReadColor's fixed array) or when
        /// Decode does not hold 4 + 2 × componentCount numbers. With functions, each vertex carries
        /// one parametric value, so componentCount becomes 1 and Decode needs 6 entries. An RGB
        /// shading without functions needs 10.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;
            componentCount = shading.ColorSpace.ColorComponentCount;

            if (componentCount > 8)
                return false;
            if (shading.Functions.Length > 0)
                componentCount = 1;
            // (1 << 32) - 1 would give 0, because C# masks an int shift count to 5 bits. So 32
            // bits is stored as -1, which ReadCoordinates reads as uint 4294967295.
            maxCoordinateValue = (bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1);
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            if (decode == null || decode.Length != 4 + componentCount * 2) return false;
            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int idx = 0; idx < componentCount; idx++)
            {
                componentMin[idx] = decode.GetElementAsNumber(idx * 2 + 4);
                componentMax[idx] = decode.GetElementAsNumber(idx * 2 + 5);
            }
            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 whatever bitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps each raw value linearly onto its Decode range: with 8 bits, 0 gives xMin, 255 gives
        /// xMax and 128 gives about the midpoint. The uint casts keep a 32-bit raw value and the
        /// stored -1 maximum non-negative.
        /// </summary>
        void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinateValue;
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinateValue;
        }

        /// <summary>
        /// Decodes componentCount values into an 8-slot array, then maps them through any
        /// functions. A single function takes the whole array and returns the colour components.
        /// With several functions, each takes the same array and gives one component from its first
        /// output. The components are then converted to RGB bytes and scaled to 0..1.
        /// </summary>
        void ReadColor(ref double red, ref double green, ref double blue, int pixelCount)
        {
            double[] t = new double[8];
            for (int idx = 0; idx < componentCount; idx++)
                t[idx] = componentMin[idx] + (reader.ReadBits(bitsPerComponent) * (componentMax[idx] - componentMin[idx])) / maxComponentValue;
            byte[] rgb = new byte[3];

            if (functions.Length == 1)
                t = functions[0].Calculate(t);
            else if (functions.Length > 1)
            {
                double[] input = t;
                t = new double[8];
                for (int idx = 0; idx < functions.Length; idx++)
                    t[idx] = functions[idx].Calculate(input)[0];
            }
            colorSpace.ConvertToRgb(t, 0, rgb, 0, pixelCount);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }
        /// <summary>
        /// Returns the flag read before the vertex; the vertex's fields are overwritten in place.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int pixelCount)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, pixelCount);
            reader.ByteAlign();
            return flag;
        }
        /// <summary>
        /// Reads count vertices into vertices[start, start + count) with no flags. Returns false as
        /// soon as the data ends before a vertex, leaving the vertices read so far filled.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int pixelCount)
        {
            for (int idx = start; idx < start + count; idx++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[idx].x, ref vertices[idx].y);
                matrix.TransformPoint(ref vertices[idx].x, ref vertices[idx].y);
                ReadColor(ref vertices[idx].red, ref vertices[idx].green, ref vertices[idx].blue, pixelCount);
                reader.ByteAlign();
            };
            return true;
        }

        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        #endregion Internal *Methods
    }
}
