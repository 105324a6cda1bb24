/*
 * Reads the vertices of a stream-based mesh shading from a packed bit stream. Init takes the bit
 * widths and the Decode array from the shading dictionary, opens a bit reader over the decoded
 * stream, and returns false when the shading cannot be read this way. ReadVertex and ReadVertices
 * then read vertices in stream order. Each vertex has its coordinates mapped into the Decode
 * ranges and then through the caller's matrix, and its color components mapped, optionally run
 * through the shading functions, and converted to RGB in 0..1. Init must succeed before any read,
 * because the reader, ranges and functions are set only there.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    class MeshShadingReader
    {
        /// <summary>
        /// Field widths in bits for one coordinate, one color component and one edge flag;
        /// componentCount is the number of color values stored per vertex.
        /// </summary>
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;

        /// <summary>
        /// Largest raw value a coordinate or component field can hold, used as the divisor that
        /// maps raw values onto the Decode ranges; for example, 8 bits gives 255.
        /// </summary>
        uint maxCoordinate;
        uint maxComponent;

        /// <summary>
        /// Decode ranges for x and y; a raw 0 maps to the minimum and a raw maxCoordinate maps to
        /// the maximum.
        /// </summary>
        double xMin;
        double xMax;
        double yMin;
        double yMax;

        /// <summary>
        /// Per-component Decode ranges, sized to componentCount in Init.
        /// </summary>
        double[] componentMin;
        double[] componentMax;

        MivaFen.Graphics.PdfColorSpace colorSpace;
        MivaFen.PdfFunctions.PdfFunction[] functions;

        MivaFen.Core.BitStreamReader reader;

        internal MeshShadingReader()
        {
        }

        internal bool EndOfData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Init(MivaFen.Rendering.Core.GraphicShading shading)
        {
            var streamShading = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;

            if (streamShading == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate defaults to 0, which the check below rejects, so a
            // coordinate width must be present.
            this.bitsPerCoordinate = (int)streamShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)streamShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)streamShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor collects components in a fixed buffer of 8, so wider color spaces are
            // refused here.
            if (componentCount > 8)
            {
                return false;
            }

            if (shading.Functions.Length != 0)
            {
                componentCount = 1; // colors are given as a single function input
            }

            // In C#, 1 << 32 wraps to 1 because the shift count is masked to 5 bits, so 32 bits is
            // special-cased to all ones; 16 bits gives 65535.
            this.maxCoordinate = (uint)(this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1);
            // Same mask idea for components: with 8 bits, 1 << 8 = 256 and the decrement leaves
            // 255.
            this.maxComponent = (uint)1 << bitsPerComponent;
            --this.maxComponent;

            var decodeArray = streamShading[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;

            // Decode needs an x pair, a y pair and one pair per component; RGB without functions
            // needs 10 entries, and with functions (one component) it needs 6.
            if (decodeArray == null || decodeArray.Length != (4 + (2 * componentCount)))
            {
                return false;
            }

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; ++i)
            {
                componentMin[i] = decodeArray.GetElementAsNumber((i * 2) + 4);
                componentMax[i] = decodeArray.GetElementAsNumber((i * 2) + 5);
            }

            reader = new MivaFen.Core.BitStreamReader(streamShading.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits of the flag are kept, so the result is always 0..3.
        /// </summary>
        int ReadFlag()
        {
            return this.reader.ReadBits(bitsPerFlag) & 3;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map from raw value to range: with 8 bits, a raw 128 and x range 0..100, x =
            // 128 * 100 / 255 ≈ 50.2.
            x = this.xMin + ((double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / maxCoordinate);
            y = this.yMin + ((double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / maxCoordinate);
        }

        /// <summary>
        /// Reads componentCount raw values, decodes them like coordinates, turns them into
        /// color-space components, and converts those to RGB scaled to 0..1.
        /// </summary>
        void ReadColor(ref double r, ref double g, ref double b, int colorComponentCount)
        {
            int componentIndex;
            double[] components = new double[8];

            for (componentIndex = 0; componentIndex < this.componentCount; ++componentIndex)
            {
                components[componentIndex] = this.componentMin[componentIndex] + ((double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[componentIndex] - this.componentMin[componentIndex]) / maxComponent);
            }

            byte[] rgb = new byte[3];

            // A single function yields all components; an array of functions yields one component each.
            if (this.functions.Length == 1)
            {
                components = this.functions[0].Calculate(components);
            }
            else if (this.functions.Length > 1)
            {
                // With several functions, each function gets the same inputs and contributes only
                // its first output, so there is one output component per function.
                double[] outputs = new double[8];

                for (int functionIndex = 0; functionIndex < this.functions.Length; ++functionIndex)
                {
                    outputs[functionIndex] = this.functions[functionIndex].Calculate(components)[0];
                }

                components = outputs;
            }

            // colorComponentCount comes from the caller and is passed straight to the color space
            // conversion.
            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorComponentCount);

            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex with a leading edge flag and returns that flag, so the caller can
        /// decide how this vertex joins the previous ones.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int colorComponentCount)
        {
            var edgeFlag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, colorComponentCount);

            // Each vertex starts on a byte boundary, so any leftover bits are skipped before the
            // next read.
            this.reader.ByteAlign();

            return edgeFlag;
        }

        /// <summary>
        /// Fills count vertices from index start without reading edge flags. It returns false as
        /// soon as the data runs out, leaving any vertices already read in place.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int colorComponentCount)
        {
            for (int i = start; i < start + count; ++i)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, colorComponentCount);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
