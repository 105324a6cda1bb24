/*
 * Reads vertices of a PDF mesh shading from the shading's decoded stream through a bit reader.
 * Init must succeed before any read. It stores the bit widths, Decode ranges, color space and
 * functions that every later read uses. Each vertex is read as coordinates, then color components,
 * then a byte alignment. ReadVertex also reads a leading flag, while ReadVertices does not.
 * Coordinates are transformed by the caller's matrix, and colors come out as RGB values from 0 to
 * 1.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class MeshShadingReader
    {
        /// <summary>
        /// maxCoordinate and maxComponent are the largest raw values for their bit widths; they
        /// serve as divisors when raw values are mapped onto the Decode ranges.
        /// </summary>
        int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinate, maxComponent;
        double xMin, xMax, yMin, yMax;
        double[] componentMin, componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        MivaFen.Core.BitStreamReader reader;

        internal bool EndOfData
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false if the shading is not a stream, if a required bit width is zero, if there
        /// are more than 8 color components, or if Decode has the wrong length. Decode must hold 4
        /// numbers plus 2 per component: for example, 10 for three components, or 6 when functions
        /// reduce the count to 1.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            this.bitsPerCoordinate =
                (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);

            this.bitsPerComponent = (int) stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent,  10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if ((this.bitsPerCoordinate == 0) || (this.bitsPerComponent == 0))
            {
                return false;
            }

            this.componentCount = (int) shading.ColorSpace.ColorComponentCount;

            if (this.componentCount > 8)
            {
                return false;
            }

            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // 1 << 32 cannot be used, because C# masks int shift counts to five bits. Instead, -1
            // read as uint in ReadCoordinates gives 2^32 - 1.
            this.maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;

            this.maxComponent = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            if (decode == null || decode.Length != 4 + (this.componentCount << 1))
            {
                return false;
            }

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (int i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber((i << 1) + 4);
                this.componentMax[i] = decode.GetElementAsNumber((i << 1) + 5);
            }

            this.reader = new BitStreamReader(stream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits of the flag are kept.
        /// </summary>
        private int ReadFlag()
        {
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps each raw value linearly as min + raw * (max - min) / maxCoordinate. With 8 bits and
        /// a range of 0 to 100, raw 255 gives 100 and raw 0 gives 0. The uint casts let 32-bit
        /// values above int.MaxValue count as unsigned.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = this.xMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin)) / (uint)this.maxCoordinate;
            y = this.yMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin)) / (uint)this.maxCoordinate;
        }

        /// <summary>
        /// Decodes componentCount values onto their Decode ranges and optionally passes them
        /// through the functions. The color space then converts them to RGB bytes, which are
        /// divided by 255.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int index;
            double[] components = new double[8];

            for (index = 0; index < this.componentCount; index++)
            {
                components[index] = this.componentMin[index] + (this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[index] - this.componentMin[index])) / this.maxComponent;
            }

            byte[] rgb = new byte[3];

            if (this.functions.Length != 0)
            {
                // A single function yields all components; otherwise each function yields one
                // component.
                if (this.functions.Length == 1)
                {
                    components = this.functions[0].Calculate(components);
                }
                else
                {
                    double[] outputs = new double[8];
                    for (index = 0; index < this.functions.Length; index++)
                    {
                        outputs[index] = this.functions[index].Calculate(components)[0];
                    }
                    components = outputs;
                }
            }

            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue =  rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads a flag, a transformed position and a color into vertex, then aligns to the next
        /// byte. Returns the two-bit flag.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            int flag = this.ReadFlag();

            this.ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);

            this.ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, colorCount);
            this.reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] to vertices[start + count - 1] without reading flags. Returns
        /// false as soon as the data runs out, leaving later entries unchanged. The entries must
        /// already exist because their fields are written in place.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                this.ReadColor(ref vertices[i].red, ref vertices[i].green,
                    ref vertices[i].blue, colorCount);
                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
