/*
 * Decodes the packed vertex data of a PDF mesh shading stream into MeshVertex objects with
 * transformed positions and RGB colours. Initialize must return true first. It reads the bit
 * widths and Decode ranges from the stream dictionary, creates the bit reader over the decoded
 * stream, and keeps the colour space and functions. After that, ReadVertexWithFlag reads a flag
 * followed by one vertex, and ReadVertices reads a run of vertices without flags. Both share the
 * one reader, so the order of calls must follow the layout of the data.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

        /// <summary>
        /// Largest raw coordinate value, 2^bits - 1; for 32 bits it is stored as -1, which becomes
        /// 4294967295 when cast to uint.
        /// </summary>
        private int maxCoordinateValue;

        private int maxComponentValue;

        private double minX;

        private double maxX;

        private double minY;

        private double maxY;

        /// <summary>
        /// Lower and upper Decode bounds per colour component, taken from the Decode pairs after
        /// the four coordinate entries.
        /// </summary>
        private double[] componentMin;

        private double[] componentMax;

        private PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        /// <summary>
        /// Bit reader over the decoded stream, shared by every read method; it stays null until
        /// Initialize succeeds.
        /// </summary>
        private BitStreamReader reader;

        internal MeshShadingReader()
        {
        }

        /// <summary>
        /// Only meaningful after Initialize has returned true, since the reader does not exist
        /// before that.
        /// </summary>
        internal bool IsEndOfData
        {
            get
            {
                return this.reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false before any bit reader is created when the shading is not a stream, a bit
        /// width is zero, there are more than eight components, or the Decode length does not
        /// match.
        /// </summary>
        internal bool Initialize(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;
            if (stream == null)
            {
                return false;
            }
            // A missing BitsPerCoordinate defaults to 0, so the check below makes the method fail.
            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }
            this.componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed eight-slot array, so more components could not be
            // held.
            if (this.componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries a single parametric value instead of full
            // colour, so only one Decode pair is expected.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }
            // For example, 8 bits gives 255 and 16 bits gives 65535. In C# 1 << 32 wraps to 1 and
            // would give 0, so 32 bits stores -1 instead, which the uint cast reads as 2^32 - 1.
            this.maxCoordinateValue = (this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1);
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
            // Decode holds xmin xmax ymin ymax and then a min/max pair per component: RGB without
            // functions needs 10 numbers, and any shading with functions needs 6.
            if (!(stream[PdfNames.Decode] is PdfCosArray decode) || decode.Length != 4 + this.componentCount * 2)
            {
                return false;
            }
            this.minX = decode.GetElementAsNumber(0);
            this.maxX = decode.GetElementAsNumber(1);
            this.minY = decode.GetElementAsNumber(2);
            this.maxY = decode.GetElementAsNumber(3);
            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];
            for (var i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }
            this.reader = new BitStreamReader(stream.DecodedStream);
            this.reader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Keeps only the low two bits, so the flag is 0 to 3 whatever BitsPerFlag is.
        /// </summary>
        private int ReadFlag()
        {
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps each raw value linearly onto its Decode range. With 8 bits, minX 0 and maxX 100, a
        /// raw 128 gives 128 * 100 / 255 ≈ 50.2. The uint casts keep 32-bit raw values
        /// non-negative.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = this.minX + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxX - this.minX) / (uint)this.maxCoordinateValue;
            y = this.minY + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxY - this.minY) / (uint)this.maxCoordinateValue;
        }

        /// <summary>
        /// Decodes componentCount values onto their Decode ranges and passes them through the
        /// shading functions if there are any. It then converts them to RGB bytes and scales those
        /// to 0..1. Slots past componentCount stay zero.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;
            var array = new double[8];
            for (i = 0; i < this.componentCount; i++)
            {
                // With 10-bit components and Decode 0 1, a raw 512 decodes to 512 / 1023 ≈ 0.5.
                array[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;
            }
            byte[] array2 = new byte[3];
            if (this.functions.Length == 1)
            {
                // A single function produces all colour components.
                array = this.functions[0].Calculate(array);
            }
            else if (this.functions.Length > 1)
            {
                // One function per colour component, each giving one output.
                var input = array;
                array = new double[8];
                for (i = 0; i < this.functions.Length; i++)
                {
                    array[i] = this.functions[i].Calculate(input)[0];
                }
            }
            // The first three bytes of the conversion output are read as red, green and blue and
            // divided by 255.
            this.colorSpace.ConvertToRgb(array, 0, array2, 0, colorCount);
            red = array2[0] / 255.0;
            green = array2[1] / 255.0;
            blue = array2[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag, coordinates and colour in that order, transforms the position by matrix,
        /// and byte-aligns the reader so the next vertex starts on a byte boundary. It returns the
        /// flag to the caller.
        /// </summary>
        internal int ReadVertexWithFlag(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            int result = this.ReadFlag();
            this.ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
            this.reader.ByteAlign();
            return result;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1], which must already exist
        /// because their fields are written by ref. It returns false once data runs out, keeping
        /// the vertices already read.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (var i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }
                this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);
                this.reader.ByteAlign();
            }
            return true;
        }
    }
}
