/*
 * Decodes packed vertex data from a mesh shading stream into transformed points with RGB colors.
 * Initialize must succeed first. It reads the bit widths and Decode ranges and opens one bit
 * reader over the decoded stream, which all later reads share. ReadVertexWithFlag reads one
 * flagged vertex, and ReadVertices reads a run of vertices without flags. Both scale raw values by
 * Decode, transform the point by the given matrix, turn the color into RGB through the optional
 * functions and the color space, and then byte-align.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;

        /// <summary>
        /// Largest raw coordinate, 2^bitsPerCoordinate - 1, used as the divisor when scaling into
        /// the Decode range.
        /// </summary>
        private uint maxCoordinateValue;

        private uint maxComponentValue;

        private double minX;

        private double maxX;

        private double minY;

        private double maxY;

        private double[] componentMin;

        private double[] componentMax;

        private MivaFen.Graphics.PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        private MivaFen.Core.BitStreamReader reader;

        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream pdfCosStream = (object)shading.CosShading as PdfCosStream;
            if ((object)pdfCosStream == null)
            {
                return false;
            }
            // A missing BitsPerCoordinate defaults to 0, which fails the check below, while the
            // other two widths fall back to 10 and 1.
            this.bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            this.bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            this.bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }
            this.componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor keeps components in a fixed array of 8 slots, so more components are
            // rejected here.
            if (this.componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries one input value instead of full color
            // components, which also shrinks the expected Decode array.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }
            // 32 bits is handled apart because C# masks the shift count, so 1 << 32 would give 1.
            // It maps to uint.MaxValue instead. For 16 bits the result is 65535.
            this.maxCoordinateValue = (uint)((this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1));
            this.maxComponentValue = (1u << this.bitsPerComponent) - 1u;
            PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds the x range, the y range, then one min/max pair per component, so three
            // components need 10 entries.
            if ((object)pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2)
            {
                return false;
            }
            this.minX = pdfCosArray.GetElementAsNumber(0);
            this.maxX = pdfCosArray.GetElementAsNumber(1);
            this.minY = pdfCosArray.GetElementAsNumber(2);
            this.maxY = pdfCosArray.GetElementAsNumber(3);
            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];
            for (int i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
            }
            this.reader = new MivaFen.Core.BitStreamReader((Stream)pdfCosStream.DecodedStream);
            this.reader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Raw values map linearly from 0..max onto the Decode range. With 16 bits, raw 32768
            // and range 0 to 100, the result is about 50.0008.
            x = this.minX + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxX - this.minX) / (double)this.maxCoordinateValue;
            y = this.minY + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxY - this.minY) / (double)this.maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int num = 0;
            double[] array = new double[8];
            for (num = 0; num < this.componentCount; num++)
            {
                array[num] = this.componentMin[num] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[num] - this.componentMin[num]) / (double)this.maxComponentValue;
            }
            byte[] array2 = new byte[3];
            if (this.functions.Length == 1)
            {
                // A single function maps the inputs to all color components at once.
                array = this.functions[0].Calculate(array);
            }
            else if (this.functions.Length != 0)
            {
                // Each function of an array gives one component, and the outputs replace the component values.
                double[] array3 = new double[this.functions.Length];
                for (num = 0; num < this.functions.Length; num++)
                {
                    array3[num] = this.functions[num].Calculate(array)[0];
                }
                array = array3;
            }
            // The color space writes 8-bit RGB, which is scaled below to 0..1.
            this.colorSpace.ConvertToRgb(array, 0, array2, 0, count);
            red = (double)array2[0] / 255.0;
            green = (double)array2[1] / 255.0;
            blue = (double)array2[2] / 255.0;
        }

        internal int ReadVertexWithFlag(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            int result = this.ReadFlag();
            this.ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
            // Each vertex record ends on a byte boundary, so the padding bits are skipped before
            // the next read.
            this.reader.ByteAlign();
            return result;
        }

        internal bool ReadVertices(MeshVertex[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {
            // Fills slots start through start + vertexCount - 1. If data runs out before a vertex,
            // it returns false and leaves the earlier slots written. No flag is read here.
            for (int i = start; i < start + vertexCount; i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }
                this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);
                this.reader.ByteAlign();
            }
            return true;
        }

        internal bool EndOfData
        {
            get
            {
                return this.reader.NoMoreData;
            }
        }
    }
}
