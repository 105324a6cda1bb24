/*
 * Decodes vertex data for a PDF mesh shading from its stream into positions and RGB colours.
 * InitParameters must run first. It reads the bit widths and the Decode array from the shading
 * dictionary, opens a BitStreamReader on the decoded stream, and returns false for any layout it
 * cannot handle. GetVertex then reads one flagged vertex, and GetSection reads a run of unflagged
 * ones. Both map raw integers into the Decode ranges, transform the point by the given matrix,
 * turn components into RGB through any shading functions and the colour space, and realign to a
 * byte boundary.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    class FunctionInvoker
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        int coordMax;
        int componentMax;

        double xMin;
        double xMax;
        double yMin;
        double yMax;

        double[] cMin;
        double[] cMax;

        PdfColorSpace colorSpace;
        PdfFunction[] functions;

        BitStreamReader reader;

        internal bool NoMoreData { get { return reader.NoMoreData; } }

        internal bool InitParameters(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;

            if (cosStream == null) return false;

            // A missing BitsPerCoordinate defaults to 0 and is rejected below, while
            // BitsPerComponent defaults to 10 and BitsPerFlag to 1.
            bitsPerCoordinate = (int)((PdfCosDictionary)cosStream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)((PdfCosDictionary)cosStream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)((PdfCosDictionary)cosStream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0) return false;

            componentCount = shading.ColorSpace.ColorComponentCount;

            // GetColor decodes into a fixed eight-slot array, so more components than that cannot
            // be held.
            if (componentCount > 8) return false;

            // With shading functions each vertex carries one parametric value instead of colour
            // components, so the Decode array must then have exactly six entries.
            if (shading.Functions.Length > 0) componentCount = 1;

            // At 32 bits the shift cannot form the maximum, so -1 is stored; GetPoint casts it to
            // uint, which gives 4294967295.
            coordMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMax = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = ((PdfCosDictionary)cosStream)[PdfNames.Decode] as PdfCosArray;

            if (decodeArray == null || decodeArray.Length != 4 + (componentCount * 2)) return false;

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            cMin = new double[componentCount];
            cMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                cMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                cMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(cosStream.DecodedStream);

            reader.Init();

            colorSpace = shading.ColorSpace;

            functions = shading.Functions;

            return true;
        }

        int GetFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        void GetPoint(ref double x, ref double y)
        {
            // Maps the raw value linearly into the Decode range: with 8 bits coordMax is 255, so
            // raw 51 in a range of 0 to 100 gives 20.
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordMax);
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordMax);
        }

        void GetColor(ref double r, ref double g, ref double b, int count)
        {
            double[] compArray = new double[8];

            for (int i = 0; i < componentCount; i++)
            {
                // Each component is mapped the same way; with 8 bits and a range of 0 to 1, raw
                // 255 gives 1.0.
                compArray[i] = cMin[i] + ((double)reader.ReadBits(bitsPerComponent) * (cMax[i] - cMin[i]) / componentMax);
            }

            byte[] rgbArray = new byte[3];

            if (functions.Length > 0)
            {
                // A single function yields all components; otherwise each function yields one
                // component. The output replaces the decoded components.
                if (functions.Length == 1)
                {
                    compArray = functions[0].Calculate(compArray);
                }
                else
                {
                    double[] outArray = new double[8];
                    for (int i = 0; i < functions.Length; i++)
                    {
                        // Only the first output of each function is kept.
                        outArray[i] = functions[i].Calculate(compArray)[0];
                    }
                    compArray = outArray;
                }
            }

            // count comes unchanged from the caller, and the resulting RGB bytes are scaled to the
            // range 0 to 1.
            colorSpace.ConvertToRgb(compArray, 0, rgbArray, 0, count);

            r = (double)rgbArray[0] / 255.0;
            g = (double)rgbArray[1] / 255.0;
            b = (double)rgbArray[2] / 255.0;
        }

        internal int GetVertex(DeploymentAttribute vertex, PdfMatrix matix, int count)
        {
            // The flag comes before the coordinates in the stream, so it must be read first.
            int flag = GetFlag();

            GetPoint(ref vertex.x, ref vertex.y);

            matix.TransformPoint(ref vertex.x, ref vertex.y);

            GetColor(ref vertex.red, ref vertex.green, ref vertex.blue, count);

            // Leftover bits are skipped so that the next vertex is read from a byte boundary.
            reader.ByteAlign();

            return flag;
        }

        internal bool GetSection(DeploymentAttribute[] vertex, int start, int count, PdfMatrix matrix, int color)
        {
            for (int i = start; i < start + count; i++)
            {
                // Returns false as soon as the data runs out, and vertices already filled keep
                // their new values.
                if (reader.NoMoreData) return false;

                // Unlike GetVertex, no flag is read here, and the color argument is the count
                // handed on to ConvertToRgb.
                GetPoint(ref vertex[i].x, ref vertex[i].y);

                matrix.TransformPoint(ref vertex[i].x, ref vertex[i].y);

                GetColor(ref vertex[i].red, ref vertex[i].green, ref vertex[i].blue, color);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
