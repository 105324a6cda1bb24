/*
 * Reads vertices for mesh-based shadings from a PDF stream's packed bits. Initialize pulls bit
 * widths, the Decode ranges, the color space and any functions from the shading and opens a bit
 * reader over the decoded stream; it must succeed before any read, since the reader is created
 * there. Each vertex is read as optional flag, coordinates scaled into the decode range and
 * transformed by a matrix, then color components that may pass through the functions before RGB
 * conversion, with the reader byte-aligned after every vertex.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ShadingMeshReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int colorComponentCount;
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

        internal ShadingMeshReader()
        {
        }

        /// <summary>
        /// Returns false, leaving the reader unset, when the shading is not a stream, a bit width
        /// is zero, there are more than 8 components or the Decode array length does not match.
        /// </summary>
        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int) shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int) shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int) shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.colorComponentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor collects components in a fixed 8-element array, so more than 8 cannot be
            // held.
            if (this.colorComponentCount > 8) { return false; }

            //1 color component if functions are used
            if (shading.Functions.Length != 0)
            {
                this.colorComponentCount = 1;
            }

            // A 32-bit width would overflow the shift; -1 becomes 4294967295 when cast to uint in
            // ReadCoordinates, the full 32-bit maximum.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds x and y ranges followed by a min/max pair per component; 3 components
            // need 10 entries.
            if (decode == null || decode.Length != 4 + this.colorComponentCount*2)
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
                this.componentMin[i] = decode.GetElementAsNumber(i*2 + 4);
                this.componentMax[i] = decode.GetElementAsNumber(i*2 + 5);
            }

            this.reader = new BitStreamReader(shadingStream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        internal bool NoMoreData => this.reader.NoMoreData;

        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept, giving 0 to 3.
            return this.reader.ReadBits(this.bitsPerFlag)&3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw integer linearly onto the decode range; with 8 bits, range 0 to 100 and
            // raw 128, x = 128 * 100 / 255, about 50.2.
            x = this.xMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate))*(this.xMax - this.xMin)/(uint)this.maxCoordinateValue;
            y = this.yMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate))*(this.yMax - this.yMin)/(uint)this.maxCoordinateValue;
        }

        /// <summary>
        /// The colorCount argument is passed unchanged to the color space's RGB conversion.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            double[] components = new double[8];

            int i;

            for (i = 0; i < this.colorComponentCount; i++)
            {
                components[i] = this.componentMin[i] + (this.reader.ReadBits(this.bitsPerComponent))*(this.componentMax[i] - this.componentMin[i])/this.maxComponentValue;
            }

            byte[] rgb = new byte[3];

            // The returned RGB bytes are scaled to 0..1; for example 255 becomes 1.0.
            if (this.functions.Length == 1)
            {
                components = this.functions[0].Calculate(components);
            }
            else if (this.functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one.
                double[] input = components;
                components = new double[8];
                for (i = 0; i < this.functions.Length; i++)
                    components[i] = this.functions[i].Calculate(input)[0];
            }

            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            red = rgb[0]/255d;
            green = rgb[1]/255d;
            blue = rgb[2]/255d;
        }

        /// <summary>
        /// Reads the flag first, then one vertex, storing x and y in idLength and windowID and red,
        /// green and blue in messageLength, firstUserData and idInstance; returns the flag.
        /// </summary>
        internal int ReadVertex(DriveAttribute vertex, PdfMatrix matrix, int colorCount)
        {
            int flag = this.ReadFlag();
            this.ReadCoordinates(ref vertex.idLength, ref vertex.windowID);
            matrix.TransformPoint(ref vertex.idLength, ref vertex.windowID);
            this.ReadColor(ref vertex.messageLength, ref vertex.firstUserData, ref vertex.idInstance, colorCount);
            this.reader.ByteAlign();
            return flag;
        }


        /// <summary>
        /// Reads count vertices with no flags into vertices from start, returning false as soon as
        /// the reader runs dry, which leaves the remaining slots untouched.
        /// </summary>
        internal bool ReadVertices(DriveAttribute[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData) { return false; }

                this.ReadCoordinates(ref vertices[i].idLength, ref vertices[i].windowID);
                matrix.TransformPoint(ref vertices[i].idLength, ref vertices[i].windowID);
                this.ReadColor(ref vertices[i].messageLength, ref vertices[i].firstUserData, ref vertices[i].idInstance, colorCount);
                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
