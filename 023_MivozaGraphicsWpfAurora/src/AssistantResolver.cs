using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class AssistantResolver
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int coordinateMax;
        private int componentMax;
        private double minX;
        private double maxX;
        private double minY;
        private double maxY;
        private double[] componentLow;
        private double[] componentHigh;
        private PdfColorSpace colorSpace;
        private MivaFen.PdfFunctions.PdfFunction[] functions;
        private BitStreamReader reader;

        internal AssistantResolver()
        {
        }

        internal bool FindProcess
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Reads the mesh parameters from the shading stream and sets up the bit reader. Returns
        /// false when the shading is not a stream or its parameters cannot be used, and then leaves
        /// the reader unset.
        /// </summary>
        internal bool Disconnect(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
            {
                return false;
            }
            bitsPerCoordinate = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0));
            bitsPerComponent = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10));
            bitsPerFlag = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1));
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }
            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor's buffer holds at most 8 components.
            if (componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries one parametric value instead of full colour
            // components.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }
            // At 32 bits, 1 << 32 wraps to 1 in C#, so the maximum is given directly; -1 is the
            // all-ones pattern read as a signed int. For 8 bits the maximum is 255.
            coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMax = (1 << bitsPerComponent) - 1;
            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Decode must hold an x range, a y range and one range per component. For example, 3
            // components need 4 + 6 = 10 numbers.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }
            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);
            componentLow = new double[componentCount];
            componentHigh = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                componentLow[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentHigh[i] = decode.GetElementAsNumber(i * 2 + 5);
            }
            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map from 0..coordinateMax onto minX..maxX. For example, raw 128 with 8 bits
            // and a range of 0..510 gives 128 * 510 / 255 = 256.
            x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)coordinateMax;
            y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)coordinateMax;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;
            double[] components = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                components[i] = componentLow[i] + reader.ReadBits(bitsPerComponent) * (componentHigh[i] - componentLow[i]) / componentMax;
            }
            byte[] rgb = new byte[3];
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                double[] input = components;
                components = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }
            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex with its edge flag, then skips to the next byte boundary, since each
        /// vertex starts byte-aligned.
        /// </summary>
        internal int FormatDisk(ProcessService vertex, PdfMatrix matrix, int colorCount)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.colorAvailable, ref vertex.outputCount);
            matrix.TransformPoint(ref vertex.colorAvailable, ref vertex.outputCount);
            ReadColor(ref vertex.session, ref vertex.generatorHandle, ref vertex.fontToken, colorCount);
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start .. start+count-1]. Returns false if data runs out first, leaving
        /// the remaining entries unchanged.
        /// </summary>
        internal bool CleanSymbol(ProcessService[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].colorAvailable, ref vertices[i].outputCount);
                matrix.TransformPoint(ref vertices[i].colorAvailable, ref vertices[i].outputCount);
                ReadColor(ref vertices[i].session, ref vertices[i].generatorHandle, ref vertices[i].fontToken, colorCount);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
