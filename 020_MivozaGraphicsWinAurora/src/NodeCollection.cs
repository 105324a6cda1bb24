using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Reads the vertices of a free-form triangle mesh shading.
    /// </summary>
    internal class NodeCollection
    {
        /// <summary>
        /// Number of bits used for each vertex coordinate.
        /// </summary>
        private int bitsPerCoordinate;
        /// <summary>
        /// Number of bits used for each color component.
        /// </summary>
        private int bitsPerComponent;
        /// <summary>
        /// Number of bits used for the vertex flag.
        /// </summary>
        private int bitsPerFlag;
        /// <summary>
        /// Number of color components stored for each vertex.
        /// </summary>
        private int componentCount;
        /// <summary>
        /// Largest value that a coordinate can hold.
        /// </summary>
        private int maxCoordinateValue;
        /// <summary>
        /// Largest value that a color component can hold.
        /// </summary>
        private int maxComponentValue;
        /// <summary>
        /// Lower bound of the horizontal coordinate range.
        /// </summary>
        private double minX;
        /// <summary>
        /// Upper bound of the horizontal coordinate range.
        /// </summary>
        private double maxX;
        /// <summary>
        /// Lower bound of the vertical coordinate range.
        /// </summary>
        private double minY;
        /// <summary>
        /// Upper bound of the vertical coordinate range.
        /// </summary>
        private double maxY;
        /// <summary>
        /// Lower bounds of the color component ranges.
        /// </summary>
        private double[] componentMin;
        /// <summary>
        /// Upper bounds of the color component ranges.
        /// </summary>
        private double[] componentMax;
        /// <summary>
        /// Color space of the shading.
        /// </summary>
        private PdfColorSpace colorSpace;
        /// <summary>
        /// Functions of the shading.
        /// </summary>
        private PdfFunction[] functions;
        /// <summary>
        /// Reader over the decoded shading data.
        /// </summary>
        private BitStreamReader reader;

        internal NodeCollection()
        {
        }

        /// <summary>
        /// Gets a value that indicates whether all the shading data has been read.
        /// </summary>
        internal bool InsertSolution
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Reads the mesh parameters and prepares the bit reader. Returns false when the shading is
        /// not a stream or its parameters cannot be used; the other members need this call to
        /// return true first.
        /// </summary>
        internal bool ClearQueue(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            // Defaults: no coordinate bits, 10 component bits, 1 flag bit. A zero width for
            // coordinates or components rejects the shading below.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // The colour buffer in ReadColor holds eight values, so shadings with more components
            // are refused here.
            if (componentCount > 8)
            {
                return false;
            }

            if (shading.Functions.Length != 0)
            {
                // When functions are present, each vertex stores a single parametric value instead
                // of full colour components.
                componentCount = 1;
            }

            // A shift count of 32 wraps to 0 in C#, so the 32-bit case is set apart instead of
            // computing (1 << 32) - 1.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // The decode array must hold one min/max pair for x, one for y and one per component;
            // for example three RGB components need 4 + 3 * 2 = 10 entries.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the two low bits are kept, so the flag is always between 0 and 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Raw values are mapped linearly onto the decode range; with 8 bits the maximum is
            // 255, so a raw 255 gives maxX and a raw 0 gives minX.
            x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
            y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int conversionMode)
        {
            int i;
            double[] doubleBuffer = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                // Same linear mapping as coordinates, done per component with its own decode
                // range.
                doubleBuffer[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            byte[] byteBuffer = new byte[3];

            if (functions.Length == 1)
            {
                // A single function gives all components, and its output replaces the component
                // values before conversion.
                doubleBuffer = functions[0].Calculate(doubleBuffer);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component per function.
                double[] outputBuffer = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    outputBuffer[i] = functions[i].Calculate(doubleBuffer)[0];
                }
                doubleBuffer = outputBuffer;
            }

            colorSpace.ConvertToRgb(doubleBuffer, 0, byteBuffer, 0, conversionMode);
            // Scales the 0–255 bytes from the colour space to the 0–1 range.
            red = byteBuffer[0] / 255d;
            green = byteBuffer[1] / 255d;
            blue = byteBuffer[2] / 255d;
        }

        /// <summary>
        /// Reads one vertex that is preceded by its flag, stores its transformed position and RGB
        /// colour, and returns the flag.
        /// </summary>
        internal int OpenAspect(VectorManager vertex, PdfMatrix matrix, int conversionMode)
        {
            int colorState = ReadFlag();

            ReadCoordinates(ref vertex.nextPropStore, ref vertex.currentNames);
            matrix.TransformPoint(ref vertex.nextPropStore, ref vertex.currentNames);
            ReadColor(ref vertex.firstLock, ref vertex.sessionCache, ref vertex.userDataCache, conversionMode);
            // Each vertex's data is padded to a byte boundary, so the next vertex starts on a
            // fresh byte.
            reader.ByteAlign();

            return colorState;
        }

        /// <summary>
        /// Reads count vertices that carry no flag. Returns false as soon as the data runs out;
        /// vertices read before that point stay filled in.
        /// </summary>
        internal bool NavigateTreeNode(VectorManager[] vertices, int startIndex, int count, PdfMatrix matrix, int conversionMode)
        {
            for (int i = startIndex; i < startIndex + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].nextPropStore, ref vertices[i].currentNames);
                matrix.TransformPoint(ref vertices[i].nextPropStore, ref vertices[i].currentNames);
                ReadColor(ref vertices[i].firstLock, ref vertices[i].sessionCache, ref vertices[i].userDataCache, conversionMode);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
