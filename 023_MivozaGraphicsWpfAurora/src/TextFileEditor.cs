/*
 * Decodes the vertices of a PDF mesh shading stream into DeviceContext records with device-space
 * positions and RGB colour. InsertMethod must succeed before any read: it takes the bit widths and
 * the Decode ranges from the stream dictionary and opens a BitStreamReader over the decoded data.
 * SearchNetwork then reads one vertex that is preceded by a flag, and ToggleDevice reads a run of
 * vertices that have no flags. Each vertex is mapped through the Decode ranges, transformed by the
 * matrix, passed through the shading functions and the colour space to RGB, and then the reader is
 * byte-aligned.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class TextFileEditor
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
        /// True once the bit reader has run out of data, so callers can stop asking for vertices.
        /// </summary>
        internal bool ListDevice
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal TextFileEditor()
        {
        }

        internal bool InsertMethod(GraphicShading shading)
        {
            PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
            if (pdfCosStream == null)
            {
                return false;
            }
            // If the key is missing, BitsPerCoordinate defaults to 0, which the check below
            // rejects. BitsPerComponent defaults to 10 and BitsPerFlag to 1.
            bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }
            componentCount = shading.ColorSpace.ColorComponentCount;
            // At most eight components are allowed because ReadColor's input buffer has eight
            // slots.
            if (componentCount > 8)
            {
                return false;
            }
            // When functions are present, each vertex carries a single parametric value instead of
            // full colour components.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }
            // In C#, 1 << 32 wraps to 1 << 0, so 32 bits uses -1 instead, which becomes 4294967295
            // when ReadCoordinates casts it to uint. For 16 bits the value is 65535.
            maxCoordinateValue = ((bitsPerCoordinate != 32) ? ((1 << bitsPerCoordinate) - 1) : (-1));
            maxComponentValue = (1 << bitsPerComponent) - 1;
            PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
            // Decode needs an x pair, a y pair and one pair per component: RGB needs 10 entries,
            // and a single function input needs 6.
            if (pdfCosArray == null || pdfCosArray.Length != 4 + componentCount * 2)
            {
                return false;
            }
            minX = pdfCosArray.GetElementAsNumber(0);
            maxX = pdfCosArray.GetElementAsNumber(1);
            minY = pdfCosArray.GetElementAsNumber(2);
            maxY = pdfCosArray.GetElementAsNumber(3);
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
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // The uint casts keep 32-bit samples from going negative. For example, with 16 bits,
            // raw 32768, minX 0 and maxX 100, x = 100 * 32768 / 65535 ≈ 50.0008.
            x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
            y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;
            double[] array = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                array[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }
            byte[] array2 = new byte[3];
            if (functions.Length == 1)
            {
                array = functions[0].Calculate(array);
            }
            else if (functions.Length != 0)
            {
                // Each function gives one colour component.
                double[] results = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    results[i] = functions[i].Calculate(array)[0];
                }
                array = results;
            }
            // ConvertToRgb fills three bytes, which are scaled to the 0–1 range below.
            colorSpace.ConvertToRgb(array, 0, array2, 0, colorCount);
            red = array2[0] / 255.0;
            green = array2[1] / 255.0;
            blue = array2[2] / 255.0;
        }

        internal int SearchNetwork(DeviceContext vertex, PdfMatrix matrix, int colorCount)
        {
            // The flag comes first in each flagged vertex, ahead of its coordinates.
            int result = ReadFlag();
            ReadCoordinates(ref vertex.activeVersion, ref vertex.currentUri);
            matrix.TransformPoint(ref vertex.activeVersion, ref vertex.currentUri);
            ReadColor(ref vertex.valuesLength, ref vertex.rootLine, ref vertex.addressDisposed, colorCount);
            // Leftover bits are discarded so that the next vertex starts on a byte boundary.
            reader.ByteAlign();
            return result;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1]. If data runs out, it returns
        /// false, and the entries already read stay filled.
        /// </summary>
        internal bool ToggleDevice(DeviceContext[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].activeVersion, ref vertices[i].currentUri);
                matrix.TransformPoint(ref vertices[i].activeVersion, ref vertices[i].currentUri);
                ReadColor(ref vertices[i].valuesLength, ref vertices[i].rootLine, ref vertices[i].addressDisposed, colorCount);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
