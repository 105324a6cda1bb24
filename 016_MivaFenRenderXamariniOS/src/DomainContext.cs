/*
 * Reads the vertices of a PDF mesh shading from its bit-packed stream. ResolveReference must
 * succeed first, because it reads the bit widths and the Decode ranges and creates the reader.
 * After that, EnableAction reads one flagged vertex and EditVector fills a run of vertices that
 * have no flags. Both map coordinates through the Decode ranges and the matrix, and convert color
 * to RGB in the 0 to 1 range. NavigateAction reports when the stream has no data left.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DomainContext
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinateValue;
        private int maxComponentValue;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunctions.PdfFunction[] functions;
        private BitStreamReader reader;

        internal bool NavigateAction
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool ResolveReference(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false;

            // BitsPerCoordinate defaults to 0, so a stream missing that key is rejected below.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;
            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor holds components in a fixed eight-slot buffer, so larger color spaces are
            // refused here.
            if (componentCount > 8)
                return false;
            // With functions present, each vertex carries one parametric value instead of full
            // color components.
            if (shading.Functions.Length > 0)
                componentCount = 1;

            // In C#, 1 << 32 shifts by 0 and gives 1, so 32 bits use -1, which ReadCoordinates
            // casts to uint 4294967295. For 8 bits the value is 255.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var key = stream[PdfNames.Decode] as PdfCosArray;
            // Decode needs x and y ranges plus one min/max pair per component; for example, three
            // RGB components need 10 entries.
            if (key == null || key.Length != 4 + componentCount * 2)
                return false;

            xMin = key.GetElementAsNumber(0);
            xMax = key.GetElementAsNumber(1);
            yMin = key.GetElementAsNumber(2);
            yMax = key.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (var i = 0; i < componentCount; i++)
            {
                componentMin[i] = key.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = key.GetElementAsNumber(i * 2 + 5);
            }
            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            var tag = reader.ReadBits(bitsPerFlag) & ~(~0 << 2);
            return tag;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map from raw value to the Decode range: raw 128 with 8 bits and x range 0 to
            // 100 gives 128 * 100 / 255, about 50.2.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorMode)
        {
            double[] comp = new double[8];
            for (var i = 0; i < componentCount; i++)
            {
                comp[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            // One byte per channel, filled by ConvertToRgb and scaled to 0 to 1 below.
            byte[] rgb = new byte[3];
            // A single function yields all components; otherwise each function yields one component.
            if (functions.Length == 1)
                comp = functions[0].Calculate(comp);
            else if (functions.Length > 1)
            {
                var input = comp;
                // Each function writes one output slot; the buffer keeps at least eight slots, as
                // on the unfunctioned path.
                comp = new double[System.Math.Max(8, functions.Length)];
                for (var i = 0; i < functions.Length; i++)
                    comp[i] = functions[i].Calculate(input)[0];
            }
            colorSpace.ConvertToRgb(comp, 0, rgb, 0, colorMode);
            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        /// <summary>
        /// Vertex layout is flag, coordinates, then color, so the reads must stay in this order.
        /// ByteAlign makes the next vertex start on a byte boundary.
        /// </summary>
        internal int EnableAction(AspectCollection vertex, PdfMatrix matrix, int colorMode)
        {
            var ret = ReadFlag();
            ReadCoordinates(ref vertex.sessionCount, ref vertex.activePath);
            matrix.TransformPoint(ref vertex.sessionCount, ref vertex.activePath);
            ReadColor(ref vertex.filterInitialized, ref vertex.parentQuery, ref vertex.optionsCollection, colorMode);
            reader.ByteAlign();
            return ret;
        }

        /// <summary>
        /// Reads vertices without flags into the given slots and returns false as soon as data runs
        /// out. Vertices not yet reached keep their previous values.
        /// </summary>
        internal bool EditVector(AspectCollection[] vertices, int startIndex, int count, PdfMatrix matrix, int colorMode)
        {
            for (var i = startIndex; i < startIndex + count; i++)
            {
                // The check comes only before each vertex, so a vertex cut short mid-stream is
                // still read.
                if (reader.NoMoreData)
                    return false;
                ReadCoordinates(ref vertices[i].sessionCount, ref vertices[i].activePath);
                matrix.TransformPoint(ref vertices[i].sessionCount, ref vertices[i].activePath);
                ReadColor(ref vertices[i].filterInitialized, ref vertices[i].parentQuery, ref vertices[i].optionsCollection, colorMode);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
