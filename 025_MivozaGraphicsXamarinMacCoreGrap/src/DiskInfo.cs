/*
 * Reads vertices one at a time from a PDF mesh-shading bit stream. AllocateResource must succeed
 * first: it reads the field widths, the Decode ranges, the colour space and the functions, then
 * opens the bit reader. NavigateConnection reads one flagged vertex into a BookmarkSite.
 * CloseResource fills a run of vertices that carry no flags. ToggleForm tells the caller when the
 * stream has run out. Every vertex is mapped through the Decode ranges, its position is
 * transformed by the caller's matrix, and its colour is turned into RGB values from 0 to 1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class DiskInfo
    {
        private int coordinateBits, componentBits, flagBits, componentCount;
        /// <summary>
        /// These are the largest raw values a field of the set bit width can hold, and they are the
        /// divisors when raw values are mapped into the Decode ranges.
        /// </summary>
        private uint coordinateMax, componentMax;
        private double minX, maxX, minY, maxY;
        private double[] componentMins, componentMaxs;

        private PdfColorSpace colorSpace;
        private Pdf.PdfFunctions.PdfFunction[] functions;
        private BitStreamReader reader;
        internal DiskInfo()
        {
        }

        /// <summary>
        /// Becomes true once the reader has no data left, which lets callers stop before reading
        /// past the end.
        /// </summary>
        internal bool ToggleForm
        {
            get { return reader.NoMoreData; }
        }

        internal bool AllocateResource(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
                return false;

            this.coordinateBits = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.componentBits = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.flagBits = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (this.coordinateBits == 0 || this.componentBits == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed eight-slot buffer, so shadings with more than eight
            // components are refused.
            if (componentCount > 8)
                return false;
            // With functions present, each vertex carries a single parametric value that the
            // functions expand into colour components.
            if (shading.Functions.Length > 0)
                componentCount = 1;

            // In C#, 1 << 32 shifts by 0 and gives 1, so 32 bits is handled on its own: -1 cast to
            // uint is 0xFFFFFFFF. For 16 bits the result is 65535.
            coordinateMax = (uint)(this.coordinateBits == 32 ? -1 : (1 << this.coordinateBits) - 1);
            componentMax = (uint)(1 << this.componentBits) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode needs a min/max pair for x, y and each component. Three RGB components need 4
            // + 6 = 10 numbers, and a single function input needs 6.
            if (decode == null || decode.Length != 4 + componentCount * 2)
                return false;

            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);

            componentMins = new double[componentCount];
            componentMaxs = new double[componentCount];
            for (int i = 0; i < this.componentCount; i++)
            {
                componentMins[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMaxs[i] = decode.GetElementAsNumber(i * 2 + 5);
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
            return reader.ReadBits(flagBits) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // The mapping is linear: raw 0 gives minX and coordinateMax gives maxX. With 8 bits
            // and Decode 0 to 100, raw 51 gives 51 * 100 / 255 = 20. The uint cast keeps 32-bit
            // raw values positive.
            x = this.minX + (uint)reader.ReadBits(this.coordinateBits) * (this.maxX - this.minX) / this.coordinateMax;
            y = this.minY + (uint)reader.ReadBits(this.coordinateBits) * (this.maxY - this.minY) / this.coordinateMax;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;
            double[] components = new double[8];
            for (i = 0; i < this.componentCount; i++)
            {
                components[i] = componentMins[i] + reader.ReadBits(this.componentBits) * (componentMaxs[i] - componentMins[i]) / this.componentMax;
            }

            byte[] rgb = new byte[3];
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one.
                double[] input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                    components[i] = functions[i].Calculate(input)[0];
            }
            // The colour space writes 8-bit RGB, and each channel is divided by 255 to scale it to
            // 0 to 1.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        /// <summary>
        /// Reads the flag, the position in device space after the matrix, and the colour. It then
        /// byte-aligns, so the next vertex begins on a byte boundary, and returns the flag to the
        /// caller.
        /// </summary>
        internal int NavigateConnection(BookmarkSite vertex, PdfMatrix matrix, int colorCount)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.addressInstance, ref vertex.queryHeader);
            matrix.TransformPoint(ref vertex.addressInstance, ref vertex.queryHeader);
            ReadColor(ref vertex.currentCategory, ref vertex.urlHandle, ref vertex.lockHeader, colorCount);

            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] to vertices[start + count - 1] with no flag before each one. It
        /// returns false when the data ends before one of them, and vertices filled before that
        /// point stay written.
        /// </summary>
        internal bool CloseResource(BookmarkSite[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].addressInstance, ref vertices[i].queryHeader);
                matrix.TransformPoint(ref vertices[i].addressInstance, ref vertices[i].queryHeader);
                ReadColor(ref vertices[i].currentCategory, ref vertices[i].urlHandle, ref vertices[i].lockHeader, colorCount);

                reader.ByteAlign();
            }
            return true;
        }
    }
}
