#if NET || UWP || MARUI
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

#if SKIA
using SkiaSharp;
#endif
#if NET || UWP
using Windows.UI;
using Windows.UI.Xaml.Media;
#endif
#if MARUI
using Mivoza.Drawing.Maui;
using Mivoza.Graphics;
#endif

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ConnectionInvoker
    {
        internal bool SearchEditor
        {
            get
            {
                return nextNode.NoMoreData;
            }
        }

        internal bool QuoteRegistry(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;

            if (stream == null) return false;

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if ((bitsPerCoordinate == 0) || (bitsPerComponent == 0))
                return false;

            numComponents = shading.ColorSpace.ColorComponentCount;

            if (numComponents > 8) return false;

            // if shading has intensity Function - we use first component only
            if (shading.Functions.Length > 0)
                numComponents = 1;

            maxValueForX = (bitsPerCoordinate == 32) ? uint.MaxValue : (uint)((1 << bitsPerCoordinate) - 1);
            maxValueForC = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            if (decode == null || decode.Length != (4 + numComponents * 2))
                return false;

            xmin = decode.GetElementAsNumber(0);
            xmax = decode.GetElementAsNumber(1);
            ymin = decode.GetElementAsNumber(2);
            ymax = decode.GetElementAsNumber(3);

            cmins = new double[numComponents];
            cmaxs = new double[numComponents];

            for (int i = 0; i < numComponents; i++)
            {
                cmins[i] = decode.GetElementAsNumber((i * 2) + 4);
                cmaxs[i] = decode.GetElementAsNumber((i * 2) + 5);
            }

            nextNode = new BitStreamReader(stream.DecodedStream);
            nextNode.Init();

            lastHandler = shading.ColorSpace;
            childNames = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            return nextNode.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            x = (double)(xmin + (uint)nextNode.ReadBits(bitsPerCoordinate) * (xmax - xmin) / maxValueForX);
            y = (double)(ymin + (uint)nextNode.ReadBits(bitsPerCoordinate) * (ymax - ymin) / maxValueForX);
        }

        private void ReadColor(ref double k0, ref double k1, ref double k2, int newNCompts)
        {
            int i;
            double[] cvalues = new double[8];
            for (i = 0; i < numComponents; i++)
            {
                cvalues[i] = cmins[i] + (nextNode.ReadBits(bitsPerComponent) * (cmaxs[i] - cmins[i]) / maxValueForC);
            }

            byte[] rgb = new byte[3];
            if (childNames.Length == 1)
            {
                cvalues = childNames[0].Calculate(cvalues);
            }
            else if (childNames.Length > 1)
            {
                double[] input = cvalues;
                cvalues = new double[8];
                for (i = 0; i < childNames.Length; i++)
                {
                    cvalues[i] = childNames[i].Calculate(input)[0];
                }
            }

            lastHandler.ConvertToRgb(cvalues, 0, rgb, 0, newNCompts);

            k0 = rgb[0] / 255.0;
            k1 = rgb[1] / 255.0;
            k2 = rgb[2] / 255.0;
        }

        internal int ReducePackage(DatabaseHelper vertex, PdfMatrix matrix, int componentCount)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.currentOutput, ref vertex.containerEnabled);

            matrix.TransformPoint(ref vertex.currentOutput, ref vertex.containerEnabled);

            ReadColor(ref vertex.versionHeader, ref vertex.activeKeywords, ref vertex.outputID, componentCount);

            nextNode.ByteAlign();

            return flag;
        }

        internal bool CopyOptions(DatabaseHelper[] vertices, int start, int count, PdfMatrix matrix, int componentCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (nextNode.NoMoreData) return false;

                ReadCoordinates(ref vertices[i].currentOutput, ref vertices[i].containerEnabled);

                matrix.TransformPoint(ref vertices[i].currentOutput, ref vertices[i].containerEnabled);

                ReadColor(ref vertices[i].versionHeader, ref vertices[i].activeKeywords, ref vertices[i].outputID, componentCount);

                nextNode.ByteAlign();
            }

            return true;
        }

        private int bitsPerComponent;
        private int bitsPerCoordinate;
        private int bitsPerFlag;

        private double[] cmaxs;
        private double[] cmins;

        private PdfFunction[] childNames;
        private PdfColorSpace lastHandler;
        private int maxValueForC;
        private uint maxValueForX;

        private BitStreamReader nextNode;
        private int numComponents;

        private double xmax;
        private double xmin;
        private double ymax;
        private double ymin;
    }
}
#endif
