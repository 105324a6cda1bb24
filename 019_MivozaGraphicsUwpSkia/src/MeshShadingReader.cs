/*
 * Decodes mesh-shading vertices from a PDF shading stream into transformed positions and RGB
 * colors. Init must succeed first: it reads the bit widths and the Decode array from the stream
 * dictionary and opens a bit reader on the stream's decoded data, returning false when entries are
 * missing or inconsistent. ReadVertex reads one flagged vertex and ReadVertices fills a run of
 * vertices without flags. Both map raw fields linearly through the Decode ranges, transform the
 * point by the given matrix, pass color values through the shading's functions (if any) and its
 * color space, and then byte-align the reader.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Rendering.Core;

using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Uwp.Skia
{
    class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// Largest raw coordinate value; for 32-bit fields it is -1, which the uint cast in
        /// ReadPoint turns into 4294967295.
        /// </summary>
        private int maxCoordinateValue;
        private int maxComponentValue;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;

        /// <summary>
        /// One min/max pair per color component, or a single pair when functions are present.
        /// </summary>
        private double[] componentMin;
        private double[] componentMax;

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        /// <summary>
        /// Created only by a successful Init; EndOfData and the read methods dereference it, so
        /// calling them earlier throws NullReferenceException.
        /// </summary>
        private BitStreamReader reader;

        internal bool EndOfData
        {
            get { return reader.NoMoreData; }
        }

        internal bool Init(GraphicShading shading)
        {
            var ss = shading.CosShading as PdfCosStream;
            if (ss == null)
                return false;

            // A missing BitsPerCoordinate yields 0, which the check below rejects.
            bitsPerCoordinate = (int)ss.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)ss.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)ss.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;

            // More than 8 components is refused because ReadColor decodes into fixed 8-entry
            // buffers.
            if (componentCount > 8)
                return false;

            // With functions, each color sample is a single input value fed to the functions, not
            // one value per color-space component.
            if (shading.Functions.Length > 0)
                componentCount = 1;

            // For example, 8 bits gives 255. 32 is special-cased because C# masks int shift counts
            // to 5 bits, so 1 << 32 is 1 and would give 0.
            maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var darr = ss[PdfNames.Decode] as PdfCosArray;

            // Needs x and y ranges plus one pair per component, e.g. RGB without functions: 4 +
            // 3*2 = 10 entries; with functions: 6.
            if (darr == null || darr.Length != 4 + componentCount * 2)
                return false;

            xMin = darr.GetElementAsNumber(0);
            xMax = darr.GetElementAsNumber(1);
            yMin = darr.GetElementAsNumber(2);
            yMax = darr.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = darr.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = darr.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(ss.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0..3 whatever BitsPerFlag is; a raw
            // value of 6 becomes 2.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadPoint(ref double x, ref double y)
        {
            // Linear map from raw field to the Decode range: an 8-bit raw 128 with range 0..100
            // gives 128*100/255 ≈ 50.2. The uint casts keep 32-bit fields and the -1 maximum
            // unsigned.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }


        private void ReadColor(ref double r, ref double g, ref double b, int colorCount)
        {
            int i;
            // Eight slots match the limit checked in Init; unused slots stay 0.
            double[] dd = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                // Same linear decode as coordinates: 8-bit raw 255 with range 0..1 gives 1.0.
                dd[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            //for function based color spaces we have to convert input
            //into correct form
            byte[] rgb = new byte[3];


            if (functions.Length > 0)
            {
                // A single function yields all components; an array yields one component per function.
                if (functions.Length == 1)
                {
                    dd = functions[0].Calculate(dd);
                }
                else
                {
                    double[] outv = new double[8];
                    // Every function receives the same input and contributes its first output; at
                    // most 8 are used.
                    for (i = 0; i < functions.Length && i < 8; i++)
                        outv[i] = functions[i].Calculate(dd)[0];
                    dd = outv;
                }
            }

            colorSpace.ConvertToRgb(dd, 0, rgb, 0, colorCount);

            // Converted bytes are scaled to 0..1, so 128 becomes about 0.502.
            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        /// <summary>
        /// Returns the flag, read before the coordinates and color of the same vertex.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            int r;

            r = ReadFlag();

            ReadPoint(ref vertex.X, ref vertex.Y);
            // The vertex stores coordinates after the matrix transform, not in shading space.
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, colorCount);


            // The next vertex read starts at a byte boundary.
            reader.ByteAlign();

            return r;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] without reading flags. The
        /// entries must already exist because MeshVertex is a class. The method returns false as
        /// soon as data runs out, leaving earlier entries filled and the rest unchanged.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {                
                // End of data is checked only between vertices, not part-way through one.
                if (reader.NoMoreData)
                    return false;

                ReadPoint(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

                ReadColor(ref vertices[i].R, ref vertices[i].G, ref vertices[i].B, colorCount);

                reader.ByteAlign();
            }

            return true;

        }
    }
}
