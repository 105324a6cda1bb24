/*
 * Decodes the packed vertex stream of a PDF mesh shading into MeshVertex records that hold
 * transformed positions and RGB colours in 0..1. Init reads the bit widths and Decode ranges from
 * the shading dictionary and opens a BitStreamReader on the decoded stream. Init must return true
 * before any read, because the reader and ranges are set only there. Each vertex is read in stream
 * order: an optional flag, x and y scaled into the Decode range and mapped through the given
 * matrix, the colour values, then padding up to the next byte.
 */
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Holds one decoded mesh point. The read methods overwrite its fields in place, so callers
    /// must pass existing instances.
    /// </summary>
    internal class MeshVertex
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }

    internal class MeshShadingReader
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

        internal bool NoMoreData
        {
            get { return this.reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false and leaves the reader unset when the shading is not a stream, a required
        /// bit width is zero, the colour space has more than eight components, or Decode has the
        /// wrong length.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            var cosShading = shading.CosShading as PdfCosStream;

            if (cosShading == null) return false;

            // BitsPerCoordinate defaults to 0, so a dictionary without it fails the check below.
            this.bitsPerCoordinate = (int) cosShading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
            this.bitsPerComponent = (int) cosShading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
            this.bitsPerFlag = (int) cosShading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            if (this.componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries one parametric value instead of
            // colour components, so Decode then needs exactly 6 entries.
            if (shading.Functions.Length != 0) this.componentCount = 1;

            // At 32 bits the shift would overflow, so -1 is stored instead; the (uint) cast in
            // ReadCoordinates turns it into 4294967295.
            this.maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponent = (1 << this.bitsPerComponent) - 1;

            var decode = cosShading[PdfNames.Decode] as PdfCosArray;

            // The first four entries give the x and y ranges, followed by one min/max pair per
            // component; for example, three RGB components need 4 + 3*2 = 10 numbers.
            if (decode == null || decode.Length != 4 + this.componentCount*2) return false;

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (var i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber(i*2 + 4);
                this.componentMax[i] = decode.GetElementAsNumber(i*2 + 5);
            }

            this.reader = new BitStreamReader(cosShading.DecodedStream);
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

        /// <summary>
        /// Scales each raw value linearly into its Decode range. With 8 bits, maxCoordinate is 255,
        /// so raw 128 over an x range of 0..100 gives 128*100/255 ≈ 50.2.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = this.xMin + (uint) this.reader.ReadBits(this.bitsPerCoordinate)*(this.xMax - this.xMin)/ (uint) this.maxCoordinate;
            y = this.yMin + (uint) this.reader.ReadBits(this.bitsPerCoordinate)*(this.yMax - this.yMin)/ (uint) this.maxCoordinate;
        }

        /// <summary>
        /// The eight-slot buffer fits every component count Init accepts. Any functions then
        /// replace the decoded values, and the colour space converts the result to three bytes that
        /// are scaled to 0..1.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;

            var c = new double[8];
            for (i = 0; i < this.componentCount; i++)
            {
                c[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent)*(this.componentMax[i] - this.componentMin[i])/ this.maxComponent;
            }

            var rgba = new byte[3];

            if (this.functions.Length == 1)
            {
                // A single function maps the parametric value to all colour components.
                c = this.functions[0].Calculate(c);
            }
            else if (this.functions.Length != 0)
            {
                // Each function yields one colour component from the parametric value.
                var outputs = new double[8];
                for (i = 0; i < this.functions.Length; i++)
                {
                    outputs[i] = this.functions[i].Calculate(c)[0];
                }
                c = outputs;
            }

            this.colorSpace.ConvertToRgb(c, 0, rgba, 0, colorCount);

            red = rgba[0]/255d;
            green = rgba[1]/255d;
            blue = rgba[2]/255d;
        }

        /// <summary>
        /// Reads a vertex that begins with a flag and returns that flag. ByteAlign drops the
        /// leftover bits so the next vertex begins on a byte boundary.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            var a = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);

            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, colorCount);
            this.reader.ByteAlign();
            return a;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start+count-1] without reading flags. Returns
        /// false as soon as the stream runs out, with earlier entries already overwritten.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (var i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, colorCount);
                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
