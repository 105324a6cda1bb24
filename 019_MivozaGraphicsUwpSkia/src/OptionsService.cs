/*
 * Reads vertices from a shading stream's packed bit data. IncreaseXmlFile must succeed first: it
 * takes the bit widths and Decode ranges from the stream dictionary and positions a
 * BitStreamReader on the decoded data. After that, EnableControl reads one vertex preceded by a
 * flag, and ResolveControl reads a run of vertices without flags. Both transform each position
 * through the given matrix, convert its color to RGB fractions through the shading's functions and
 * color space, and skip to the next byte boundary. RegisterOutline reports when the data is used
 * up.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;

    using MivaFen.Rendering.Core;

    internal class OptionsService
    {

        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinate;
        private int maxComponent;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;

        private double[] componentMin;
        private double[] componentMax;

        private PdfColorSpace colorSpace;
        private MivaFen.PdfFunctions.PdfFunction[] functions;

        private BitStreamReader reader;

        /// <summary>
        /// Reads reader, which IncreaseXmlFile creates only on success.
        /// </summary>
        internal bool RegisterOutline
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false if the shading is not a stream, if either bit width is 0, if there are
        /// more than 8 components, or if Decode is missing or has the wrong length. Fields set
        /// before the failing check keep their new values. Missing keys default to 0, 10 and 1.
        /// </summary>
        internal bool IncreaseXmlFile(GraphicShading shading)
        {
            var shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed 8-slot buffer, so larger component counts are
            // rejected here.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions present, each vertex carries a single input value instead of one
            // value per color component.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // The 32-bit case is special because C# masks int shift counts to 5 bits, so 1<<32
            // would be 1. The -1 becomes 0xFFFFFFFF after the uint cast in ReadCoordinates. With 8
            // bits, maxComponent is 255.
            maxCoordinate = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);
            maxComponent = (1 << bitsPerComponent) - 1;

            var decode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Decode needs the x range, the y range and one min/max pair per component. Three
            // components need 10 entries; with functions it needs 6.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits are kept, so the flag is 0 to 3 whatever bitsPerFlag is.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps the raw value linearly onto the Decode range. For example, with 8 bits, xMin 0 and
        /// xMax 100, a raw value of 51 gives 51*100/255 = 20.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate);
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate);
        }

        /// <summary>
        /// Decodes each component into its Decode range, passes the values through the functions if
        /// there are any, converts to RGB bytes with count forwarded to ConvertToRgb, and scales
        /// each byte into 0..1.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i = 0;
            double[] values = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                values[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent);
            }

            byte[] r = new byte[3];

            // A single function gives all components; otherwise each function gives one component.
            if (functions.Length == 1)
            {
                values = functions[0].Calculate(values);
            }
            else if (functions.Length > 1)
            {
                // Each function gets the same inputs and contributes only its first output, giving
                // one component per function.
                double[] outputs = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    outputs[i] = functions[i].Calculate(values)[0];
                }
                values = outputs;
            }

            colorSpace.ConvertToRgb(values, 0, r, 0, count);

            red = r[0] / 255.0;
            green = r[1] / 255.0;
            blue = r[2] / 255.0;
        }

        /// <summary>
        /// Returns the flag so the caller can decide how this vertex joins the previous ones. The
        /// position is transformed before the color is read, matching the bit order of the stream.
        /// </summary>
        internal int EnableControl(GroupResolver vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.keywordsToken, ref vertex.idInitialized);
            matrix.TransformPoint(ref vertex.keywordsToken, ref vertex.idInitialized);
            ReadColor(ref vertex.pathAvailable, ref vertex.handler, ref vertex.nodeMap, count);

            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start+length-1]. It returns false as soon as data
        /// runs out before a vertex, leaving the entries read so far filled.
        /// </summary>
        internal bool ResolveControl(GroupResolver[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].keywordsToken, ref vertices[i].idInitialized);
                matrix.TransformPoint(ref vertices[i].keywordsToken, ref vertices[i].idInitialized);
                ReadColor(ref vertices[i].pathAvailable, ref vertices[i].handler, ref vertices[i].nodeMap, count);

                reader.ByteAlign();
            }
            return true;
        }
    }
}
