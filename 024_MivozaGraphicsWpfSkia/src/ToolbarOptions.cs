using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Internal class which reads the vertex data of mesh based shadings.
    /// </summary>
    internal class ToolbarOptions
    {
        #region Private fields

        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int numberOfColorComponents;
        private int decoderLen;
        private int decoderLen2;
        private double xmin, xmax;
        private double ymin, ymax;
        private double[] emins;
        private double[] emaxs;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader bitStream;

        #endregion

        #region Constructors

        internal ToolbarOptions()
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether data has run out.
        /// </summary>
        internal bool NoMoreData { get { return bitStream.NoMoreData; } }

        #endregion

        #region Internal methods

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, there are more than
        /// 8 components, or Decode does not hold 4 + 2·n numbers. It must succeed before any read
        /// method is used.
        /// </summary>
        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;

            if (cosStream == null)
                return false;

            bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            numberOfColorComponents = shading.ColorSpace.ColorComponentCount;

            // Corrupt file
            if (numberOfColorComponents > 8)
                return false;

            // With a function present, each vertex carries a single value, so Decode holds 6
            // numbers.
            if (shading.Functions.Length > 0)
            {
                // In this case a shading dictionary makes no sense, but such behaviour is described in PDF32000:2008 spec.
                numberOfColorComponents = 1;
            }

            // Largest raw value, used as the divisor. 32 is handled separately because C# masks
            // the shift count, so 1 << 32 is 1. Example: 8 bits gives 255.
            decoderLen = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            decoderLen2 = (1 << bitsPerComponent) - 1;

            PdfCosArray arr = cosStream[PdfNames.Decode] as PdfCosArray;
            if (arr == null || arr.Length != 4 + numberOfColorComponents * 2)
                return false;

            xmin = arr.GetElementAsNumber(0);
            xmax = arr.GetElementAsNumber(1);
            ymin = arr.GetElementAsNumber(2);
            ymax = arr.GetElementAsNumber(3);
            emins = new double[numberOfColorComponents];
            emaxs = new double[numberOfColorComponents];
            for (int i = 0; i < numberOfColorComponents; i++)
            {
                emins[i] = arr.GetElementAsNumber(i * 2 + 4);
                emaxs[i] = arr.GetElementAsNumber(i * 2 + 5);
            }

            bitStream = new BitStreamReader(cosStream.DecodedStream);
            bitStream.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, giving 0..3.
            return bitStream.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double xx, ref double yy)
        {
            // Maps raw 0..decoderLen linearly onto min..max. Example: 16 bits with Decode 0 100
            // turns raw 32768 into about 50.0.
            xx = xmin + (uint)bitStream.ReadBits(bitsPerCoordinate) * (xmax - xmin) / (uint)decoderLen;
            yy = ymin + (uint)bitStream.ReadBits(bitsPerCoordinate) * (ymax - ymin) / (uint)decoderLen;
        }

        private void ReadColor(ref double rr, ref double gg, ref double bb, int numberOfColorComponents)
        {
            int j;
            // Sized to the 8-component limit checked in Initialize.
            double[] c = new double[8];
            for (j = 0; j < this.numberOfColorComponents; j++)
            {
                c[j] = emins[j] + bitStream.ReadBits(bitsPerComponent) * (emaxs[j] - emins[j]) / decoderLen2;
            }

            byte[] rgb = new byte[3];

            if (functions.Length == 1)
            {
                c = functions[0].Calculate(c);
            }
            else if (functions.Length > 0)
            {
                // An array of functions gives one component each.
                double[] input = c;
                c = new double[8];
                for (j = 0; j < functions.Length; j++)
                {
                    c[j] = functions[j].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(c, 0, rgb, 0, numberOfColorComponents);
            rr = rgb[0] / 255.0;
            gg = rgb[1] / 255.0;
            bb = rgb[2] / 255.0;
        }

        internal int ReadVertex(BookmarkContext ctx, PdfMatrix matrix, int numberOfColorComponents)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref ctx.x, ref ctx.y);
            matrix.TransformPoint(ref ctx.x, ref ctx.y);
            ReadColor(ref ctx.r, ref ctx.g, ref ctx.b, numberOfColorComponents);
            // Each vertex starts on a byte boundary.
            bitStream.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills patch[start] through patch[start + count - 1] without reading flags. Returns false
        /// when data runs out, and the entries not yet reached keep their values.
        /// </summary>
        internal bool ReadVertices(BookmarkContext[] patch, int start, int count, PdfMatrix matrix, int numberOfColorComponents)
        {
            for (int i = start; i < start + count; i++)
            {
                if (bitStream.NoMoreData)
                    return false;

                ReadCoordinates(ref patch[i].x, ref patch[i].y);
                matrix.TransformPoint(ref patch[i].x, ref patch[i].y);
                ReadColor(ref patch[i].r, ref patch[i].g, ref patch[i].b, numberOfColorComponents);
                bitStream.ByteAlign();
            }
            return true;
        }
        #endregion
    }
}
