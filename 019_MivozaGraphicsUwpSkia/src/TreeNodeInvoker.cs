/*
 * Decodes shading vertices from a packed PDF stream. UnregisterDeployment must succeed first: it
 * reads bit widths and Decode ranges and opens the bit reader that the other members share.
 * JoinProcess reads one vertex together with its flag, and FormatDialog reads a run of vertices
 * without flags. Both map coordinates through Decode and the matrix and turn colours into RGB
 * values from 0 to 1.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class TreeNodeInvoker
    {
        private int BitsPerCoordinate;
        private int BitsPerComponent;
        private int BitsPerFlag;
        private int ColorComponentCount;
        private int CoordMax;
        private int CompMax;
        private double XMin;
        private double XMax;
        private double YMin;
        private double YMax;
        private double[] XYCompMin;
        private double[] XYCompMax;
        private PdfColorSpace ColorSpace;
        private PdfFunction[] Functions;
        private BitStreamReader Stream;

        internal TreeNodeInvoker()
        {
        }

        /// <summary>
        /// Valid only after UnregisterDeployment succeeded, since Stream is null until then.
        /// </summary>
        internal bool ResolveDirectory
        {
            get
            {
                return Stream.NoMoreData;
            }
        }

        internal bool UnregisterDeployment(GraphicShading shading)
        {
            var fullStream = shading.CosShading as PdfCosStream;

            if(fullStream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate reads as 0 and fails below.
            BitsPerCoordinate = (int)fullStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            BitsPerComponent = (int)fullStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            BitsPerFlag = (int)fullStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if(BitsPerCoordinate == 0 || BitsPerComponent == 0)
            {
                return false;
            }

            ColorComponentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into an eight-slot buffer.
            if(ColorComponentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one input value.
            if(shading.Functions.Length > 0)
            {
                ColorComponentCount = 1;
            }

            // In C#, 1 << 32 equals 1, so 32 bits use -1, which ReadCoordinates casts to uint
            // 4294967295.
            CoordMax = BitsPerCoordinate == 32 ? -1 : (1 << BitsPerCoordinate) - 1;
            CompMax = (1 << BitsPerComponent) - 1;

            PdfCosArray ranges = fullStream[PdfNames.Decode] as PdfCosArray;

            // Decode holds a min and max for x, y and each component, so three components need 10
            // numbers.
            if (ranges == null || ranges.Length != 4 + ColorComponentCount * 2)
            {
                return false;
            }

            XMin = ranges.GetElementAsNumber(0);
            XMax = ranges.GetElementAsNumber(1);
            YMin = ranges.GetElementAsNumber(2);
            YMax = ranges.GetElementAsNumber(3);

            XYCompMin = new double[ColorComponentCount];
            XYCompMax = new double[ColorComponentCount];

            for (int i = 0; i < ColorComponentCount; i++)
            {
                XYCompMin[i] = ranges.GetElementAsNumber(i * 2 + 4);
                XYCompMax[i] = ranges.GetElementAsNumber(i * 2 + 5);
            }

            Stream = new BitStreamReader(fullStream.DecodedStream);
            Stream.Init();

            ColorSpace = shading.ColorSpace;
            Functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            return Stream.ReadBits(BitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // A raw value maps linearly onto the range: with 8 bits, XMin 0 and XMax 100, raw 51
            // gives 51 * 100 / 255 = 20.
            x = XMin + (uint)Stream.ReadBits(BitsPerCoordinate) * (XMax - XMin) / (uint)CoordMax;
            y = YMin + (uint)Stream.ReadBits(BitsPerCoordinate) * (YMax - YMin) / (uint)CoordMax;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int ColorComponentCount)
        {
            int i;
            double[] c = new double[8];

            // The field count set during setup drives reading; the same-named parameter only
            // reaches ConvertToRgb.
            for (i = 0; i < this.ColorComponentCount; i++)
            {
                c[i] = XYCompMin[i] + Stream.ReadBits(BitsPerComponent) * (XYCompMax[i] - XYCompMin[i]) / CompMax;
            }

            byte[] values = new byte[3];

            // One function yields every component; with no functions the decoded values pass
            // straight through.
            if (Functions.Length == 1)
            {
                c = Functions[0].Calculate(c);
            }
            else if (Functions.Length > 1)
            {
                // Each function gives one component.
                double[] input = c;
                c = new double[Functions.Length];
                for (i = 0; i < Functions.Length; i++)
                {
                    c[i] = Functions[i].Calculate(input)[0];
                }
            }
            ColorSpace.ConvertToRgb(c, 0, values, 0, ColorComponentCount);

            red = values[0] / 255.0;
            green = values[1] / 255.0;
            blue = values[2] / 255.0;
        }

        internal int JoinProcess(ComponentSet vertex, PdfMatrix matrix, int colorComponentCount)
        {
            int flag = ReadFlag();

            // x and y land in pathCollection and generatorEnabled, and the colour lands in
            // sessionLength, currentFilter and rootOutput.
            ReadCoordinates(ref vertex.pathCollection, ref vertex.generatorEnabled);

            matrix.TransformPoint(ref vertex.pathCollection, ref vertex.generatorEnabled);

            ReadColor(ref vertex.sessionLength, ref vertex.currentFilter, ref vertex.rootOutput, colorComponentCount);

            // Each vertex starts on a byte boundary.
            Stream.ByteAlign();

            return flag;
        }

        internal bool FormatDialog(ComponentSet[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
        {
            for (int i = start; i < start + count; i++)
            {
                // Only checked before each vertex; on false, the vertices already read stay
                // filled.
                if (Stream.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].pathCollection, ref vertices[i].generatorEnabled);

                matrix.TransformPoint(ref vertices[i].pathCollection, ref vertices[i].generatorEnabled);

                ReadColor(ref vertices[i].sessionLength, ref vertices[i].currentFilter, ref vertices[i].rootOutput, colorComponentCount);

                Stream.ByteAlign();
            }

            return true;
        }

    }

}
