/*
 * Decodes the vertex data of a PDF mesh shading stream into transformed points with RGB colours.
 * ProcessConnection reads the bit widths and Decode ranges from the stream dictionary into fields
 * and opens a bit reader on the decoded stream. It must return true before any other member is
 * used, because they all depend on that reader and those ranges. After that, GenerateStub reads
 * one flagged vertex, FormatTreeNode reads a run of vertices without flags, and ToggleVector
 * reports when the data is exhausted.
 */
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class PartitionDesigner
	{
		internal PartitionDesigner()
		{
        }

        /// <summary>
        /// True once the bit reader has run out of data; usable only after ProcessConnection has
        /// created the reader.
        /// </summary>
        internal bool ToggleVector
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false without creating a reader when the shading is not a stream, a coordinate
        /// or component width is zero, there are more than eight components, or Decode is missing
        /// or the wrong length.
        /// </summary>
        internal bool ProcessConnection(GraphicShading processFunc)
        {
            PdfCosStream shadingCosStream = processFunc.CosShading as PdfCosStream;
            if (shadingCosStream == null)
                return false;

            this.bitsPerCoordinate = (int)shadingCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = processFunc.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
                return false;

            // When functions are present, each vertex carries a single input value, which the
            // functions later expand into colour-space components.
            if (processFunc.Functions.Length != 0)
                componentCount = 1;

            // At 32 bits the shift would wrap, so the maximum is taken as -1, the all-ones value
            // that ReadCoordinates reads as unsigned.
            maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = shadingCosStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds the x range, the y range and one range per component, so three
            // components need 4 + 3 * 2 = 10 numbers.
            if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
                return false;

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; ++i)
            {
                componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shadingCosStream.DecodedStream);
            reader.Init();

            colorSpace = processFunc.ColorSpace;
            functions = processFunc.Functions;

            return true;
        }

        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        int maxCoordinate;
        int maxComponent;

        double xMin;
        double xMax;
        double yMin;
        double yMax;

        /// <summary>
        /// Only the low two bits of the flag are kept, so the result is 0 to 3 whatever BitsPerFlag
        /// is.
        /// </summary>
        int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps each raw value linearly onto its Decode range: with 8 bits the maximum is 255, so
        /// raw 0 gives xMin and raw 255 gives xMax. The uint casts keep 32-bit values non-negative.
        /// </summary>
        void ReadPoint(ref double x, ref double y)
        {
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        PdfColorSpace colorSpace;
        PdfFunction[] functions;

        /// <summary>
        /// Decodes the components the same way as coordinates, passes them through the shading
        /// functions if there are any, converts them to 8-bit RGB, and scales each channel to the
        /// range 0 to 1. The eight-slot buffer matches the component limit set in
        /// ProcessConnection.
        /// </summary>
        void ReadColor(ref double red, ref double green, ref double blue, int conversionMode)
        {
            int index;
            double[] color = new double[8];

            for (index = 0; index < componentCount; index++)
                color[index] = componentMin[index] + reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponent;

            byte[] rgb = new byte[3];
            PdfFunction[] functions = this.functions;
            // One function gives all components; an array gives one function per component.
            if (functions.Length == 1)
            {
                color = functions[0].Calculate(color);
            }
            else if (functions.Length != 0)
            {
                double[] input = color;
                color = new double[8];
                for (index = 0; index < functions.Length; index++)
                    color[index] = functions[index].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(color, 0, rgb, 0, conversionMode);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag and one vertex, transforms the point by matrix, and returns the flag;
        /// this method does not itself check for end of data.
        /// </summary>
        internal int GenerateStub(VectorService vertex, MivaFen.Graphics.PdfMatrix matrix, int conversionMode)
        {
            int flag = ReadFlag();
            ReadPoint(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, conversionMode);
            reader.ByteAlign(); // boundary
            return flag;
        }

        /// <summary>
        /// Fills vertices from startIndex through startIndex + count - 1 without reading flags, and
        /// returns false as soon as the data runs out, leaving any earlier entries already
        /// overwritten.
        /// </summary>
        internal bool FormatTreeNode(VectorService[] vertices, int startIndex, int count, MivaFen.Graphics.PdfMatrix matrix, int conversionMode)
        {
            for (int i = startIndex; i < startIndex + count; ++i)
            {
                if (reader.NoMoreData)
                    return false;

                ReadPoint(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, conversionMode);
                reader.ByteAlign(); // boundary
            }

            return true;
        }

        BitStreamReader reader;
        double[] componentMin;
        double[] componentMax;
    }

}
