/*
 * Decodes vertices from a PDF mesh shading's bit-packed stream, turning each into a page position
 * and an RGB color held in a ComponentSettings. Initialize must succeed first: it checks the
 * stream dictionary, caches bit widths and Decode ranges, and opens the bit reader that every
 * later read shares. A vertex is read as x and y mapped through the Decode ranges and the given
 * matrix, then color components, optionally passed through the shading functions and converted to
 * RGB, then alignment to the next byte. ReadVertex reads a leading flag before this; ReadVertices
 * does not, and EndOfData lets callers stop when the reader is exhausted.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class IconType
    {
        #region Fields

        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int colorComponentCount;
        /// <summary>
        /// Largest raw coordinate value, 2^bits - 1. For 32 bits it is stored as -1, so the uint
        /// cast in ReadCoordinates yields 4294967295.
        /// </summary>
        private int maxCoordinateValue;
        private int maxComponentValue;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private Pdf.Graphics.PdfColorSpace colorSpace;
        private Pdf.PdfFunctions.PdfFunction[] functions;
        private Pdf.Core.BitStreamReader reader;
        #endregion Fields

        #region Constructors

        internal IconType()
        { }

        #endregion Constructors

        #region Properties

        internal bool EndOfData
        { 
            get 
            { 
                return this.reader.NoMoreData; 
            } 
        }

        #endregion Properties

        internal bool Initialize(Pdf.Rendering.Core.GraphicShading shading)
        {
            Pdf.Core.Cos.PdfCosStream shadingStream = shading.CosShading as Pdf.Core.Cos.PdfCosStream;

            if (shadingStream == null)
            {
                return false;
            }

            // Missing keys take the fallback passed here. A coordinate width of 0, which is the
            // fallback, makes the check below reject the shading.
            this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerComponent, 0xA);
            this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerFlag, 0x1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            // Bounds the widths the later shifts and reads depend on: coordinates 1 to 32 bits,
            // components 1 to 16 bits, flags 0 to 8 bits.
            if (this.bitsPerCoordinate < 1 || this.bitsPerCoordinate > 32 ||
                this.bitsPerComponent < 1 || this.bitsPerComponent > 16 ||
                this.bitsPerFlag < 0 || this.bitsPerFlag > 8)
            {
                return false;
            }

            this.colorComponentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed array of 8, so color spaces with more components are
            // refused.
            if (this.colorComponentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries a single input value for them
            // instead of full color components.
            if (shading.Functions.Length != 0)
            {
                this.colorComponentCount = 1;
            }

            // In C#, 1 << 32 wraps to 1, so the 32-bit case is written directly as -1, with all
            // bits set.
            this.maxCoordinateValue = (this.bitsPerCoordinate == 0x20) ? -1 : ((1 << this.bitsPerCoordinate) - 1);
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            Pdf.Core.Cos.PdfCosArray decode = shadingStream[Pdf.Core.PdfNames.Decode] as Pdf.Core.Cos.PdfCosArray;

            // Decode holds the x and y ranges, then one min/max pair per component. For example, 3
            // components need 4 + 6 = 10 numbers.
            if (decode == null || decode.Length != (4 + (this.colorComponentCount * 2)))
            {
                return false;
            }

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.colorComponentCount];
            this.componentMax = new double[this.colorComponentCount];

            for (int i = 0; i < this.colorComponentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            // The reader is created only after every check has passed.
            this.reader = new Pdf.Core.BitStreamReader(shadingStream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept, so the result is always 0 to 3.
            return (this.reader.ReadBits(this.bitsPerFlag) & 0x3);
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps a raw value r linearly into [min, max]. With 8 bits, an x range of 0..100 and r
            // = 51, x = 0 + 51 * 100 / 255 = 20. The uint casts let 32-bit raw values and the -1
            // maximum divide correctly.
            x = this.xMin + (((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin)) / (uint)this.maxCoordinateValue);
            y = this.yMin + (((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin)) / (uint)this.maxCoordinateValue);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int conversionOption)
        {
            int i;
            // Sized 8 to match the limit enforced in Initialize; unused slots stay 0.
            double[] components = new double[8];

            for (i = 0; i < this.colorComponentCount; i++)
            {
                components[i] = this.componentMin[i] + ((this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i])) / this.maxComponentValue);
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

            // The color space writes 8-bit RGB values, which are scaled back to 0..1 below.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionOption);

            red = (double)rgb[0] / 255;
            green = (double)rgb[1] / 255;
            blue = (double)rgb[2] / 255;
        }

        /// <summary>
        /// Reads one vertex in stream order: flag, coordinates, color, then byte alignment so the
        /// next vertex starts on a byte boundary. Returns the flag. It does not check EndOfData, so
        /// callers must do so first.
        /// </summary>
        internal int ReadVertex(ComponentSettings vertex, Pdf.Graphics.PdfMatrix matrix, int conversionOption)
        {
            int flag = this.ReadFlag();

            this.ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            this.ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, conversionOption);
            this.reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills count existing elements of vertices starting at start, reading no flags. Returns
        /// false as soon as data runs out; elements read before that keep their new values and the
        /// rest stay unchanged.
        /// </summary>
        internal bool ReadVertices(ComponentSettings[] vertices, int start, int count, Pdf.Graphics.PdfMatrix matrix, int conversionOption)
        {
            for (int i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                this.ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, conversionOption);
                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
