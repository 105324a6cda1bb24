/*
 * Decodes the vertices of a PDF mesh shading from its bit-packed stream. Init reads the bit
 * widths, the Decode array, the color space and the functions, and it must succeed before any
 * read. It creates the bit reader that all later reads share. ReadVertex reads a flag, then
 * coordinates mapped into the Decode ranges and moved by the matrix, then color values passed
 * through any functions and converted to RGB in 0..1. ReadVertices does the same for a run of
 * vertices, but reads no flags.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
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

        internal bool NoMoreData
        {
            get 
            {
                return this.reader.NoMoreData;       
            }
        }

        internal bool Init(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if(stream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // A missing BitsPerCoordinate defaults to 0 and is rejected here, as is a zero
            // component width.
            if(this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            // More than 8 components would not fit the fixed 8-slot buffer in ReadColor.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries a single decoded input value, so only one
            // component is read and only one Decode pair is expected.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // In C#, 1 << 32 is 1 because the shift count is masked, which would give a maximum of
            // 0. So -1 is used instead, and ReadCoordinates casts it to uint as 4294967295. With 8
            // bits the maximum is 255.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x and y ranges, then a min/max pair per component. With one
            // component it needs 6 numbers.
            if(decode == null || decode.Length != 4 + this.componentCount * 2)
            {
                return false;
            }

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for(int x = 0; x < this.componentCount; x++)
            {
                this.componentMin[x] = decode.GetElementAsNumber(x * 2 + 4);
                this.componentMax[x] = decode.GetElementAsNumber(x * 2 + 5);          
            }

            this.reader = new BitStreamReader(stream.DecodedStream);
            this.reader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits are kept, so the flag is always 0 to 3.
        /// </summary>
        private int ReadFlag()
        {
            return  this.reader.ReadBits(this.bitsPerFlag) & 0x3;   

        }

        /// <summary>
        /// Maps each raw value linearly from 0..maxCoordinateValue onto its Decode range. For
        /// example, 8 bits, a range of 0..100 and a raw value of 51 give 51*100/255 = 20. The uint
        /// casts keep full 32-bit values unsigned.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = this.xMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue);
            y = this.yMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int x;
            double[] y = new double[8];

            for(x = 0; x < this.componentCount; x++)
            {
                y[x] = this.componentMin[x] + (this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[x] - this.componentMin[x]) / this.maxComponentValue);
            }

            byte[] z = new byte[3];

            // A single function maps the decoded value to all color components. Several functions
            // each give one component from the same input.
            if(this.functions.Length == 1)
            {
                y = functions[0].Calculate(y);        
            }
            else if(this.functions.Length != 0)
            {
                double[] input = y;
                y = new double[8];
                for(x = 0; x < this.functions.Length; x++)
                    y[x] = functions[x].Calculate(input)[0];
            }
          
            // count is passed to the color space unchanged. Its byte output is then scaled to
            // 0..1.
            colorSpace.ConvertToRgb(y, 0, z, 0, count);

            red = z[0] / 255.0;
            green = z[1] / 255.0;
            blue = z[2] / 255.0;
        }

        /// <summary>
        /// Fills the given vertex in place and returns its flag to the caller.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
    
            ReadCoordinates(ref vertex.X, ref vertex.Y);

            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);

            // Each vertex record begins on a byte boundary, so any leftover bits are skipped.
            this.reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices from start up to start + vertexCount. It returns false as soon as the
        /// data runs out, and vertices already read stay filled.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {
            for(int x = start; x < start + vertexCount; x++)
            {
                if(this.reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[x].X, ref vertices[x].Y);

                matrix.TransformPoint(ref vertices[x].X, ref vertices[x].Y);
                ReadColor(ref vertices[x].Red, ref vertices[x].Green, ref vertices[x].Blue, count);

                this.reader.ByteAlign();
            }

            return true;
        }
    }  
}
