/*
 * Decodes mesh-shading vertex data from a PDF shading stream. SavePackage must succeed first: it
 * reads the bit widths and the Decode ranges and creates the bit reader that every other member
 * uses. Callers then read vertices one at a time with a flag through ToggleSelection, or in
 * flagless runs through CloseStub, until RemoveStub reports that the data is used up. Each vertex
 * position passes through the given matrix, and each colour is converted to RGB in the range 0 to
 * 1.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.PaintPatterns;
using MivaFen.Core.Cos;
using Colors = MivaFen.Drawing.Colors;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class NodeInvoker
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        int maxCoordinateValue;
        int maxComponentValue;

        double xMin;
        double xMax;
        double yMin;
        double yMax;

        double[] componentMin;
        double[] componentMax;

        PdfColorSpace colorSpace;
        MivaFen.PdfFunctions.PdfFunction[] functions;

        /// <summary>
        /// Created only by a successful SavePackage; until then RemoveStub and the read methods
        /// have no reader to use.
        /// </summary>
        MivaFen.Core.BitStreamReader reader;

        internal NodeInvoker() { }

        internal bool RemoveStub
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, when either bit width is zero, when
        /// there are more than eight components, or when Decode has the wrong length. Fields set
        /// before the failing check keep their values. BitsPerComponent defaults to 10 and
        /// BitsPerFlag defaults to 1.
        /// </summary>
        internal bool SavePackage(GraphicShading shading)
        {
            PdfCosStream np = shading.CosShading as PdfCosStream;
            if (np == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)np.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)np.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)np.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // The limit of eight matches the fixed eight-slot arrays used in ReadColor.
            if (componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries one parametric value instead of full
            // colour components.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // In C#, 1 << 32 on an int shifts by 0 and gives 1, so 32 bits is handled separately.
            // The -1 read as uint is 4294967295. With 10 bits the component maximum is 1023.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var vp = np[PdfNames.Decode] as PdfCosArray;
            // Decode holds the x and y ranges and then one min/max pair per component. Three
            // components need 10 entries; one parametric value needs 6.
            if (vp == null || vp.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = vp.GetElementAsNumber(0);
            xMax = vp.GetElementAsNumber(1);
            yMin = vp.GetElementAsNumber(2);
            yMax = vp.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int index = 0; index < componentCount; index++)
            {
                componentMin[index] = vp.GetElementAsNumber((index * 2) + 4);
                componentMax[index] = vp.GetElementAsNumber((index * 2) + 5);
            }

            reader = new MivaFen.Core.BitStreamReader(np.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always between 0 and 3.
            return (reader.ReadBits(bitsPerFlag) & 0x03);
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the decode range. For example, 16 bits, raw value
            // 32767 and range 0 to 612 give about 306. The uint casts let the 32-bit maximum act
            // as 4294967295.
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue);
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue);
        }

        void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int index;
            // Unused slots stay zero, and the function output is written into room for up to eight
            // values.
            double[] value = new double[8];
            for (index = 0; index < componentCount; index++)
            {
                value[index] = componentMin[index] + (reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponentValue);
            }

            byte[] np = new byte[3];
            if (functions.Length == 1)
            {
                // A single function yields all color components.
                value = functions[0].Calculate(value);
            }
            else if (functions.Length > 1)
            {
                // One function per color component, each fed the same parametric value.
                double[] input = value;
                value = new double[8];
                for (index = 0; index < functions.Length; index++)
                {
                    value[index] = functions[index].Calculate(input)[0];
                }
            }
            // ConvertToRgb writes three bytes, which are scaled below to the range 0 to 1; count
            // is passed through unchanged.
            colorSpace.ConvertToRgb(value, 0, np, 0, count);
            red = np[0] / 255d;
            green = np[1] / 255d;
            blue = np[2] / 255d;
        }

        /// <summary>
        /// Reads one vertex preceded by its flag and returns the flag. It does not check RemoveStub
        /// itself.
        /// </summary>
        internal int ToggleSelection(VectorType vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.uriCount, ref vertex.pathToken);
            matrix.TransformPoint(ref vertex.uriCount, ref vertex.pathToken);
            ReadColor(ref vertex.filterLength, ref vertex.variableToken, ref vertex.lastWrapper, count);
            // Each vertex starts on a byte boundary, so any leftover bits are dropped before the
            // next read.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills the entries from start to start plus length, without flags. If data runs out
        /// midway it returns false, and the entries already read stay filled.
        /// </summary>
        internal bool CloseStub(VectorType[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int index = start; index < start + length; index++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[index].uriCount, ref vertices[index].pathToken);
                matrix.TransformPoint(ref vertices[index].uriCount, ref vertices[index].pathToken);
                ReadColor(ref vertices[index].filterLength, ref vertices[index].variableToken, ref vertices[index].lastWrapper, count);
                reader.ByteAlign();
            }

            return true;
        }

    }
}
