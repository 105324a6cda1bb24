/*
 * Decodes packed vertex data from a shading stream into positioned, RGB-coloured vertices.
 * OpenDisk reads the bit widths and Decode ranges from the stream dictionary and sets up a bit
 * reader over the decoded data. It must return true before any other member is used, because they
 * all rely on the state it sets. FindVector then reads one flagged vertex, and TestPath reads a
 * run of unflagged vertices into an array. Both scale raw coordinates into the Decode range, map
 * them through a matrix, turn the colour into RGB through the optional functions and the colour
 * space, and realign to a byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ResourceList
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int colorComponentCount;
        /// <summary>
        /// All-ones value for the coordinate width, used as the divisor that maps raw values onto
        /// the Decode range; for 32 bits it is stored as -1, which the uint cast in ReadCoordinates
        /// turns into 4294967295.
        /// </summary>
        private int maxCoordinateValue;
        private int maxComponentValue;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        /// <summary>
        /// One min/max pair per colour component, taken from the Decode entries that follow the
        /// four coordinate entries.
        /// </summary>
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader bitReader;

        internal ResourceList()
        {

        }

        /// <summary>
        /// True once the bit reader has consumed all data; only usable after OpenDisk has
        /// succeeded.
        /// </summary>
        internal bool ViewTreeNode
        {
            get
            {
                return this.bitReader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, either bit width is zero, there are more
        /// than eight components, or the Decode array has the wrong length.
        /// </summary>
        internal bool OpenDisk(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;
            if (cosStream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.colorComponentCount = (int)shading.ColorSpace.ColorComponentCount;

            if (this.colorComponentCount > 8)
            {
                return false;
            }
            else if (shading.Functions.Length > 0)
            {
                // With functions, each vertex carries a single value that the functions expand
                // into colour, so only one component is read.
                this.colorComponentCount = 1;
            }

            this.maxCoordinateValue = (this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1);
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decodeList = cosStream[PdfNames.Decode] as PdfCosArray;

            // Example: three components need 4 + 3 * 2 = 10 Decode entries; with functions the
            // count is 1, so 6 entries are needed.
            if (decodeList == null || decodeList.Length != 4 + (colorComponentCount * 2))
            {
                return false;
            }

            this.xMin = decodeList.GetElementAsNumber(0);
            this.xMax = decodeList.GetElementAsNumber(1);
            this.yMin = decodeList.GetElementAsNumber(2);
            this.yMax = decodeList.GetElementAsNumber(3);
            this.componentMin = new double[colorComponentCount];
            this.componentMax = new double[colorComponentCount];

            for (int i = 0; i < colorComponentCount; i++)
            {
                this.componentMin[i] = decodeList.GetElementAsNumber((i * 2) + 4);
                this.componentMax[i] = decodeList.GetElementAsNumber((i * 2) + 5);
            }

            this.bitReader = new BitStreamReader(cosStream.DecodedStream);
            this.bitReader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so a raw flag of 6 read with 8 bits gives 2.
            return this.bitReader.ReadBits(this.bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Example: 8-bit coordinates give a divisor of 255, so raw 128 with a Decode x range
            // of 0 to 510 yields 0 + 128 * 510 / 255 = 256.
            x = this.xMin + ((uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue);
            y = this.yMin + ((uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue);
        }

        private void ReadColor(ref double r, ref double g, ref double b, int colorComponentCount)
        {
            // Eight slots match the component limit enforced in OpenDisk.
            double[] colorArr = new double[8];

            // The loop uses the component count set in OpenDisk; the parameter is passed only to
            // ConvertToRgb.
            for (int i = 0; i < this.colorComponentCount; i++)
            {
                colorArr[i] = this.componentMin[i] + (this.bitReader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue);
            }

            byte[] rgb = new byte[3];

            if (functions.Length > 0)
            {
                // A single function yields every component; several functions yield one component each.
                if (functions.Length == 1)
                {
                    colorArr = functions[0].Calculate(colorArr);
                }
                else
                {
                    double[] output = new double[functions.Length];
                    for (int i = 0; i < functions.Length; i++)
                    {
                        output[i] = functions[i].Calculate(colorArr)[0];
                    }

                    colorArr = output;
                }
            }

            this.colorSpace.ConvertToRgb(colorArr, 0, rgb, 0, colorComponentCount);

            // The colour space gives bytes, so each is divided by 255 to reach 0..1.
            r = rgb[0] / 255d;
            g = rgb[1] / 255d;
            b = rgb[2] / 255d;
        }

        internal int FindVector(PageInfo v, PdfMatrix matrix, int colorComponentCount)
        {
            // The flag comes before the vertex in the stream and is returned to the caller
            // unchanged.
            int flag = ReadFlag();
            ReadCoordinates(ref v.fontHeader, ref v.reasonPosition);
            matrix.TransformPoint(ref v.fontHeader, ref v.reasonPosition);
            ReadColor(ref v.messageToken, ref v.outputHeader, ref v.dataList, colorComponentCount);
            // Skipping to the next byte boundary makes each vertex start on a fresh byte, whatever
            // the bit widths.
            this.bitReader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills dataList entries of v starting at index messageToken, with no flags read; the
        /// entries must already exist, and it returns false as soon as data runs out, leaving the
        /// earlier entries filled.
        /// </summary>
        internal bool TestPath(PageInfo[] v, int messageToken, int dataList, PdfMatrix outputHeader, int viewList)
        {
            for (int i = messageToken; i < messageToken + dataList; i++)
            {
                if (this.bitReader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref v[i].fontHeader, ref v[i].reasonPosition);
                outputHeader.TransformPoint(ref v[i].fontHeader, ref v[i].reasonPosition);
                this.ReadColor(ref v[i].messageToken, ref v[i].outputHeader, ref v[i].dataList, viewList);
                this.bitReader.ByteAlign();
            }

            return true;
        }
    }
}
