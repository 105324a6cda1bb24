/*
 * Decodes the packed vertex stream of a PDF mesh shading into positions and RGB colours.
 * EnableProject must succeed first. It reads the bit widths and Decode ranges from the stream
 * dictionary, checks them, and opens the BitStreamReader that all later reads share. ExtractAction
 * reads one vertex preceded by its flag, while HideActivator fills a run of vertices without
 * flags. Both map raw values through the Decode ranges, transform the point by the given matrix,
 * and move to the next byte after each vertex.
 */
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Reads the vertex data of a mesh shading stream.
    /// </summary>
    internal class DatabaseAttribute
    {
        #region Fields

        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

        private int maxCoordinate;

        private int maxComponent;

        private double minX;

        private double maxX;

        private double minY;

        private double maxY;

        private double[] componentMin;

        private double[] componentMax;

        private PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        private BitStreamReader reader;

        #endregion Fields

        #region Constructors

        internal DatabaseAttribute()
        {

        }

        #endregion Constructors

        #region Internal Properties

        internal bool RebuildNetwork
        {
            get
            {
                return this.reader.NoMoreData;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal bool EnableProject(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null)
            {
                return false;
            }

            // When a key is absent the defaults are 0 coordinate bits (rejected below), 10
            // component bits and 1 flag bit.
            this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if(this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed buffer of eight values, so larger colour spaces are
            // rejected.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries a single parametric value instead of one value
            // per colour component.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // In C#, 1 << 32 shifts by zero and gives 1. So 32 bits is stored as -1, which
            // ReadCoordinates casts to uint 4294967295. By comparison, 16 bits gives 65535.
            this.maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponent = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x and y ranges plus a min/max pair per component. An RGB shading
            // without functions needs 10 entries; with functions it needs 6.
            if (decodeArray == null || decodeArray.Length != 4 + this.componentCount * 2)
            {
                return false;
            }

            this.minX = decodeArray.GetElementAsNumber(0);
            this.maxX = decodeArray.GetElementAsNumber(1);
            this.minY = decodeArray.GetElementAsNumber(2);
            this.maxY = decodeArray.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (int index = 0; index < this.componentCount; index++)
            {
                this.componentMin[index] = decodeArray.GetElementAsNumber(index * 2 + 4);
                this.componentMax[index] = decodeArray.GetElementAsNumber(index * 2 + 5);
            }

            this.reader = new BitStreamReader(shadingStream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        #endregion Internal Methods

        #region Private Methods

        private int ReadFlag()
        {
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the Decode range, with uint casts so 32-bit values
            // stay unsigned. With 16 bits, a raw value of 32768 over an x range of 0 to 100 gives
            // about 50.0008.
            x = this.minX + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxX - this.minX) / (uint)this.maxCoordinate;
            y = this.minY + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxY - this.minY) / (uint)this.maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
        {
            int index;
            double[] values = new double[8];

            for (index = 0; index < this.componentCount; index++)
            {
                // Each component uses the same mapping: with 8 bits, a raw 255 over the range 0 to
                // 1 gives 1.0.
                values[index] = this.componentMin[index] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[index] - this.componentMin[index]) / this.maxComponent;
            }

            byte[] output = new byte[3];

            // With functions, the single decoded value is passed through the functions before
            // colour conversion: one function gives the whole colour, otherwise function i gives
            // component i.
            if (this.functions.Length == 1)
            {
                values = this.functions[0].Calculate(values);
            }
            else if (this.functions.Length > 1)
            {
                double[] input = values;
                values = new double[this.functions.Length];
                for (index = 0; index < this.functions.Length; index++)
                {
                    // Only the first output of each function is kept, giving one value per colour
                    // component.
                    values[index] = this.functions[index].Calculate(input)[0];
                }
            }

            this.colorSpace.ConvertToRgb(values, 0, output, 0, colorComponentCount);

            // ConvertToRgb writes bytes from 0 to 255, and dividing rescales them to 0 to 1, so
            // 128 gives about 0.502.
            red = output[0] / 255d;
            green = output[1] / 255d;
            blue = output[2] / 255d;
        }

        #endregion Private Methods

        #region Internal Methods

        /// <summary>
        /// Reads one flagged vertex into the given object and returns its flag, which ReadFlag
        /// masks to two bits. Unlike HideActivator, it does not check for the end of data first.
        /// </summary>
        internal int ExtractAction(OutlineList vertex, PdfMatrix matrix, int colorComponentCount)
        {
            int flag = this.ReadFlag();

            this.ReadCoordinates(ref vertex.activeManager, ref vertex.dataPosition);
            matrix.TransformPoint(ref vertex.activeManager, ref vertex.dataPosition);
            this.ReadColor(ref vertex.nextFilter, ref vertex.managerToken, ref vertex.parentVersion, colorComponentCount);
            // Skips the padding bits after the colour so the next vertex starts on a byte
            // boundary.
            this.reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills the existing vertices from start through start + count - 1; for example, start 2
        /// and count 3 fills 2, 3 and 4. Returns false as soon as the stream runs out, keeping the
        /// vertices already read.
        /// </summary>
        internal bool HideActivator(OutlineList[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
        {
            for (int index = start; index < start + count; index++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref vertices[index].activeManager, ref vertices[index].dataPosition);
                matrix.TransformPoint(ref vertices[index].activeManager, ref vertices[index].dataPosition);
                this.ReadColor(ref vertices[index].nextFilter, ref vertices[index].managerToken, ref vertices[index].parentVersion, colorComponentCount);
                this.reader.ByteAlign();
            }

            return true;
        }

        #endregion Internal Methods
    }
}
