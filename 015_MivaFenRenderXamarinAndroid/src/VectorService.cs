/*
 * Decodes vertex records from a bit-packed mesh shading stream into positioned, RGB-coloured
 * vertices. ClientContext.FreeTreeNode reads the stream's bit widths and Decode ranges and opens a
 * bit reader over the decoded data. It must return true before any other member is used.
 * CleanNetwork then reads one flagged vertex, and RegisterDisk reads a run of unflagged vertices
 * into a VectorService array. Every vertex goes through the same steps: raw bits are mapped into
 * the Decode ranges, the point is transformed by the matrix, and the colour is converted to RGB in
 * 0..1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds one decoded vertex: the first two fields receive the matrix-transformed point and the
    /// last three receive red, green and blue in the range 0..1.
    /// </summary>
    class VectorService
    {
        internal double lastNode;
        internal double nextReason;
        internal double captionPosition;
        internal double lineInstance;
        internal double variableCollection;
    }
    class ClientContext
    {        
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinateValue;
        private int maxComponentValue;
        private double minX;
        private double maxX;        
        private double minY;
        private double maxY;
        private double[] componentMin;
        private double[] componentMax;     
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions; 
        private BitStreamReader reader;
        
        /// <summary>
        /// True once the reader has run out of data; valid only after FreeTreeNode has returned
        /// true.
        /// </summary>
        internal bool LoadStream            
        {
            get { return reader.NoMoreData; }
        }

        internal ClientContext() { }

        /// <summary>
        /// Returns false and leaves the reader unset if the shading is not a stream, a required bit
        /// width is zero, there are more than 8 components, or the Decode array has the wrong
        /// length. A missing BitsPerCoordinate defaults to 0, so it is rejected.
        /// </summary>
        internal bool FreeTreeNode(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;

            if (cosStream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // required parameters
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed 8-slot buffer, so this limit keeps it in bounds.
            if (this.componentCount > 8)
            {
                return false; // consider as invalid shading
            }
            
            if (shading.Functions.Length != 0)
            {
                // With functions, each vertex carries one input value instead of a full colour.
                this.componentCount = 1;
            }

            // for 32 bits it is [1..(1 << 32) - 1] = all range of uint but (1 << 32) is overflow so special case
            this.maxCoordinateValue = (this.bitsPerCoordinate == 32 ? (int)-1 : ((1 << this.bitsPerCoordinate) - 1)); 
            // For example, 8 bits gives 255, the largest raw value, which maps to the top of the
            // Decode range.
            this.maxComponentValue = ((1 << this.bitsPerComponent) - 1);            

            PdfCosArray decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;

            // Four coordinate bounds plus a min/max pair per component: 3 components need 10
            // entries, and the single function input needs 6.
            if(decodeArray == null || decodeArray.Length != (4 + this.componentCount * 2))
            {
                return false;
            }

            this.minX = decodeArray.GetElementAsNumber(0);
            this.maxX = decodeArray.GetElementAsNumber(1);
            this.minY = decodeArray.GetElementAsNumber(2);
            this.maxY = decodeArray.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (int i = 0; i < this.componentCount; ++i)
            {
                // Component i takes its range from entries 4+2i and 5+2i, after the x and y
                // bounds.
                this.componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            this.reader = new BitStreamReader(cosStream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;
            
            return true;
        }

        private int ReadFlag()
        {            
            // Masking keeps only the low two bits, so the flag is always 0..3 whatever BitsPerFlag
            // is.
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map of the raw value: with 8 bits and x range 0..100, raw 128 gives
            // 128*100/255 ≈ 50.2. The uint casts keep 32-bit raw values non-negative and turn the
            // 32-bit maximum of -1 into 4294967295.
            x = this.minX + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxX - this.minX) / (uint)this.maxCoordinateValue;
            y = this.minY + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxY - this.minY) / (uint)this.maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            double[] values = new double[8]; // max number of color components is 8            

            for (i = 0; i < this.componentCount; ++i)
            {
                values[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;
            }

            byte[] rgb = new byte[3]; // only three color components of result

            // apply function
            if (this.functions.Length != 0)
            {
                // A single function yields all components; several functions yield one component each.
                if (this.functions.Length == 1)
                {
                    // One function returns the whole colour from the decoded input.
                    values = this.functions[0].Calculate(values);
                }
                else
                {
                    double[] outputs = new double[this.functions.Length];
                    for (int f = 0; f < this.functions.Length; ++f)
                    {
                        // With several functions, each one contributes only its first output,
                        // giving one colour component per function.
                        outputs[f] = this.functions[f].Calculate(values)[0];
                    }
                    values = outputs;
                }
            }

            this.colorSpace.ConvertToRgb(values, 0, rgb, 0, count);

            // Bytes are scaled to 0..1; for example, 255 becomes 1.0.
            red = rgb[0]/255.0;
            green = rgb[1]/255.0;
            blue = rgb[2]/255.0;
        }

        /// <summary>
        /// Reads the flag first, then the point and the colour, and returns the flag. It does not
        /// check for exhausted data, so callers must consult LoadStream first.
        /// </summary>
        internal int CleanNetwork(VectorService vertex, PdfMatrix matrix, int count)
        {
            int i = ReadFlag();
            this.ReadCoordinates(ref vertex.lastNode, ref vertex.nextReason);

            matrix.TransformPoint(ref vertex.lastNode, ref vertex.nextReason);

            this.ReadColor(ref vertex.captionPosition, ref vertex.lineInstance, ref vertex.variableCollection, count);

            // Each record is padded to a byte boundary, so the next vertex starts on a whole byte.
            this.reader.ByteAlign();
             
            return i;
        }

        /// <summary>
        /// Fills vertexCount unflagged vertices starting at startIndex. It returns false as soon as
        /// data runs out, leaving the vertices already read in place.
        /// </summary>
        internal bool RegisterDisk(VectorService[] vertices, int startIndex, int vertexCount, PdfMatrix matrix, int count)
        {
            for (int i = startIndex; i < startIndex + vertexCount; ++i)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref vertices[i].lastNode, ref vertices[i].nextReason);

                matrix.TransformPoint(ref vertices[i].lastNode, ref vertices[i].nextReason);

                this.ReadColor(ref vertices[i].captionPosition, ref vertices[i].lineInstance, ref vertices[i].variableCollection, count);

                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
