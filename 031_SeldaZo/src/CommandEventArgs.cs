/*
 * Decodes vertices from a shading stream's packed bit data into points with RGB colors.
 * PrintProcess must succeed first: it reads the bit widths and Decode ranges from the stream
 * dictionary, rejects settings it cannot use, and opens the bit reader that every other member
 * shares. RemoveServer then reads one vertex that starts with a flag, and CloneBuilder reads a run
 * of vertices without flags. Each vertex is scaled through the Decode ranges, transformed by the
 * caller's matrix, and converted to RGB through the shading's functions and color space.
 */
namespace SeldaZo
{
    using Core;
    using Core.Cos;
    using Graphics;
    using Rendering.Core;

    internal class CommandEventArgs
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int coordinateMax;
        private int componentMaxValue;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] decodeMin;
        private double[] decodeMax;
        private PdfColorSpace colorSpace;
        private PdfFunctions.PdfFunction[] functions;
        private BitStreamReader reader;

        internal CommandEventArgs()
        {
        }

        /// <summary>
        /// Reads the reader created by PrintProcess, so it is only usable after a successful
        /// PrintProcess call.
        /// </summary>
        internal bool FormatPane
        {
            get
            {
                return this.reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false when the shading is not a stream or its settings cannot be decoded. A
        /// missing BitsPerComponent defaults to 10 and a missing BitsPerFlag to 1, but a missing
        /// BitsPerCoordinate gives 0 and fails.
        /// </summary>
        internal bool PrintProcess(GraphicShading shading)
        {
            PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
            if (pdfCosStream == null)
            {
                return false;
            }
            this.bitsPerCoordinate = (int)((PdfCosDictionary)pdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            this.bitsPerComponent = (int)((PdfCosDictionary)pdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            this.bitsPerFlag = (int)((PdfCosDictionary)pdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }
            // ReadColor unpacks components into an eight-slot buffer, so more than eight
            // components are refused.
            this.componentCount = shading.ColorSpace.ColorComponentCount;
            if (this.componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries a single input value for the functions instead
            // of full color components, so only one Decode pair is read per vertex.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }
            // A 32-bit shift would wrap, so -1 is used instead; ReadPoint casts it to uint, which
            // gives 4294967295, the 32-bit all-ones maximum. For 8 bits the maximum is 255.
            this.coordinateMax = ((this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1));
            this.componentMaxValue = (1 << this.bitsPerComponent) - 1;
            PdfCosArray pdfCosArray = ((PdfCosDictionary)pdfCosStream)[PdfNames.Decode] as PdfCosArray;
            // Decode holds the x and y ranges, then one min/max pair per component. Three
            // components without functions need 10 entries, while any color space with functions
            // needs 6.
            if (pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2)
            {
                return false;
            }
            this.xMin = pdfCosArray.GetElementAsNumber(0);
            this.xMax = pdfCosArray.GetElementAsNumber(1);
            this.yMin = pdfCosArray.GetElementAsNumber(2);
            this.yMax = pdfCosArray.GetElementAsNumber(3);
            this.decodeMin = new double[this.componentCount];
            this.decodeMax = new double[this.componentCount];
            for (int i = 0; i < this.componentCount; i++)
            {
                this.decodeMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
                this.decodeMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
            }
            // The reader and shading references are set only after every check passes; the read
            // methods depend on them.
            this.reader = new BitStreamReader(pdfCosStream.DecodedStream);
            this.reader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so a wider flag field still yields a value from 0 to
            // 3.
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadPoint(ref double x, ref double y)
        {
            // The raw value is mapped linearly into the Decode range. For example, with 8-bit
            // coordinates, an x range of 0 to 100 and a raw value of 51, x = 0 + 51 * 100 / 255 =
            // 20.
            x = this.xMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (double)(uint)this.coordinateMax;
            y = this.yMin + (double)(uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (double)(uint)this.coordinateMax;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int num;
            double[] array = new double[8];
            for (num = 0; num < this.componentCount; num++)
            {
                // Each component is scaled into its Decode pair the same way as coordinates; slots
                // past componentCount stay 0.
                array[num] = this.decodeMin[num] + (double)this.reader.ReadBits(this.bitsPerComponent) * (this.decodeMax[num] - this.decodeMin[num]) / (double)this.componentMaxValue;
            }
            byte[] array2 = new byte[3];
            if (this.functions.Length != 0)
            {
                // A single function yields all components; otherwise each function yields one.
                if (this.functions.Length == 1)
                {
                    array = this.functions[0].Calculate(array);
                }
                else
                {
                    // The buffer keeps at least eight slots, matching the size used without
                    // functions; each function contributes only its first output.
                    double[] outputs = new double[this.functions.Length < 8 ? 8 : this.functions.Length];
                    for (int f = 0; f < this.functions.Length; f++)
                    {
                        outputs[f] = this.functions[f].Calculate(array)[0];
                    }
                    array = outputs;
                }
            }
            // The color space turns the components into three bytes, which are scaled back to the
            // 0 to 1 range, so a byte of 255 gives 1.0.
            this.colorSpace.ConvertToRgb(array, 0, array2, 0, colorCount);
            red = (double)array2[0] / 255.0;
            green = (double)array2[1] / 255.0;
            blue = (double)array2[2] / 255.0;
        }

        /// <summary>
        /// Reads one flagged vertex into the given object and returns its flag. Unlike
        /// CloneBuilder, it does not test FormatPane before reading.
        /// </summary>
        internal int RemoveServer(DiskCollection vertex, PdfMatrix matrix, int colorCount)
        {
            int result = this.ReadFlag();
            this.ReadPoint(ref vertex.urlPosition, ref vertex.filterEnabled);
            matrix.TransformPoint(ref vertex.urlPosition, ref vertex.filterEnabled);
            this.ReadColor(ref vertex.rootReason, ref vertex.versionID, ref vertex.keywordsInstance, colorCount);
            // Skips the leftover bits so that the next vertex starts on a byte boundary.
            this.reader.ByteAlign();
            return result;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] with unflagged vertices. If
        /// data runs out, it returns false and keeps the vertices already filled.
        /// </summary>
        internal bool CloneBuilder(DiskCollection[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }
                this.ReadPoint(ref vertices[i].urlPosition, ref vertices[i].filterEnabled);
                matrix.TransformPoint(ref vertices[i].urlPosition, ref vertices[i].filterEnabled);
                this.ReadColor(ref vertices[i].rootReason, ref vertices[i].versionID, ref vertices[i].keywordsInstance, colorCount);
                this.reader.ByteAlign();
            }
            return true;
        }
    }
}
