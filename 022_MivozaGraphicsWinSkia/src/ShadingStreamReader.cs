/*
 * Reads the packed vertex data of a PDF mesh shading stream and turns each vertex into a
 * transformed position and an RGB color in the range 0 to 1. Init must succeed before any other
 * member is used. It reads the bit widths and Decode ranges from the stream dictionary, keeps the
 * color space and functions, and opens a bit reader on the decoded data. ReadVertex and
 * ReadVertices then consume vertices in stream order through that one shared bit reader, each
 * vertex ending on a byte boundary, and NoMoreData reports when the data is used up.
 */
using MivaFen;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Win.Skia
{
    internal class ShadingStreamReader
    {
        /// <summary>
        /// Width in bits of each raw x and y value. It is read with a default of 0, which makes
        /// Init fail when the key is absent.
        /// </summary>
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// Largest raw value for each bit width, used as the divisor when scaling raw values into
        /// the Decode ranges.
        /// </summary>
        private int maxCoordinateValue;
        private int maxComponentValue;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;

        /// <summary>
        /// Decode range of each color component, one entry per component that Init accepted.
        /// </summary>
        private double[] componentMin;
        private double[] componentMax;

        private PdfColorSpace colorSpace;

        private PdfFunctions.PdfFunction[] functions;

        private BitStreamReader bitReader;

        internal ShadingStreamReader()
        {
        }

        internal bool NoMoreData
        {
            get
            {
                return this.bitReader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unusable, in four cases: the shading is not a stream,
        /// either bit width is zero, the color space has more than eight components, or the Decode
        /// array has the wrong length.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed eight-slot buffer, so larger color spaces are
            // refused.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions present, the stream carries one value per vertex and the functions
            // turn it into color, so only one component is read and decoded.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // At 32 bits the mask is -1 as an int; coordinate scaling reads it as unsigned, 2^32 - 1.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            // For example, 8 bits gives 255 and 16 bits gives 65535.
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode holds an x range, a y range, then a min and max for each component. An RGB
            // shading without functions needs 4 + 3 * 2 = 10 numbers; one with functions needs 6.
            if (decode == null || decode.Length != (4 + this.componentCount * 2))
            {
                return false;
            }

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (int index = 0; index < this.componentCount; index++)
            {
                this.componentMin[index] = decode.GetElementAsNumber((index * 2) + 4);
                this.componentMax[index] = decode.GetElementAsNumber((index * 2) + 5);
            }

            // The bit reader is created only after every check has passed.
            this.bitReader = new BitStreamReader(stream.DecodedStream);
            this.bitReader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits are kept, so the flag is always 0 to 3 whatever BitsPerFlag says.
        /// </summary>
        private int ReadFlag()
        {
            return this.bitReader.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the Decode range. With 8 bits, xMin 0 and xMax 510,
            // a raw 128 gives 0 + 128 * 510 / 255 = 256.
            x = this.xMin + (uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
            y = this.yMin + (uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int pixelCount)
        {
            int index;

            double[] components = new double[8];

            for (index = 0; index < this.componentCount; index++)
            {
                // The same linear mapping applies per component: 8 bits, range 0 to 1 and raw 51
                // give 51 / 255 = 0.2.
                components[index] = this.componentMin[index] + this.bitReader.ReadBits(this.bitsPerComponent) * (this.componentMax[index] - this.componentMin[index]) / this.maxComponentValue;
            }

            byte[] rgb = new byte[3];

            // A single function maps the decoded input to all color components.
            if (this.functions.Length == 1)
            {
                components = this.functions[0].Calculate(components);
            }
            else if (this.functions.Length != 0)
            {
                // An array of functions gives one component each.
                double[] input = components;
                components = new double[this.functions.Length];
                for (index = 0; index < this.functions.Length; index++)
                {
                    components[index] = this.functions[index].Calculate(input)[0];
                }
            }

            // pixelCount is passed unchanged to the color space conversion, which fills three
            // bytes. Dividing by 255 below scales them to 0 to 1, so 128 becomes about 0.502.
            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, pixelCount);

            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        /// <summary>
        /// Reads one vertex in the order its fields are packed, flag first, and returns that flag
        /// to the caller. The matrix is applied to the position before the color is read, and the
        /// reader then skips to the next whole byte for the following vertex.
        /// </summary>
        internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int pixelCount)
        {
            int flag = this.ReadFlag();
            this.ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, pixelCount);
            this.bitReader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills count consecutive array slots from startIndex without reading any flag, for vertex
        /// data that carries only position and color. Returns false as soon as the data runs out,
        /// leaving the slots already read filled and the rest unchanged. The array entries must
        /// already exist, because their fields are written in place.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int startIndex, int count, PdfMatrix matrix, int pixelCount)
        {
            for (int index = startIndex; index < startIndex + count; index++)
            {
                if (bitReader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
                matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);
                ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, pixelCount);
                bitReader.ByteAlign();
            }

            return true;
        }
    }
}
