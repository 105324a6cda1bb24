/*
 * Decodes the packed vertex data of a PDF mesh shading stream into MeshVertex records. Initialize
 * must succeed first: it reads the bit widths and the Decode array, and opens a BitStreamReader on
 * the decoded stream. ReadVertex and ReadVertices then consume bits from that shared reader in
 * order. Each raw value is scaled into its Decode range and positions are mapped through the
 * caller's matrix. Colours pass through any shading functions and the colour space to RGB in 0..1.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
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

        internal MeshShadingReader()
        {}

        /// <summary>
        /// Reader is only assigned at the end of a successful Initialize, so reading this before
        /// then throws.
        /// </summary>
        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// On any false return the earlier fields may already be overwritten, and the reader is
        /// left as it was.
        /// </summary>
        internal bool Initialize(GraphicShading shading)
        {
            var cosStream = shading.CosShading as PdfCosStream;

            if (cosStream == null)
            {
                return false;
            }

            // With no BitsPerCoordinate entry the default of 0 makes the check below reject the
            // shading.
            this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor packs components into a fixed eight-slot array, so more components cannot
            // be held.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions present, each vertex carries a single input value to the functions
            // instead of one value per colour component.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // C# masks int shift counts to five bits, so 1 << 32 would give 1. For 32 bits, -1 is
            // stored instead, and ReadCoordinates casts it to uint, giving 0xFFFFFFFF. For 8 bits
            // the maximum is 255.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
            
            var decode = cosStream[PdfNames.Decode] as PdfCosArray;

            // The layout is xmin, xmax, ymin, ymax, then a min/max pair per component, so one
            // component needs 6 entries.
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

            for (var i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            this.reader = new BitStreamReader(cosStream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return this.reader.ReadBits(this.bitsPerFlag) & 0x3;
        }

        /// <summary>
        /// Example: 8 bits, raw value 128, xMin 0, xMax 510 gives 0 + 128 * 510 / 255 = 256.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = this.xMin +
                (((uint)this.reader.ReadBits(this.bitsPerCoordinate)) *
                 (this.xMax - this.xMin) / (uint)this.maxCoordinateValue);

            y = this.yMin +
                (((uint)this.reader.ReadBits(this.bitsPerCoordinate)) *
                 (this.yMax - this.yMin) / (uint)this.maxCoordinateValue);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            var i = 0;
            var components = new double[8];

            for (; i < this.componentCount; i++)
            {
                components[i] = this.componentMin[i] +
                                (this.reader.ReadBits(this.bitsPerComponent)*
                                 (this.componentMax[i] - this.componentMin[i])/this.maxComponentValue);
            }

            var rgb = new byte[3];

            // A single function gives all components; otherwise each function gives one component.
            if (this.functions.Length == 1)
            {
                components = this.functions[0].Calculate(components);
            }
            else if (this.functions.Length != 0)
            {
                var outputs = new double[this.functions.Length];
                for (i = 0; i < this.functions.Length; i++)
                {
                    outputs[i] = this.functions[i].Calculate(components)[0];
                }
                components = outputs;
            }

            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            // ConvertToRgb yields bytes, so dividing by 255 puts each channel in 0..1.
            red = rgb[0]/255.0;
            green = rgb[1]/255.0;
            blue = rgb[2]/255.0;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            var flag = this.ReadFlag();

            this.ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);

            // Each vertex starts on a byte boundary, so leftover bits after its colour are
            // skipped.
            this.reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Unlike ReadVertex, no flag is read here. Every slot from start to start + count - 1 must
        /// already hold a MeshVertex.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (var i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData)
                {
                    // Returns false when data runs out before count vertices are read; slots
                    // filled so far keep their new values.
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
