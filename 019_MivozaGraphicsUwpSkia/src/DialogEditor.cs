/*
 * Decodes packed vertex data from a PDF shading stream into positions and RGB colours.
 * ClearDatabase must succeed first: it reads bit widths and Decode ranges into fields and opens
 * the shared bit reader. JoinReference then reads one flagged vertex, and BatchBuildProject reads
 * a run of unflagged ones. Each vertex is read as coordinates, transformed by the caller's matrix,
 * then coloured through the Decode ranges, any functions and the colour space.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class DialogEditor
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int coordinateMaxValue;
        private int componentMaxValue;
        private double minX;
        private double maxX;
        private double minY;
        private double maxY;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal DialogEditor()
        {
        }

        internal bool ClearOutline
        {
            // Needs a successful ClearDatabase first, because reader is only created there.
            get { return reader.NoMoreData; }
        }

        internal bool ClearDatabase(GraphicShading shading)
        {
            var stream = (shading.CosShading as PdfCosStream);
            if (stream == null)
                return false;

            // BitsPerCoordinate defaults to 0, so a stream without it is rejected just below.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed eight-slot buffer, so more components are refused.
            if (componentCount > 8)
                return false;

            // With functions each vertex carries one input value instead of full colour
            // components.
            if (shading.Functions.Length > 0)
                componentCount = 1;

            // Example: 16 bits gives 65535. At 32 bits the shift would wrap, so -1 is stored,
            // which the uint cast in ReadCoordinates reads as 4294967295.
            coordinateMaxValue = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMaxValue = (1 << bitsPerComponent) - 1;

            // Needs an x range, a y range and one range per component: three components need 10
            // numbers.
            if (stream[PdfNames.Decode] is not PdfCosArray decode || decode.Length != (4 + (componentCount * 2)))
                return false;

            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (var i = 0; i < componentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber((i * 2) + 4);
                componentMax[i] = decode.GetElementAsNumber((i * 2) + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 whatever bitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map onto the Decode range: 8 bits, range 0 to 100, raw 51 gives 51 * 100 /
            // 255 = 20. The uint casts keep 32-bit values from turning negative.
            x = minX + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)coordinateMaxValue);
            y = minY + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)coordinateMaxValue);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            var components = new double[8];
            for (var i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / componentMaxValue);
            }

            var rgb = new byte[3];
            // One function yields all components; several functions each give the first element of
            // their output as one component.
            if (functions.Length == 1)
                components = functions[0].Calculate(components);
            else if (functions.Length > 1)
            {
                var outputs = new double[functions.Length];
                for (var i = 0; i < functions.Length; i++)
                    outputs[i] = functions[i].Calculate(components)[0];
                components = outputs;
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int JoinReference(ResourceStream vertex, PdfMatrix matrix, int count)
        {
            var flag = ReadFlag();
            ReadCoordinates(ref vertex.childSession, ref vertex.firstId);
            matrix.TransformPoint(ref vertex.childSession, ref vertex.firstId);
            ReadColor(ref vertex.query, ref vertex.windowEnabled, ref vertex.activeTimer, count);
            // Leftover bits are skipped so every vertex starts on a byte boundary.
            reader.ByteAlign();
            return flag;
        }

        internal bool BatchBuildProject(ResourceStream[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (var i = start; i < (start + length); i++)
            {
                // Returns false when data runs out; vertices read before that keep their new
                // values.
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].childSession, ref vertices[i].firstId);
                matrix.TransformPoint(ref vertices[i].childSession, ref vertices[i].firstId);
                ReadColor(ref vertices[i].query, ref vertices[i].windowEnabled, ref vertices[i].activeTimer, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
