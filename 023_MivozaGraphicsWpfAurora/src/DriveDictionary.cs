/*
 * Decodes the packed vertex data of a PDF mesh shading stream into transformed points with RGB
 * colours. AllocateComponent must succeed before anything else, since it reads the bit widths and
 * Decode ranges from the shading dictionary, opens a bit reader over the decoded stream, and
 * stores the colour space and functions. After that, DetachDomain reads one flagged vertex and
 * IncreaseDomain reads a run of unflagged vertices. Both share one reader, so each call continues
 * where the last stopped, and DeleteFile reports when that reader has run out.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.FileSpecification;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Actions;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class DriveDictionary
    {
        int bitsPerCoordinate;

        int bitsPerComponent;

        int bitsPerFlag;

        int componentCount;

        /// <summary>
        /// Largest raw coordinate, 2^bits - 1, used as the divisor that maps raw values onto the
        /// Decode range.
        /// </summary>
        int maxCoordinateValue;

        int maxComponentValue;

        double xMin;

        double xMax;

        double yMin;

        double yMax;

        /// <summary>
        /// Per-component Decode ranges, one min/max pair for each of componentCount colour values.
        /// </summary>
        double[] componentMin;

        double[] componentMax;

        PdfColorSpace colorSpace;

        PdfFunction[] functions;

        BitStreamReader reader;

        internal DriveDictionary()
        {
        }

        #region Internal Properties

        internal bool DeleteFile
        {
            get
            {
                // Becomes true once the shared reader has consumed all data, so callers can test
                // it before asking for another vertex.
                return this.reader.NoMoreData;
            }
        }

        #endregion

        #region Internal Methods

        internal bool AllocateComponent(GraphicShading readParams)
        {
            // Only stream-based shadings carry vertex data, so any other shading object makes
            // setup fail.
            PdfCosStream stream = readParams.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // Bits per coordinate defaults to 0, so a missing key, like a zero component width,
            // stops setup here.
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = readParams.ColorSpace.ColorComponentCount;

            // More than 8 components are refused because ReadColor decodes into a fixed 8-slot
            // buffer.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one value that the functions turn into colour,
            // so Decode holds a single colour range pair.
            if (readParams.Functions.Length > 0)
            {
                this.componentCount = 1;
            }

            // A 32-bit coordinate gives a maximum of -1 instead of an overflowing shift, which
            // coordinate decoding reads as unsigned, 2^32 - 1.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decodeArray = stream[PdfNames.Decode] as PdfCosArray;

            // Decode needs x and y ranges plus one pair per colour value. For example, 3
            // components need 4 + 6 = 10 entries, and a function-based shading needs 6.
            if (decodeArray == null || decodeArray.Length != 4 + (this.componentCount * 2))
            {
                return false;
            }

            this.xMin = decodeArray.GetElementAsNumber(0);
            this.xMax = decodeArray.GetElementAsNumber(1);
            this.yMin = decodeArray.GetElementAsNumber(2);
            this.yMax = decodeArray.GetElementAsNumber(3);
            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (int i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            this.reader = new BitStreamReader(stream.DecodedStream);
            this.reader.Init();
            this.colorSpace = readParams.ColorSpace;
            this.functions = readParams.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the result is 0 to 3 whatever the flag width.
            return this.reader.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Raw values scale linearly. With 8 bits the maximum is 255, so raw 128 over an x
            // range of 0 to 100 gives about 50.2. The uint casts keep 32-bit raw values and the -1
            // maximum unsigned.
            x = this.xMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue);
            y = this.yMin + ((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue);
        }

        private void ReadColor(ref double r, ref double g, ref double b, int colorComponentCount)
        {
            int i;
            double[] comp = new double[8];

            for (i = 0; i < this.componentCount; i++)
            {
                // Same linear mapping for colour, so an 8-bit raw 255 with range 0 to 1 gives 1.0.
                comp[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;
            }

            byte[] rgb = new byte[3];

            if (this.functions.Length == 1)
            {
                // A single function's output replaces the decoded components before colour
                // conversion.
                comp = this.functions[0].Calculate(comp);
            }
            else if (this.functions.Length > 1)
            {
                // An array of functions gives one component each.
                double[] input = comp;
                comp = new double[this.functions.Length];
                for (i = 0; i < this.functions.Length; i++)
                {
                    comp[i] = this.functions[i].Calculate(input)[0];
                }
            }

            // Conversion fills three bytes, which are scaled to the 0 to 1 range below.
            this.colorSpace.ConvertToRgb(comp, 0, rgb, 0, colorComponentCount);

            r = (double)rgb[0] / 255.0;
            g = (double)rgb[1] / 255.0;
            b = (double)rgb[2] / 255.0;
        }

        internal int DetachDomain(MethodTable data, PdfMatrix m, int colorComponentCount)
        {
            // The flag comes first because the stream order is flag, x, y, then colour.
            int face = this.ReadFlag();
            this.ReadCoordinates(ref data.activeCancel, ref data.optionsHandle);
            // The decoded point is replaced in place by its image under m.
            m.TransformPoint(ref data.activeCancel, ref data.optionsHandle);
            this.ReadColor(ref data.handlerToken, ref data.dataCount, ref data.managerDisposed, colorComponentCount);
            // Skips the rest of the current byte so the next vertex read starts on a byte
            // boundary.
            this.reader.ByteAlign();

            return face;
        }

        /// <summary>
        /// Fills d[i] through d[i + c - 1] with the same layout as DetachDomain but without flags.
        /// It returns false if data ends early, and vertices read before that stay filled.
        /// </summary>
        internal bool IncreaseDomain(MethodTable[] d, int i, int c, PdfMatrix m, int colorComponentCount)
        {
            for (int p = i; p < i + c; p++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref d[p].activeCancel, ref d[p].optionsHandle);
                m.TransformPoint(ref d[p].activeCancel, ref d[p].optionsHandle);
                this.ReadColor(ref d[p].handlerToken, ref d[p].dataCount, ref d[p].managerDisposed, colorComponentCount);
                this.reader.ByteAlign();
            }

            return true;
        }

        #endregion
    }
}
