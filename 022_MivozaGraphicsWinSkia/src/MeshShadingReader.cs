/*
 * Decodes the packed vertex data of a PDF mesh shading stream into ShadingVertex values in device
 * space. Init must succeed first: it reads the bit widths and Decode ranges from the stream
 * dictionary and creates the bit reader that every other member shares. Callers then pull vertices
 * in one of two ways, checking NoMoreData between reads: one at a time with a leading flag through
 * ReadVertexWithFlag, or in runs without flags through ReadVertices. Each vertex is read as
 * coordinates, then color, and the reader is moved to the next byte boundary after it.
 */
namespace Mivoza.Graphics.Win.Skia
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;

    //--------------------------------------------------------------
    internal class MeshShadingReader
    {
        //---------------------------------------------------------------------------
        private int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, colorComponentCount, maxCoordinate, maxComponent;
        /// <summary>
        /// Decode ranges that raw coordinate values are mapped into; set by Init.
        /// </summary>
        private double xMin, xMax, yMin, yMax;
        /// <summary>
        /// Per-component Decode ranges, one min/max pair for each color component value read from
        /// the stream.
        /// </summary>
        private double[] componentMin, componentMax;
        //
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        /// <summary>
        /// Created in Init and null before it, so NoMoreData and every read fail if Init was not
        /// called.
        /// </summary>
        private BitStreamReader reader;
        //
        internal MeshShadingReader()
        {
        }
        internal bool NoMoreData
        {
            get
            {
                return this.reader.NoMoreData;
            }
        }
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;

            // A missing BitsPerCoordinate reads as 0 and makes Init return false just below.
            this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
                return false;

            this.colorComponentCount = shading.ColorSpace.ColorComponentCount;
            // At most eight components are accepted, which matches the eight-slot buffer in
            // ReadColor.
            if (this.colorComponentCount > 8)
                return false;

            //constant is 1;
            if (shading.Functions.Length > 0)
                this.colorComponentCount = 1;

            // For 32 bits, 1 << 32 wraps in C#, so -1 is used; ReadCoordinates reads it as
            // unsigned, which gives 2^32 - 1.
            this.maxCoordinate = (this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1);
            // Raw components are scaled against this maximum; for example, 8 bits gives 255.
            this.maxComponent = ((1 << this.bitsPerComponent) - 1);
            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Decode needs one pair for x, one for y and one per component: three components need
            // 4 + 6 = 10 entries, and with functions only 6.
            if (decode == null || decode.Length != 4 + (this.colorComponentCount * 2))
                return false;

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);
            this.componentMin = new double[this.colorComponentCount];
            this.componentMax = new double[this.colorComponentCount];
            for (int i = 0; i < this.colorComponentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber((i * 2) + 4);
                this.componentMax[i] = decode.GetElementAsNumber((i * 2) + 5);
            }

            // All later reads come from this one reader, so vertex reads must follow the stream
            // order.
            this.reader = new BitStreamReader(shadingStream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;
            return true;
        }
        /// <summary>
        /// Keeps only the low two bits, so the result is 0 to 3 whatever BitsPerFlag is.
        /// </summary>
        private int ReadFlag()
        {
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }
        /// <summary>
        /// Maps each raw value linearly into its Decode range: with 8 bits, raw 128 and an x range
        /// of 0 to 100, x = 128 * 100 / 255 ≈ 50.2. The uint casts make 32-bit values and the -1
        /// maximum count as unsigned.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = this.xMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinate);
            y = this.yMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinate);
        }
        /// <summary>
        /// Scales each raw component into its Decode range, passes the result through the shading
        /// functions if there are any, then converts it with the color space to RGB bytes. These
        /// are returned as values from 0 to 1, so 255 gives 1.0. With one function, its output
        /// replaces the components; with several, each function gets the same input and supplies
        /// its first output.
        /// </summary>
        private void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            int i;
            // Eight slots cover the most components Init allows.
            double[] components = new double[8];
            for (i = 0; i < this.colorComponentCount; i++)
                components[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponent;
            byte[] rgb = new byte[3];
            if (this.functions.Length == 1)
                components = this.functions[0].Calculate(components);
            else if (this.functions.Length > 0)
            {
                double[] input = components;
                components = new double[this.functions.Length];
                for (i = 0; i < this.functions.Length; i++)
                    components[i] = this.functions[i].Calculate(input)[0];
            }
            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
            r = rgb[0] / 255d;
            g = rgb[1] / 255d;
            b = rgb[2] / 255d;
        }
        /// <summary>
        /// Reads one vertex that starts with a flag, transforms its point by matrix and returns the
        /// flag to the caller.
        /// </summary>
        internal int ReadVertexWithFlag(ShadingVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = this.ReadFlag();
            this.ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            this.ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, count);
            // Each vertex record starts on a byte boundary, so leftover bits are skipped.
            this.reader.ByteAlign();
            return flag;
        }
        /// <summary>
        /// Fills vertices[start] through vertices[start + vertexCount - 1] with vertices that have
        /// no flag. It returns false as soon as the data runs out and leaves the vertices read so
        /// far in place. The elements must already exist, since their fields are written through
        /// ref.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + vertexCount; i++)
            {
                if (this.reader.NoMoreData)
                    return false;
                this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                this.ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, count);
                this.reader.ByteAlign();
            }
            return true;
        }
    } //MeshShadingReader
}
