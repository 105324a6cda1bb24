/*
 * Decodes the vertex records of a PDF mesh-shading stream into device-space points with RGB
 * colours. IncreaseDevice must run first and return true: it reads the bit widths and the Decode
 * ranges from the stream dictionary, and it creates the bit reader that every other member shares.
 * After that, DeployCommand reads one flagged vertex, UpdateClient reads a run of vertices without
 * flags, and BatchBuildFunction reports when the data is used up. All reads take values in stream
 * order from that one reader, so the order of calls decides which vertex is read.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ActionAttribute
    {
        internal ActionAttribute()
        {
        }

        internal bool BatchBuildFunction
        {
            // bitReader is set only by a successful IncreaseDevice, so this property can only be
            // used after that call.
            get { return bitReader.NoMoreData; }
        }

        /// <summary>
        /// Returns false and reads no vertex data when the shading is not a stream, when a bit
        /// width is zero, when there are more than 8 components, or when the Decode array has the
        /// wrong length.
        /// </summary>
        internal bool IncreaseDevice(GraphicShading shading)
        {
            PdfCosStream cos_stream = shading.CosShading as PdfCosStream;

            if (cos_stream == null)
            {
                return false;
            }

            // If BitsPerCoordinate is missing it defaults to 0, and the check below then rejects
            // the shading.
            bitsPerCoordinate = (int) cos_stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int) cos_stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int) cos_stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            colorComponents = shading.ColorSpace.ColorComponentCount;

            // ReadColor unpacks into a fixed buffer of 8 values, so a larger count is refused
            // here.
            if (colorComponents > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries one parametric value instead of one
            // value per colour-space component.
            if (shading.Functions.Length > 0)
            {
                colorComponents = 1;
            }

            // At 32 bits the shift cannot be used, so -1 is stored; ReadCoordinates casts it to
            // uint, which gives 4294967295. At 8 bits the value is 255.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxColorValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode_array = cos_stream[PdfNames.Decode] as PdfCosArray;

            // The Decode array holds the x range, the y range, and then one min/max pair per
            // component; with 3 components it needs 10 entries.
            if (decode_array == null || decode_array.Length != 4 + colorComponents*2)
            {
                return false;
            }

            xMin = decode_array.GetElementAsNumber(0);
            xMax = decode_array.GetElementAsNumber(1);
            yMin = decode_array.GetElementAsNumber(2);
            yMax = decode_array.GetElementAsNumber(3);

            colorMin = new double[colorComponents];
            colorMax = new double[colorComponents];

            for (int i = 0; i < colorComponents; i++)
            {
                colorMin[i] = decode_array.GetElementAsNumber(i * 2 + 4);
                colorMax[i] = decode_array.GetElementAsNumber(i * 2 + 5);
            }

            bitReader = new BitStreamReader(cos_stream.DecodedStream);
            bitReader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return bitReader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // The raw value is scaled linearly into [min, max]. With 8 bits, a raw value of 128
            // and xMin..xMax of 0..100, x = 128*100/255, about 50.2.
            x = xMin + (uint)bitReader.ReadBits(bitsPerCoordinate)*(xMax - xMin)/(uint)maxCoordinateValue;
            y = yMin + (uint)bitReader.ReadBits(bitsPerCoordinate)*(yMax - yMin)/(uint)maxCoordinateValue;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            int i;
            double[] input_values = new double[8];

            for (i = 0; i < colorComponents; i++)
            {
                // Colour uses the same scaling; with 10 bits, a raw value of 1023 maps exactly to
                // colorMax.
                input_values[i] = colorMin[i] + bitReader.ReadBits(bitsPerComponent)*
                                  (colorMax[i] - colorMin[i])/maxColorValue;
            }

            byte[] output_rgb = new byte[3];

            // One function turns the parametric value into colour-space components; an array of
            // functions gives one component each.
            if (functions.Length == 1)
            {
                input_values = functions[0].Calculate(input_values);
            }
            else if (functions.Length > 1)
            {
                double[] parametric_values = input_values;
                input_values = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    input_values[i] = functions[i].Calculate(parametric_values)[0];
                }
            }

            // ConvertToRgb yields bytes, which are divided by 255 so each channel ends up in 0..1.
            colorSpace.ConvertToRgb(input_values, 0, output_rgb, 0, count);
            r = output_rgb[0]/255.0;
            g = output_rgb[1]/255.0;
            b = output_rgb[2]/255.0;
        }

        /// <summary>
        /// Reads one vertex as flag, point, then colour, and stores it in vertex. The point is
        /// transformed by matrix. The edge flag is returned to the caller.
        /// </summary>
        internal int DeployCommand(ProcessLayout vertex, PdfMatrix matrix, int count)
        {
            int edge_flag = ReadFlag();

            ReadCoordinates(ref vertex.nextValues, ref vertex.messageSet);
            matrix.TransformPoint(ref vertex.nextValues, ref vertex.messageSet);

            ReadColor(ref vertex.lineCount, ref vertex.optionsToken, ref vertex.nameInstance, count);
            // Skips to the next byte boundary so that the next vertex record starts on a whole
            // byte.
            bitReader.ByteAlign();

            return edge_flag;
        }

        /// <summary>
        /// Fills vertices[start] to vertices[start+vertexCount-1] with unflagged records. If the
        /// data runs out partway, it returns false and keeps the entries already filled.
        /// </summary>
        internal bool UpdateClient(ProcessLayout[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + vertexCount; i++)
            {
                if (bitReader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].nextValues, ref vertices[i].messageSet);
                matrix.TransformPoint(ref vertices[i].nextValues, ref vertices[i].messageSet);
                ReadColor(ref vertices[i].lineCount, ref vertices[i].optionsToken, ref vertices[i].nameInstance, count);
                bitReader.ByteAlign();
            }

            return true;
        }

        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int colorComponents;
        /// <summary>
        /// Holds -1 when bitsPerCoordinate is 32 (see IncreaseDevice).
        /// </summary>
        private int maxCoordinateValue;

        private int maxColorValue;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        /// <summary>
        /// Both arrays have colorComponents entries and are indexed in the same way.
        /// </summary>
        private double[] colorMin;
        private double[] colorMax;

        private PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        private BitStreamReader bitReader;
    }
}
