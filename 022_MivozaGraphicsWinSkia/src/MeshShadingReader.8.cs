/*
 * Decodes the packed vertex data of a stream-based PDF mesh shading into positioned, coloured
 * vertices. Init reads the bit widths and Decode ranges from the shading's stream dictionary and
 * opens a BitStreamReader over the decoded bytes. It must return true before any other member is
 * used, because the reader and the ranges are only set there. ReadVertex reads one edge flag, a
 * coordinate pair and a colour per call, while ReadVertices fills a run of vertices without flags.
 * Both map coordinates through the caller's matrix, pass colours through the shading's functions
 * (if any) and its colour space, and end with R, G, B in 0..1.
 */
using SkiaSharp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Skia
{
    class MeshShadingReader
    {
        /// <summary>
        /// The max fields hold the largest raw value for each bit width; maxCoordinate is -1 for 32
        /// bits, which the uint cast in ReadCoordinates turns into 4294967295.
        /// </summary>
        int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinate, maxComponent;
        double xMin, xMax, yMin, yMax;
        double[] componentMin, componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        internal MeshShadingReader()
        {
        }

        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Init(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null) return false;
            
            // A missing BitsPerCoordinate falls to 0 and fails the check below, so a stream
            // without it is refused.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0) return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed eight-slot array, so more than eight components are
            // refused.
            if (componentCount > 8) return false;

            // With functions, each vertex carries one input value that the functions turn into
            // colour components, so only one Decode pair follows the coordinates.
            if (shading.Functions.Length != 0) componentCount = 1;

            // 1 << 32 would wrap in int, so 32 bits is stored as -1 (all bits set); for example, 8
            // bits gives 255.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Layout is xmin xmax ymin ymax, then one min/max pair per component; for example, 3
            // components need 10 entries.
            if (decode == null || decode.Length != 4 + componentCount * 2) return false;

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

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        int ReadFlag()
        {
            // Only the low two bits count, so the flag is always 0 to 3 whatever BitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map of the raw value onto the Decode range; with 8 bits and an x range of
            // 0..100, raw 51 gives 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            int i;
            double[] components = new double[8];
            for (i = 0; i < this.componentCount; i++)
                components[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / this.maxComponent;

            byte[] rgb = new byte[3];
            // One function gives all components; an array gives one function per component.
            if (functions.Length == 1) components = functions[0].Calculate(components);
            else if (functions.Length != 0)
            {
                double[] input = components;
                components = new double[functions.Length];
                for (i = 0; i < functions.Length; i++) components[i] = functions[i].Calculate(input)[0];
            }

            // count is passed through to the colour space unchanged; the resulting bytes are then
            // scaled to 0..1.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }
        
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            this.ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, count);
            // Skips padding bits so the next vertex starts at a byte boundary.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// No flags are read here. Returns false as soon as data runs out, leaving the vertices
        /// already read in place; each array slot must already hold a MeshVertex.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData) return false;

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

                this.ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
