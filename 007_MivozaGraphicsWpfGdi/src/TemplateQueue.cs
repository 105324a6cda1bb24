using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using System.IO;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class TemplateQueue
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int coordinateMax;
        private int componentMax;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] colorMin;
        private double[] colorMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader bitReader;

        internal TemplateQueue()
        {
        }

        internal bool CloseActivity
        {
            get
            {
                return bitReader.NoMoreData;
            }
        }

        /// <summary>
        /// Validates the shading and prepares the reader; returns false when it is not a stream or
        /// its bit sizes, component count or Decode array are unusable.
        /// </summary>
        internal bool IncreaseProcess(GraphicShading shading)
        {
            PdfCosStream cosShading = shading.CosShading as PdfCosStream;
            if (cosShading == null)
            {
                return false;
            }
            bitsPerCoordinate = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }
            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
            {
                return false;
            }
            // With functions present, each vertex carries one parametric value instead of a full
            // colour.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }
            // A 32-bit coordinate is special-cased because 1 << 32 wraps to 1 for an int, which
            // would give a divisor of zero.
            coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMax = (1 << bitsPerComponent) - 1;
            PdfCosArray decodeArray = cosShading[PdfNames.Decode] as PdfCosArray;
            // The Decode array must hold an x range, a y range and one range per colour input,
            // e.g. three components need 4 + 6 = 10 numbers.
            if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
            {
                return false;
            }
            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);
            colorMin = new double[componentCount];
            colorMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                colorMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                colorMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }
            Stream stream = (Stream)cosShading.DecodedStream;
            bitReader = new BitStreamReader(stream);
            bitReader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the two low bits are kept, so the edge flag is always in the range 0 to 3.
            return bitReader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Raw values map linearly onto the Decode range, e.g. 8 bits, raw 255, range 0 to 100
            // gives 100.
            x = xMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMax;
            y = yMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorComponents)
        {
            // The buffer is sized for the maximum of eight components allowed by IncreaseProcess.
            double[] numArray = new double[8];
            for (int i = 0; i < this.componentCount; i++)
            {
                numArray[i] = colorMin[i] + bitReader.ReadBits(bitsPerComponent) * (colorMax[i] - colorMin[i]) / componentMax;
            }
            byte[] numArray1 = new byte[3];
            if (functions.Length == 1)
            {
                // A single function maps the decoded input to all colour components.
                numArray = functions[0].Calculate(numArray);
            }
            else if (functions.Length > 1)
            {
                // One function per colour component, each taking the same parametric value.
                double t = numArray[0];
                numArray = new double[8];
                for (int i = 0; i < functions.Length; i++)
                {
                    numArray[i] = functions[i].Calculate(new double[] { t })[0];
                }
            }
            colorSpace.ConvertToRgb(numArray, 0, numArray1, 0, colorComponents);
            // Converted bytes are scaled to 0 to 1, e.g. 128 gives about 0.502.
            red = (double)(numArray1[0]) / 255;
            green = (double)(numArray1[1]) / 255;
            blue = (double)(numArray1[2]) / 255;
        }

        /// <summary>
        /// Reads one full vertex into the given object and returns its edge flag.
        /// </summary>
        internal int ProcessTemplate(EmulatorEditor vertex, PdfMatrix matrix, int colorComponents)
        {
            // The flag is read first because it precedes the coordinates in each vertex record.
            int num = ReadFlag();
            ReadCoordinates(ref vertex.addressDisposed, ref vertex.parentSession);
            matrix.TransformPoint(ref vertex.addressDisposed, ref vertex.parentSession);
            ReadColor(ref vertex.urlDisposed, ref vertex.categoryPosition, ref vertex.addressLength, colorComponents);
            // Each vertex starts on a byte boundary, so leftover bits after the colour are
            // skipped.
            bitReader.ByteAlign();
            return num;
        }

        /// <summary>
        /// Reads vertices without flags into the slots from start; returns false if data runs out
        /// before count vertices are filled.
        /// </summary>
        internal bool ListPane(EmulatorEditor[] vertices, int start, int count, PdfMatrix matrix, int colorComponents)
        {
            for (int i = start; i < start + count; i++)
            {
                if (bitReader.NoMoreData)
                {
                    return false;

                }
                ReadCoordinates(ref vertices[i].addressDisposed, ref vertices[i].parentSession);
                matrix.TransformPoint(ref vertices[i].addressDisposed, ref vertices[i].parentSession);
                ReadColor(ref vertices[i].urlDisposed, ref vertices[i].categoryPosition, ref vertices[i].addressLength, colorComponents);
                bitReader.ByteAlign();
            }
            return true;
        }
    }
}
