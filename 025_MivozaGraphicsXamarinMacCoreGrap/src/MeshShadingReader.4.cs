/*
 * Decodes the packed vertex data of PDF mesh shadings. InitMesh must return true before any other
 * member is used, because it reads the bit widths and Decode ranges from the shading dictionary
 * and creates the bit reader. Callers then read free-form vertices with ReadVertex or lattice rows
 * with ReadRow until EndOfData. Each vertex is scaled into its Decode range, moved by the given
 * matrix, and its colour is mapped through any shading functions and the colour space into RGB
 * from 0 to 1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    // Helper class used to decode Mesh Shadings
    class MeshShadingReader
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        /// <summary>
        /// These are the largest raw values a coordinate or colour component can hold, used as the
        /// divisor when scaling.
        /// </summary>
        int maxSrcCoord;
        int maxSrcColor;
        int numComps;

        double xMin, xMax, yMin, yMax;
        
        double[] fromColor;
        double[] toColor;
        

        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader br;

        internal MeshShadingReader()
        {
        }

        internal bool InitMesh(GraphicShading shading)
        {
            var cosShading = shading.CosShading as PdfCosStream;
            
            if (cosShading == null)
                return false;

            // Read the mesh shading fields from the dictionary.
            bitsPerCoordinate = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            // When a key is absent, the second argument is the value used instead.
            bitsPerComponent = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            numComps = shading.ColorSpace.ColorComponentCount;

            // ReadColor holds components in an array of 8, so more components are rejected here.
            if (numComps > 8)
                return false;
  
            // With shading functions, each vertex stores a single parametric value rather than a
            // full colour.
            if (shading.Functions.Length > 0)
                numComps = 1;

            // For 32 bits the shift would overflow, so all ones is used directly. ReadCoordinates
            // reads it as uint, which gives 4294967295.
            maxSrcCoord = bitsPerCoordinate == 32 ? unchecked((int)0xffffffff) : (1 << bitsPerCoordinate) - 1;
            maxSrcColor = (1 << bitsPerComponent) - 1;


            var decode = cosShading[PdfNames.Decode] as PdfCosArray;
            // Decode holds an x range, a y range, and one range per colour component.
            if (decode == null || decode.Length != 4 + numComps * 2)
                return false;

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            fromColor = new double[numComps];
            toColor = new double[numComps];

            for (var i = 0; i < numComps; ++i)
            {
                fromColor[i] = decode.GetElementAsNumber(i * 2 + 4);
                toColor[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            br = new BitStreamReader(cosShading.DecodedStream);
            br.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;

        }


        internal bool EndOfData
        {
            get { return br.NoMoreData; }
        }

        private int ReadFlag()
        {
            // Only the low two bits of the flag are kept, so the result is 0 to 3.
            return br.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // With 16 bits per coordinate, maxSrcCoord is 65535. A raw value of 32768 with xMin 0
            // and xMax 100 gives about 50.0.
            x = xMin + (uint)br.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxSrcCoord;
            y = yMin + (uint)br.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxSrcCoord;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int n)
        {
            var colorComps = new double[8];
            for (var i = 0; i < numComps; ++i)
            {
                // With 8 bits, a raw 255 gives toColor[i] and a raw 0 gives fromColor[i].
                colorComps[i] = fromColor[i] + br.ReadBits(bitsPerComponent) * (toColor[i] - fromColor[i]) / maxSrcColor;
            }
            var rgb = new byte[3];

            if (functions.Length == 1)
            {
                colorComps = functions[0].Calculate(colorComps);
            }
            else if (functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one.
                double[] input = colorComps;
                colorComps = new double[8];
                for (var i = 0; i < functions.Length; i++)
                    colorComps[i] = functions[i].Calculate(input)[0];
            }
            // n, not the numComps field, is the count passed to the conversion.
            colorSpace.ConvertToRgb(colorComps, 0, rgb, 0, n);

            r = rgb[0] / 255d;
            g = rgb[1] / 255d;
            b = rgb[2] / 255d;
        }

        // Reads the edge flag and one vertex. Returns the edge flag.
        internal int ReadVertex(MeshVertex vertex, PdfMatrix imageMatrix, int numComps)
        {
            
            var flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);
            imageMatrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, numComps);
            // The next vertex starts on a byte boundary, so any leftover bits are skipped.
            br.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Lattice rows carry no edge flag. Vertices are written into vertex[v] to vertex[v +
        /// vertsPerRow - 1].
        /// </summary>
        internal bool ReadRow(MeshVertex[] vertex, int v, int vertsPerRow, PdfMatrix imageMatrix, int numComps)
        {
            // Read one row of vertices
            for (var i = v; i < v + vertsPerRow; ++i)
            {
                // This returns false if the data ends before the row is full, leaving the vertices
                // already read in place.
                if (br.NoMoreData)
                    return false;

                ReadCoordinates(ref vertex[i].X, ref vertex[i].Y);
                imageMatrix.TransformPoint(ref vertex[i].X, ref vertex[i].Y);
                ReadColor(ref vertex[i].Red, ref vertex[i].Green, ref vertex[i].Blue, numComps);
                br.ByteAlign();
            }

            return true;
        }
    }
}
