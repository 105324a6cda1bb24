/*
 * Decodes vertex records from a PDF mesh shading stream into QueueContext objects. UpdateWindow
 * must succeed first: it reads the bit widths and the Decode array and opens a bit reader over the
 * decoded stream data. CleanBuilder then reads one vertex preceded by a flag, and BuildResource
 * reads runs of vertices without flags. Both map raw coordinates into the Decode ranges, transform
 * them by the given matrix, convert colours to RGB and byte-align after each vertex.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Gdi
{
    class DiskInfo
    {
        int bitsPerCoordinate;

        int bitsPerComponent;

        int bitsPerFlag;

        int componentCount;

        int coordinateMaxValue;

        int componentMaxValue;

        double xMin;

        double xMax;

        double yMin;

        double yMax;

        double[] decodeMin;

        double[] decodeMax;

        PdfColorSpace colorSpace;

        PdfFunctions.PdfFunction[] functions;

        Pdf.Core.BitStreamReader reader;

        internal DiskInfo()
        {
        }

        internal bool ClearDisk => reader.NoMoreData;

        /// <summary>
        /// Returns false when the shading is not a stream, a coordinate or component width is zero,
        /// the colour space has more than eight components, or the Decode array has the wrong
        /// length.
        /// </summary>
        internal bool UpdateWindow(GraphicShading shading)
        {
            PdfCosStream stm = shading.CosShading as PdfCosStream;

            if (stm == null)
                return false;

            bitsPerCoordinate = (int)stm.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stm.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stm.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;

            if (componentCount > 8)
                return false;

            // With functions, each vertex carries one input value, which ReadColor passes through
            // the last function.
            if (shading.Functions.Length > 0)
                componentCount = 1;

            // In C# 1 << 32 equals 1, so the usual formula would give 0 and divide by zero later.
            // Storing -1 instead lets the uint cast in ReadCoordinates yield 4294967295. For 16
            // bits the value is 65535.
            coordinateMaxValue = bitsPerCoordinate == 32 ? -1 : ((1 << bitsPerCoordinate) - 1);
            componentMaxValue = (1 << bitsPerComponent) - 1;

            PdfCosArray ar = stm[PdfNames.Decode] as PdfCosArray;

            // Needs four coordinate bounds plus one min/max pair per component: three components
            // need 10 entries, and a function-driven shading needs 6.
            if (ar == null || ar.Length != 4 + componentCount * 2)
                return false;

            xMin = ar.GetElementAsNumber(0);
            xMax = ar.GetElementAsNumber(1);
            yMin = ar.GetElementAsNumber(2);
            yMax = ar.GetElementAsNumber(3);

            decodeMin = new double[componentCount];
            decodeMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                decodeMin[i] = ar.GetElementAsNumber(i * 2 + 4);
                decodeMax[i] = ar.GetElementAsNumber(i * 2 + 5);
            }

            reader = new Pdf.Core.BitStreamReader(stm.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        int ReadFlag()
        {
            // Keeps only the low two bits, so flags range from 0 to 3 whatever bitsPerFlag is.
            return (int)reader.ReadBits(bitsPerFlag) & 3;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Maps each raw value linearly onto its Decode range: with 8 bits, xMin 0, xMax 100
            // and raw 51, x = 51 × 100 / 255 = 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)coordinateMaxValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)coordinateMaxValue;
        }

        void ReadColor(ref double red, ref double green, ref double blue, int conversionMode)
        {
            int i;
            // Eight slots match the component limit checked in UpdateWindow.
            double[] fv = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                fv[i] = decodeMin[i] + reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / (double)componentMaxValue;
            }

            byte[] bb = new byte[3];

            if (functions.Length > 0)
                fv = functions[functions.Length - 1].Calculate(fv);

            // ConvertToRgb fills bytes, so each channel is scaled back into the range 0 to 1.
            colorSpace.ConvertToRgb(fv, 0, bb, 0, conversionMode);
            red = bb[0] / 255.0;
            green = bb[1] / 255.0;
            blue = bb[2] / 255.0;
        }

        internal int CleanBuilder(QueueContext vertex, PdfMatrix matrix, int conversionMode)
        {
            int r;

            r = ReadFlag();
            ReadCoordinates(ref vertex.logPosition, ref vertex.managerInitialized);
            matrix.TransformPoint(ref vertex.logPosition, ref vertex.managerInitialized);
            ReadColor(ref vertex.pathHeader, ref vertex.firstWindow, ref vertex.lockMap, conversionMode);
            // Drops leftover bits so the next vertex record starts on a byte boundary.
            reader.ByteAlign();

            return r;
        }

        internal bool BuildResource(QueueContext[] vertices, int start, int count, PdfMatrix matrix, int conversionMode)
        {
            for (int i = start; i < start + count; i++)
            {
                // Returns false once the stream is exhausted; vertices already read stay written,
                // and the rest of the range is left untouched.
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].logPosition, ref vertices[i].managerInitialized);
                matrix.TransformPoint(ref vertices[i].logPosition, ref vertices[i].managerInitialized);
                ReadColor(ref vertices[i].pathHeader, ref vertices[i].firstWindow, ref vertices[i].lockMap, conversionMode);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
