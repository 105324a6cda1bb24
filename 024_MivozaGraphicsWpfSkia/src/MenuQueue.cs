/*
 * Decodes the vertex data of a mesh-style PDF shading stream into transformed points with RGB
 * colours. ListAssembly must succeed first. It reads the bit widths and Decode ranges and opens
 * the bit reader that every later read shares. EditTemplate then reads one flagged vertex, and
 * ReduceSymbol fills a run of vertices that carry no flag. Both map raw integers into the Decode
 * ranges and transform points by the given matrix. LoadPackage tells callers when the stream is
 * used up.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Core;
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class MenuQueue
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

        private double[] componentMins;

        private double[] componentMaxs;

        private PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        private BitStreamReader reader;

        internal bool LoadPackage => reader.NoMoreData;

        internal bool ListAssembly(GraphicShading shading)
        {
            PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
            if (pdfCosStream == null)
            {
                return false;
            }
            bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            // A zero width would leave nothing to read, so the stream is rejected; a missing
            // BitsPerCoordinate key falls into this case through its default of 0.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }
            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor works on a fixed eight-slot array, so colour spaces with more components
            // are refused.
            if (componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries a single value that is fed to the functions.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }
            // C# masks a 32-bit shift count to its low five bits, so 1 << 32 would give 1 and a
            // maximum of 0; 32 bits therefore takes -1, all bits set. For example, 8 bits gives
            // 255.
            coordinateMax = ((bitsPerCoordinate == 32) ? (-1) : ((1 << bitsPerCoordinate) - 1));
            componentMax = (1 << bitsPerComponent) - 1;
            PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds an x range, a y range, then one min/max pair per component: 10 numbers
            // for three components, or 6 when functions reduce it to one.
            if (pdfCosArray == null || pdfCosArray.Length != 4 + componentCount * 2)
            {
                return false;
            }
            xMin = pdfCosArray.GetElementAsNumber(0);
            xMax = pdfCosArray.GetElementAsNumber(1);
            yMin = pdfCosArray.GetElementAsNumber(2);
            yMax = pdfCosArray.GetElementAsNumber(3);
            componentMins = new double[componentCount];
            componentMaxs = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                componentMins[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
                componentMaxs[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
            }
            reader = new BitStreamReader(pdfCosStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Only the low two bits are kept, so the flag is always 0 to 3 whatever bitsPerFlag is.
        /// </summary>
        private int ReadFlag()
        {
            return (int)reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map from raw integer to Decode range: with 8-bit coordinates and an x range
            // of 0 to 510, a raw 128 gives 128 * 510 / 255 = 256. The uint casts keep the 32-bit
            // maximum positive.
            x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (double)(uint)coordinateMax;
            y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (double)(uint)coordinateMax;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i = 0;
            double[] components = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                components[i] = componentMins[i] + (double)reader.ReadBits(bitsPerComponent) * (componentMaxs[i] - componentMins[i]) / (double)componentMax;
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
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }
            // The colour space fills three RGB bytes, which are scaled to 0..1: 255 gives 1.0 and
            // 128 about 0.502.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
            red = (double)(int)rgb[0] / 255.0;
            green = (double)(int)rgb[1] / 255.0;
            blue = (double)(int)rgb[2] / 255.0;
        }

        internal int EditTemplate(NodeConverter vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.windowToken, ref vertex.childAddress);

            matrix.TransformPoint(ref vertex.windowToken, ref vertex.childAddress);

            ReadColor(ref vertex.nodeList, ref vertex.lockCollection, ref vertex.versionAvailable, count);
            // Each vertex starts on a byte boundary, so leftover bits of the current byte are
            // skipped before the next vertex.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + length - 1] without reading flags. It
        /// returns false as soon as the stream runs dry before a vertex, leaving earlier ones
        /// filled and later ones untouched. A length of 0 returns true at once.
        /// </summary>
        internal bool ReduceSymbol(NodeConverter[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].windowToken, ref vertices[i].childAddress);
                matrix.TransformPoint(ref vertices[i].windowToken, ref vertices[i].childAddress);
                ReadColor(ref vertices[i].nodeList, ref vertices[i].lockCollection, ref vertices[i].versionAvailable, count);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
