using System.Linq;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;

using CGPoint = System.Drawing.PointF;
using CGSize = System.Drawing.Size;
using CGRect = System.Drawing.Rectangle;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Shading vertex with position and color.
    /// </summary>
    internal class ShadingVertex
    {
        /// <summary>
        /// X coordinate.
        /// </summary>
        internal double X;

        /// <summary>
        /// Y coordinate.
        /// </summary>
        internal double Y;

        /// <summary>
        /// Red component.
        /// </summary>
        internal double R;

        /// <summary>
        /// Green component.
        /// </summary>
        internal double G;

        /// <summary>
        /// Blue component.
        /// </summary>
        internal double B;

    }

    /// <summary>
    /// Decodes shading vertex data from bit stream.
    /// </summary>
    internal class ShadingDataReader
    {
        /// <summary>
        /// Bits per coordinate.
        /// </summary>
        private int bitsPerCoordinate;
        
        /// <summary>
        /// Bits per color component.
        /// </summary>
        private int bitsPerComponent; 

        /// <summary>
        /// Bits per flag.
        /// </summary>
        private int bitsPerFlag;

        /// <summary>
        /// Number of color components.
        /// </summary>
        private int componentCount;

        /// <summary>
        /// Maximum coordinate value.
        /// </summary>
        private int maxCoordinateValue;

        /// <summary>
        /// Maximum color component value.
        /// </summary>
        private int maxComponentValue;

        /// <summary>
        /// Minimum X value.
        /// </summary>
        private double minX;

        /// <summary>
        /// Maximum X value.
        /// </summary>
        private double maxX;

        /// <summary>
        /// Minimum Y value.
        /// </summary>
        private double minY;

        /// <summary>
        /// Maximum Y value.
        /// </summary>
        private double maxY;

        /// <summary>
        /// Minimum color component values.
        /// </summary>
        private double[] minComponents;

        /// <summary>
        /// Maximum color component values.
        /// </summary>
        private double[] maxComponents;

        /// <summary>
        /// Shading color space.
        /// </summary>
        private PdfColorSpace colorSpace;

        /// <summary>
        /// Shading functions.
        /// </summary>
        private PdfFunction[] functions;

        /// <summary>
        /// Bit stream reader.
        /// </summary>
        private BitStreamReader reader;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShadingDataReader"/> class.
        /// </summary>
        internal ShadingDataReader()
        {
        }

        /// <summary>
        /// True if the stream has no more data.
        /// </summary>
        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Initializes the reader from the shading stream.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;

            // A missing BitsPerCoordinate or BitsPerComponent defaults to 0, and the check below
            // rejects it.
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into an 8-element buffer, so a color space with more than 8
            // components is refused.
            if (componentCount > 8)
                return false;

            // When functions are present, each vertex carries one parametric value instead of
            // color components.
            if (shading.Functions.Length != 0)
                componentCount = 1;

            // At 32 bits, 1 << 32 would wrap around in int, so -1 is stored instead.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            // For example, 10 bits gives a maximum of 1023, so a raw value of 1023 maps to the
            // upper decode bound.
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Decode must hold an x range, a y range, and one min/max pair per component. With 3
            // components that is 4 + 6 = 10 entries.
            if (decode == null || decode.Length != 4 + componentCount * 2)
                return false;

            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);

            minComponents = new double[componentCount];
            maxComponents = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                minComponents[i] = decode.GetElementAsNumber(i * 2 + 4);
                maxComponents[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Reads an edge flag.
        /// </summary>
        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept, giving values 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Reads point coordinates.
        /// </summary>
        private void ReadPoint(ref double x, ref double y)
        {
            // The raw value is scaled linearly into the decode range. For example, with 8 bits, a
            // range of 0 to 100 and a raw value of 51, the result is 51 × 100 / 255 = 20.
            x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
            y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
        }

        /// <summary>
        /// Reads colors.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int index;
            double[] values = new double[8];

            for (index = 0; index < componentCount; index++)
                values[index] = minComponents[index] + reader.ReadBits(bitsPerComponent) * (maxComponents[index] - minComponents[index]) / maxComponentValue;

            byte[] rgb = new byte[3];

            // The function output replaces the decoded values before conversion to RGB; with one
            // function per component, each function yields one component.
            if (functions.Length == 1)
                values = functions[0].Calculate(values);
            else if (functions.Length > 1)
            {
                double[] input = values;
                values = new double[8];
                for (index = 0; index < functions.Length; index++)
                    values[index] = functions[index].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(values, 0, rgb, 0, colorCount);

            // RGB bytes are scaled to the range 0 to 1.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads a vertex preceded by its edge flag and returns the flag.
        /// </summary>
        internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int colorCount)
        {
            int result = ReadFlag();
            ReadPoint(ref vertex.X, ref vertex.Y);

            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, colorCount);

            // Each vertex starts on a byte boundary, so leftover bits are skipped after the color.
            reader.ByteAlign();

            return result;
        }

        /// <summary>
        /// Reads a range of vertices without edge flags.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                // The stream is checked only before each vertex. If data runs out partway, the
                // method returns false, and the vertices already read stay updated.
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
