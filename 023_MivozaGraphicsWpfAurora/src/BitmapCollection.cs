/*
 * Reads the vertices of a PDF mesh shading from its bit-packed stream. ExitDrive must succeed
 * first: it takes the bit widths and Decode ranges from the shading dictionary and opens the
 * reader that every other member uses. Each vertex is then read in stream order as an optional
 * flag, an x and y pair mapped through the Decode ranges and transformed by a matrix, and a color.
 * The color is run through the shading functions when there are any, converted to RGB in 0 to 1,
 * and followed by a byte alignment.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class BitmapCollection
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        int maxCoordinateValue;
        int maxComponentValue;
        double xMin;
        double xMax;
        double yMin;
        double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;
        
        
        internal BitmapCollection()
        {
        }
        
        /// <summary>
        /// True once the reader has run out of data; reader is null until ExitDrive has succeeded.
        /// </summary>
        internal bool FindPlugin
        {
            get
            {
                return reader.NoMoreData;
            }
        }
        
        /// <summary>
        /// Returns false if the shading is not a stream, a bit width is out of range, there are
        /// more than 8 components, or the Decode array has the wrong length. Fields set before the
        /// failing check keep their new values.
        /// </summary>
        internal bool ExitDrive(GraphicShading shading)
        {
            PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
            if (pdfCosStream == null)
            {
                return false;
            }
            // A missing BitsPerCoordinate defaults to 0, which the range check below rejects.
            this.bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerCoordinate, 0.0);
            this.bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerComponent, 10.0);
            this.bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerFlag, 1.0);
            if (this.bitsPerCoordinate <= 0 || this.bitsPerCoordinate > 32 ||
                this.bitsPerComponent <= 0 || this.bitsPerComponent > 16 ||
                this.bitsPerFlag < 0 || this.bitsPerFlag > 8)
            {
                return false;
            }
            this.componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed 8-slot buffer, so more components could not fit.
            if (this.componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries one input value instead of a full color.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }
            // A 32-bit coordinate cannot use the shift (1 << 32 wraps to 1 in C#), so -1 stands
            // in; read as unsigned it is 2^32 - 1. Example: 8 bits gives 255.
            this.maxCoordinateValue = ((this.bitsPerCoordinate == 32) ? (-1) : ((1 << this.bitsPerCoordinate) - 1));
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
            PdfCosArray pdfCosArray = pdfCosStream[MivaFen.Core.PdfNames.Decode] as PdfCosArray;
            // Decode holds x and y ranges plus a min/max pair per component, e.g. 10 entries for
            // three components and 6 when functions are used.
            if (pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2)
            {
                return false;
            }
            this.xMin = pdfCosArray.GetElementAsNumber(0);
            this.xMax = pdfCosArray.GetElementAsNumber(1);
            this.yMin = pdfCosArray.GetElementAsNumber(2);
            this.yMax = pdfCosArray.GetElementAsNumber(3);
            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];
            for (int i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
            }
            this.reader = new BitStreamReader(pdfCosStream.DecodedStream);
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
            // The uint casts keep a 32-bit sample with its high bit set from turning negative and
            // make the -1 maximum 4294967295. Example: 8 bits, sample 128, x range 0 to 510 gives
            // 128 * 510 / 255 = 256.
            x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
            y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
        }
        
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            // Slots past componentCount stay zero and are still passed to the functions.
            double[] array = new double[8];
            for (int i = 0; i < this.componentCount; i++)
            {
                // Example: with 8 bits, a sample of 255 decodes to componentMax and 0 to
                // componentMin.
                array[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / (double)this.maxComponentValue;
            }
            byte[] array2 = new byte[3];
            if (this.functions.Length == 1)
            {
                // A single function's output replaces the decoded values before RGB conversion.
                array = this.functions[0].Calculate(array);
            }
            else if (this.functions.Length != 0)
            {
                // An array of functions gives one component each.
                double[] input = array;
                // Each function gets the whole input buffer and only its first output is kept.
                array = new double[this.functions.Length];
                for (int i = 0; i < this.functions.Length; i++)
                {
                    array[i] = this.functions[i].Calculate(input)[0];
                }
            }
            // The color space writes 0 to 255 bytes, which are scaled to 0 to 1 below.
            this.colorSpace.ConvertToRgb(array, 0, array2, 0, colorCount);
            red = (double)array2[0] / 255.0;
            green = (double)array2[1] / 255.0;
            blue = (double)array2[2] / 255.0;
        }
        
        /// <summary>
        /// Reads one vertex whose flag precedes its data and returns that flag to the caller.
        /// </summary>
        internal int SearchRegistry(PackageContext vertex, PdfMatrix matrix, int colorCount)
        {
            int result = this.ReadFlag();
            this.ReadCoordinates(ref vertex.messageInitialized, ref vertex.userDataCache);
            matrix.TransformPoint(ref vertex.messageInitialized, ref vertex.userDataCache);
            this.ReadColor(ref vertex.currentData, ref vertex.timerEnabled, ref vertex.captionDisposed, colorCount);
            // Skips leftover bits so the next vertex starts on a byte boundary.
            this.reader.ByteAlign();
            return result;
        }
        
        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] with flagless vertices. It
        /// returns false when data runs out before a vertex, leaving earlier ones already filled.
        /// </summary>
        internal bool SaveRegistry(PackageContext[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }
                this.ReadCoordinates(ref vertices[i].messageInitialized, ref vertices[i].userDataCache);
                matrix.TransformPoint(ref vertices[i].messageInitialized, ref vertices[i].userDataCache);
                this.ReadColor(ref vertices[i].currentData, ref vertices[i].timerEnabled, ref vertices[i].captionDisposed, colorCount);
                this.reader.ByteAlign();
            }
            return true;
        }
    }
}
