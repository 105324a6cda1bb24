/*
 * Decodes vertices from a mesh shading's stream. Init reads the bit widths and Decode ranges from
 * the shading dictionary and opens a bit reader over the decoded stream. Callers then call
 * ReadVertex or ReadVertices until NoMoreData is true. Each vertex is read as a flag, two
 * coordinates and its colour values, scaled into the Decode ranges, moved through the given matrix
 * and turned into RGB through the shading's functions and colour space. Init must return true
 * before any read, because the reader and ranges are only set there.
 */
#region

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

#endregion

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ShadingStreamReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int coordinateMask;
        private int componentMask;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;

        private double[] componentMin;
        private double[] componentMax;

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader reader;

        internal ShadingStreamReader()
        {
        }

        internal bool NoMoreData
        {
            get { return reader.NoMoreData; }
        }


        internal bool Init(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate gives 0, which the check below rejects, so setup fails
            // with false instead of reading.
            bitsPerCoordinate = (int) (stream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int) (stream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int) (stream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor holds components in a fixed eight-slot array, so more than eight
            // components are refused here.
            if (componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one parametric value instead of full colour
            // components, which also shrinks the Decode length required below.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // A 32-bit mask cannot be built by shifting, so -1 is used; ReadCoordinates casts it
            // to uint, giving 4294967295. For 16 bits the mask is 65535.
            coordinateMask = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMask = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = (stream)[PdfNames.Decode] as PdfCosArray;

            // Four entries for the x and y ranges plus a min/max pair per component: three RGB
            // components need 10 entries, one function parameter needs 6.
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

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }


        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 whatever BitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map of the raw value onto the Decode range: with 16 bits, xMin 0, xMax 100
            // and raw 32768, x is 32768 * 100 / 65535, about 50.0008.
            x = xMin + (uint) reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint) coordinateMask;
            y = yMin + (uint) reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint) coordinateMask;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;

            double[] comp = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                // Same scaling per component: with 8 bits and a range of 0 to 1, raw 255 gives 1.0
                // and raw 0 gives 0.0.
                comp[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / componentMask;
            }

            byte[] rgb = new byte[3];

            if (functions.Length == 1)
            {
                comp = functions[0].Calculate(comp);
            }
            else if (functions.Length > 1)
            {
                // One single-output function per colour component.
                double[] input = comp;
                comp = new double[8];
                for (i = 0; i < functions.Length; i++)
                {
                    comp[i] = functions[i].Calculate(input)[0];
                }
            }

            // The colour space fills three RGB bytes, which are then divided by 255 so each
            // channel ends up between 0 and 1.
            colorSpace.ConvertToRgb(comp, 0, rgb, 0, count);

            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int count)
        {
            int result = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
            // Skips leftover bits so the next vertex starts at a byte boundary.
            reader.ByteAlign();

            return result;
        }

        internal bool ReadVertices(ShadingVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                // Stops before a vertex when the data runs out; vertices already filled from start
                // keep their values and the method returns false.
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
