/*
 * Decodes the packed vertex stream of a mesh-style shading into device-space points with RGB
 * colors. Init must succeed first. It reads the bit widths and Decode ranges from the shading's
 * stream dictionary, stores the color space and functions, and opens a bit reader over the decoded
 * stream. Callers then pull vertices with ReadVertex, which also returns each vertex's edge flag,
 * or with ReadVertices for runs without flags, and check NoMoreData to stop. All reads share one
 * reader position, so calls must follow the stream's vertex order.
 */
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

        /// <summary>
        /// Largest raw coordinate, 2^bits - 1. It is -1 for 32 bits, which becomes 4294967295 once
        /// cast to uint.
        /// </summary>
        private int maxCoordinateValue;

        private int maxComponentValue;

        private double xMin;

        private double xMax;

        private double yMin;

        private double yMax;

        /// <summary>
        /// One Decode range per color component, componentCount entries each.
        /// </summary>
        private double[] componentMin;

        private double[] componentMax;

        private MivaFen.Graphics.PdfColorSpace colorSpace;

        private MivaFen.PdfFunctions.PdfFunction[] functions;

        /// <summary>
        /// Shared by every read method; each value read advances its position.
        /// </summary>
        private MivaFen.Core.BitStreamReader reader;

        internal MeshShadingReader()
        {
        }

        /// <summary>
        /// Valid only after a successful Init, because the reader is created there.
        /// </summary>
        internal bool NoMoreData
        {
            get => this.reader.NoMoreData;
        }

        internal bool Init(MivaFen.Rendering.Core.GraphicShading shading)
        {
            // Only stream-based shadings carry vertex data; any other kind makes Init fail.
            MivaFen.Core.Cos.PdfCosStream stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
            if (stream == null)
            {
                return false;
            }
            // A missing BitsPerCoordinate reads as 0, and zero is rejected below, so the key is
            // effectively required.
            this.bitsPerCoordinate = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            this.bitsPerComponent = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            this.bitsPerFlag = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }
            this.componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor collects components in a fixed 8-slot buffer, so more components than that
            // are refused.
            if (this.componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries one parametric value instead of color
            // components.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }
            // C# masks a 32-bit shift count, so 1 << 32 would give 1, not 2^32; -1 is used
            // instead. For 16 bits the maximum is 65535.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
            MivaFen.Core.Cos.PdfCosArray decode = ((MivaFen.Core.Cos.PdfCosDictionary)stream)[PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
            // Decode must hold the x and y ranges plus one range per component. RGB without
            // functions needs 4 + 3*2 = 10 numbers; with a function it needs 6.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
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
                this.componentMin[index] = decode.GetElementAsNumber(index * 2 + 4);
                this.componentMax[index] = decode.GetElementAsNumber(index * 2 + 5);
            }
            // Every earlier step can still return false, so the reader and color sources are set
            // only on success.
            this.reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
            this.reader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 whatever BitsPerFlag is.
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the Decode range. With 8 bits, xMin 0 and xMax 100,
            // raw 255 gives 100 and raw 51 gives 20. The uint casts keep 32-bit raw values and the
            // maximum non-negative.
            x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
            y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int conversionOption)
        {
            int index;
            // The 8 slots match the limit checked in Init.
            double[] components = new double[8];
            for (index = 0; index < this.componentCount; index++)
            {
                // Uses the same linear mapping as coordinates: an 8-bit raw 128 over the range
                // 0..1 gives about 0.502.
                components[index] = this.componentMin[index] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[index] - this.componentMin[index]) / this.maxComponentValue;
            }
            byte[] rgb = new byte[3];
            if (this.functions.Length != 0)
            {
                // A single function yields all components; otherwise each function yields one.
                if (this.functions.Length == 1)
                {
                    components = this.functions[0].Calculate(components);
                }
                else
                {
                    // Every function receives the same input components; only the first value of
                    // each result is kept, stored at that function's index.
                    double[] input = components;
                    components = new double[8];
                    for (index = 0; index < this.functions.Length; index++)
                    {
                        components[index] = this.functions[index].Calculate(input)[0];
                    }
                }
            }
            // The color space turns the components into 8-bit RGB; dividing by 255 puts each
            // channel in 0..1.
            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads in stream order: flag, coordinates, color, then skips to the next byte boundary,
        /// because each vertex starts byte-aligned. The point is moved into device space with
        /// matrix before it is stored. The caller uses the returned flag to decide how this vertex
        /// joins earlier ones.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int conversionOption)
        {
            int flag = this.ReadFlag();
            this.ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            this.ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, conversionOption);
            this.reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start+count-1] with the same layout as ReadVertex
        /// but without a flag; each slot must already hold a MeshVertex object. Returns false as
        /// soon as the stream runs out and leaves later slots unchanged, so callers must discard a
        /// partly read run.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int conversionOption)
        {
            for (int index = start; index < start + count; index++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }
                this.ReadCoordinates(ref vertices[index].x, ref vertices[index].y);
                matrix.TransformPoint(ref vertices[index].x, ref vertices[index].y);
                this.ReadColor(ref vertices[index].red, ref vertices[index].green, ref vertices[index].blue, conversionOption);
                this.reader.ByteAlign();
            }
            return true;
        }
    }
}
