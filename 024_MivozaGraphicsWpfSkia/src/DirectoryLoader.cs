using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class DirectoryLoader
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

        private PdfFunction[] functions;

        private BitStreamReader reader;

        internal DirectoryLoader()
        {
        }

        internal bool SortStub
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unset, for a non-stream shading, zero bit widths, more
        /// than 8 components, or a Decode array of the wrong length.
        /// </summary>
        internal bool ChangePage(GraphicShading shading)
        {
            if (!(shading.CosShading is PdfCosStream pdfCosStream))
            {
                return false;
            }
            bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }
            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries one parameter instead of full color components.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }
            // C# masks the shift count to five bits, so 1 << 32 would be 1; 32 bits gets its own
            // value.
            maxCoordinate = ((bitsPerCoordinate != 32) ? ((1 << bitsPerCoordinate) - 1) : (-1));
            maxComponent = (1 << bitsPerComponent) - 1;
            // The array needs x and y ranges plus a min/max pair per component: RGB needs 10
            // entries, and a function-based shading needs 6.
            if (!(pdfCosStream[PdfNames.Decode] is PdfCosArray pdfCosArray) || pdfCosArray.Length != 4 + componentCount * 2)
            {
                return false;
            }
            xMin = pdfCosArray.GetElementAsNumber(0);
            xMax = pdfCosArray.GetElementAsNumber(1);
            yMin = pdfCosArray.GetElementAsNumber(2);
            yMax = pdfCosArray.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
            }
            reader = new BitStreamReader(pdfCosStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0..3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadPoint(ref double x, ref double y)
        {
            // With 8 bits, 0 maps to xMin, 255 to xMax, and 51 to a fifth of the range.
            x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)maxCoordinate;
            y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i = 0;
            // The fixed size of 8 relies on ChangePage rejecting more than 8 components.
            double[] array = new double[8];
            while (i < componentCount)
            {
                array[i] = componentMin[i] + (double)reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / (double)maxComponent;
                i++;
            }
            byte[] array2 = new byte[3];
            if (functions.Length == 1)
            {
                array = functions[0].Calculate(array);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                double[] input = array;
                array = new double[8];
                for (i = 0; i < functions.Length; i++)
                {
                    array[i] = functions[i].Calculate(input)[0];
                }
            }
            colorSpace.ConvertToRgb(array, 0, array2, 0, colorCount);
            red = (double)(int)array2[0] / 255.0;
            green = (double)(int)array2[1] / 255.0;
            blue = (double)(int)array2[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag and one vertex, returning the flag. The point is transformed to device
        /// space before its color is read.
        /// </summary>
        internal int AllocateBitmap(PaneType vertex, PdfMatrix matrix, int colorCount)
        {
            int result = ReadFlag();
            ReadPoint(ref vertex.previousName, ref vertex.nextLog);
            matrix.TransformPoint(ref vertex.previousName, ref vertex.nextLog);
            ReadColor(ref vertex.versionList, ref vertex.lockAvailable, ref vertex.lockInstance, colorCount);
            // The next vertex starts on a byte boundary.
            reader.ByteAlign();
            return result;
        }

        /// <summary>
        /// Fills count vertices from start. Returns false once data runs out, and vertices already
        /// read keep their new values.
        /// </summary>
        internal bool TestVector(PaneType[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }
                ReadPoint(ref vertices[i].previousName, ref vertices[i].nextLog);
                matrix.TransformPoint(ref vertices[i].previousName, ref vertices[i].nextLog);
                ReadColor(ref vertices[i].versionList, ref vertices[i].lockAvailable, ref vertices[i].lockInstance, colorCount);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
