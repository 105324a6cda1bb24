/*
 * Decodes vertex records from a mesh shading's bit-packed stream. Initialize reads the bit widths
 * and Decode ranges and opens the reader, and it must succeed before NoMoreData or any read, since
 * reader is null until then. Each vertex gives an x,y pair mapped into the Decode range and then
 * through the caller's matrix. It also gives component values, optionally run through the
 * shading's functions and converted to RGB in 0 to 1. ReadVertex also reads a leading flag;
 * ReadVertices does not.
 */
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
namespace Mivoza.Graphics.Wpf.Skia
{
    class ServerOptions
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        int coordinateMax;
        int componentMax;
        double xMin;
        double xMax;
        double yMin;
        double yMax;
        double[] decodeMin;
        double[] decodeMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;
        internal ServerOptions()
        {

        }
        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }
        internal bool Initialize(GraphicShading shading)
        {
            var pdfCosStream = shading.CosShading as PdfCosStream;
            if (pdfCosStream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate, or zero for either width, fails; BitsPerComponent
            // defaults to 10 and BitsPerFlag to 1.
            bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into an eight-slot array, so more components are refused.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions each vertex carries one input value, so Decode needs 6 entries.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // In C# 1 << 32 equals 1 because the shift count is masked, so -1 is stored; cast to
            // uint it gives 4294967295.
            coordinateMax = ((bitsPerCoordinate != 32) ? ((1 << bitsPerCoordinate) - 1) : (-1));
            componentMax = (1 << bitsPerComponent) - 1;
            var decode = pdfCosStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds xmin, xmax, ymin, ymax and then a min,max pair per component, e.g. 10
            // numbers for three components.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            decodeMin = new double[componentCount];
            decodeMax = new double[componentCount];
            for (var i = 0; i < componentCount; i++)
            {
                decodeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                decodeMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(pdfCosStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // x is read before y, and raw values are mapped linearly, e.g. 16 bits and range 0 to
            // 100 map raw 65535 to 100.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMax;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax;
        }
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            var components = new double[8];
            for (var i = 0; i < componentCount; i++)
            {
                // Example: 8 bits and range 0 to 1 map raw 51 to 0.2.
                components[i] = decodeMin[i] + reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / componentMax;
            }

            var rgb = new byte[3];
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                var input = components;
                components = new double[8];
                for (var i = 0; i < functions.Length; i++)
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
        /// Fills the given object's fields in place and returns the flag read before its
        /// coordinates.
        /// </summary>
        internal int ReadVertex(TemplateSet vertex, PdfMatrix matrix, int colorCount)
        {
            var flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
            // Aligning lets the next vertex start on a byte boundary whatever the bit widths add
            // up to.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills slots start to start+count-1, which must already hold objects, and returns false
        /// once the stream runs out, leaving later slots unchanged.
        /// </summary>
        internal bool ReadVertices(TemplateSet[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (var i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
