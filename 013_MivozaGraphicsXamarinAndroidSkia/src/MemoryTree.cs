/*
 * Decodes mesh-shading vertices from a bit-packed stream. JoinFile must succeed before any other
 * call, because it reads the bit widths and the Decode ranges and creates the reader. SelectForm
 * reads one flagged vertex; NavigateClient reads a run of vertices that have no flags. Both scale
 * the raw integers into the Decode ranges, transform the point by the given matrix, convert the
 * colour to RGB in 0..1 and then move to the next byte boundary.
 */
using MivaFen; 
using MivaFen.Core; 
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// Represents a triangle builder for a mesh shading paint.
    /// </summary>
    internal class MemoryTree
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int colorComponentCount;
        int coordinateMaxValue;
        int colorMaxValue;
        double xMin;
        double xMax;
        double yMin;
        double yMax;
        double[] colorDecodeMin;
        double[] colorDecodeMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        internal MemoryTree()
        {
        }

        internal bool NavigateTextFile
        {
            get { return reader.NoMoreData; }
        }

        internal bool JoinFile(GraphicShading shading)
        {
            PdfCosStream shadingStream =  shading.CosShading as PdfCosStream;
            if (null == shadingStream)
                return false;

            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            // A missing BitsPerCoordinate defaults to zero, so such a shading is rejected here.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            colorComponentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor's component buffer holds eight entries, so more components are refused.
            if (colorComponentCount > 8)
                return false;
            // With functions, each vertex carries one value instead of colour components, which
            // also shortens the Decode array expected below.
            if( shading.Functions.Length != 0)
                colorComponentCount = 1;

            // For 32 bits, 1 << 32 would shift by zero in int arithmetic, so -1 is used instead;
            // the uint cast in ReadCoordinates turns it into 4294967295. For 16 bits the maximum
            // is 65535.
            coordinateMaxValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            colorMaxValue = (1 << bitsPerComponent) - 1;
            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds the x and y ranges, then one min/max pair per component; three
            // components need 4 + 6 = 10 numbers.
            if (null == decode || decode.Length != 4 + colorComponentCount * 2)
                return false;

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            colorDecodeMin = new double[colorComponentCount];
            colorDecodeMax = new double[colorComponentCount];

            for (int i = 0; i < colorComponentCount; i++)
            {
                colorDecodeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                colorDecodeMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }


            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always between 0 and 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Example: with 8 bits, an x range of 0..100 and a raw value of 51, x = 0 + 51*100/255
            // = 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMaxValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMaxValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            double[] components = new double[8];

            for (i = 0; i < this.colorComponentCount; i++)
            {
                // Each component is scaled into its own Decode range; with 10 bits and a range of
                // 0..1, a raw value of 1023 gives 1.0.
                components[i] = colorDecodeMin[i] + reader.ReadBits(this.bitsPerComponent) * (colorDecodeMax[i] - colorDecodeMin[i]) / colorMaxValue;
            }
            byte[] rgb = new byte[3];
            if (functions.Length != 0)
            {
                // A single function yields all components; otherwise each function yields one
                // component. The output replaces the raw components before colour-space conversion.
                if (functions.Length == 1)
                {
                    components = functions[0].Calculate(components);
                }
                else
                {
                    double[] input = components;
                    components = new double[8];
                    for (int j = 0; j < functions.Length; j++)
                        components[j] = functions[j].Calculate(input)[0];
                }
            }
            // ConvertToRgb fills byte values, which are divided by 255 to give the vertex fields
            // in 0..1.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads in stream order: flag, coordinates, colour, then alignment to the next byte.
        /// Returns the 0..3 flag.
        /// </summary>
        internal int SelectForm(IconStack vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.currentWindow, ref vertex.managerLength);
            matrix.TransformPoint(ref vertex.currentWindow, ref vertex.managerLength);
            ReadColor(ref vertex.currentMessage, ref vertex.caption, ref vertex.colorSet, count);
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start+vertexCount-1]. Returns false if the data
        /// ends first, and entries already read stay filled.
        /// </summary>
        internal bool NavigateClient(IconStack[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {

            for (int i = start; i < start + vertexCount; i++)
            {
                if (reader.NoMoreData)
                    return false;
                ReadCoordinates(ref vertices[i].currentWindow, ref vertices[i].managerLength);
                matrix.TransformPoint(ref vertices[i].currentWindow, ref vertices[i].managerLength);
                ReadColor(ref vertices[i].currentMessage, ref vertices[i].caption, ref vertices[i].colorSet, count);
                reader.ByteAlign();
            }
            return true;
        }

    }
}
