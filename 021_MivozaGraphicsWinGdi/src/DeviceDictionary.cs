/*
 * Reads bit-packed shading vertices from a PDF stream. ProcessPackage must succeed first, because
 * it reads the bit widths and the Decode array and opens the BitStreamReader that every other
 * member uses. DisconnectForm reads a flag and one vertex, and ReplaceAddin reads a run of
 * vertices without flags. Both methods scale raw integers through the Decode ranges and apply the
 * given matrix. They then turn the colour into 0–1 RGB, through the functions if there are any and
 * then through the colour space.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
    class DeviceDictionary
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinate;
        private int maxComponent;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;

        private double[] componentMin;
        private double[] componentMax;

        private PdfColorSpace colorSpace;
        private MivaFen.PdfFunctions.PdfFunction[] functions;

        private MivaFen.Core.BitStreamReader reader;

        /// <summary>
        /// True once the reader has run out of data; reader is null until ProcessPackage returns
        /// true.
        /// </summary>
        internal bool ProcessDeployment
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, there are more than
        /// eight components, or Decode has the wrong length; fields set before that point keep
        /// their new values.
        /// </summary>
        internal bool ProcessPackage(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false;

            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            this.componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor holds components in a fixed eight-slot array.
            if (this.componentCount > 8)
                return false;

            // With functions present, each vertex carries one value, and that value is fed to the
            // functions.
            if (shading.Functions.Length != 0)
                this.componentCount = 1;

            // At 32 bits the shift would wrap, so -1 stands for the full range; ReadCoordinates
            // reads it as unsigned, giving the full 32-bit maximum.
            maxCoordinate = (this.bitsPerCoordinate == 32) ? -1 : (1 << this.bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Decode holds the x range and y range, then one min/max pair per component: three
            // components need 4 + 3×2 = 10 entries, and a shading with functions needs 6.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
                return false;

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new double[this.componentCount];
            componentMax = new double[this.componentCount];

            for (int i = 0; i < this.componentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            this.reader = new BitStreamReader(stream.DecodedStream);
            this.reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return (reader.ReadBits(bitsPerFlag) & 3);
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear scaling into the Decode range: with 8 bits maxCoordinate is 255, so raw 128
            // with xMin 0 and xMax 100 gives about 50.2.
            x = this.xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - xMin) / (uint)maxCoordinate;
            y = this.yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - yMin) / (uint)maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i = 0;
            double[] components = new double[8];

            for (i = 0; i < this.componentCount; i++)
                components[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;

            byte[] rgb = new byte[3];

            // A single function gives every component; an array holds one single-output function
            // per colour component.
            if (functions.Length == 1)
                components = functions[0].Calculate(components);
            else if (functions.Length > 1)
            {
                double[] input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                    components[i] = functions[i].Calculate(input)[0];
            }

            // The colour space writes RGB as bytes; colorCount is passed on unchanged.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int DisconnectForm(ActionType vertex, PdfMatrix matrix, int colorCount)
        {
            // The order is flag, coordinates, colour, then a skip to the next byte boundary, so
            // the following vertex starts on a fresh byte.
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.filterInstance, ref vertex.queryList);
            matrix.TransformPoint(ref vertex.filterInstance, ref vertex.queryList);
            ReadColor(ref vertex.lastReason, ref vertex.firstGenerator, ref vertex.currentWrapper, colorCount);
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start] to vertices[start + count - 1] in place, so those slots must
        /// already hold objects; returns false as soon as the data runs out, leaving earlier
        /// vertices filled.
        /// </summary>
        internal bool ReplaceAddin(ActionType[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].filterInstance, ref vertices[i].queryList);
                matrix.TransformPoint(ref vertices[i].filterInstance, ref vertices[i].queryList);
                ReadColor(ref vertices[i].lastReason, ref vertices[i].firstGenerator, ref vertices[i].currentWrapper, colorCount);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
