/*
 * Decodes vertex records from a PDF shading stream. Position bits are mapped through the Decode
 * ranges and then the matrix, and color bits through Decode and any functions into RGB values from
 * 0 to 1. ListPartition must succeed first, because it reads the dictionary and creates the bit
 * reader the other methods use. SelectStream reads one vertex with its flag, and EditSolution
 * fills a run of vertices without flags; every record ends on a byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ProcessProvider
    {
        int bitsPerCoordinate, bitsPerComponent, bitsPerFlag;
        int componentCount;
        int gridMaxCoordinat;
        int maxGridVertex;
        double xMin, xMax, yMin, yMax;
        double[] cMin;
        double[] cMax;

        PdfColorSpace colorSpace;
        PdfFunction[] functions;

        BitStreamReader reader;

        internal ProcessProvider()
        {
        }

        internal bool HideXmlFile
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool ListPartition(GraphicShading shading)
        {
            PdfCosStream shadingCosStream = shading.CosShading as PdfCosStream;

            if (shadingCosStream == null)
                return false;

            // BitsPerCoordinate defaults to 0, which makes the check below fail, so a stream
            // without that key is rejected.
            bitsPerCoordinate = (int)shadingCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
                return false;

            // With functions present, each vertex carries one color value, so Decode needs 6
            // entries; an RGB space without functions needs 4 + 3*2 = 10.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // Largest raw coordinate: 16 bits give 65535, and for 32 bits the stored -1 becomes
            // 4294967295 once DecodeCoordinates casts it to uint.
            maxGridVertex = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            gridMaxCoordinat = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = shadingCosStream[PdfNames.Decode] as PdfCosArray;
            if (decode == null || decode.Length != 4 + componentCount*2)
                return false;

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            cMin = new double[componentCount];
            cMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                cMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                cMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shadingCosStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        int DecodeAttrs()
        {
            // Only the low two bits of the flag are kept, giving a value from 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        void DecodeCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the Decode range; with 16 bits and a range of 0 to
            // 100, raw 32768 gives about 50.0.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxGridVertex;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxGridVertex;
        }

        void DecodeColor(ref double r, ref double g, ref double b, int componentCount)
        {
            double[] comp = new double[8];

            // The loop reads the count found by ListPartition, not the parameter, which is passed
            // only to ConvertToRgb.
            for (int i = 0; i < this.componentCount; i++)
            {
                comp[i] = cMin[i] + reader.ReadBits(bitsPerComponent) * (cMax[i] - cMin[i]) / gridMaxCoordinat;
            }

            byte[] rgb = new byte[3];

            // convert the color equivalent
            if (functions.Length != 0)
            {
                // A single function yields all components; otherwise each function yields one.
                if (functions.Length == 1)
                {
                    comp = functions[0].Calculate(comp);
                }
                else
                {
                    double[] input = comp;
                    comp = new double[8];
                    for (int i = 0; i < functions.Length && i < comp.Length; i++)
                    {
                        comp[i] = functions[i].Calculate(input)[0];
                    }
                }
            }
            colorSpace.ConvertToRgb(comp, 0, rgb, 0, componentCount);

            // Scales the converted bytes to the range 0 to 1, so 255 gives 1.0.
            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        internal int SelectStream(DirectorySerializer patch, PdfMatrix matrix, int componentCount)
        {
            int attr = DecodeAttrs();

            // x and y go into activeOptions and sessionHeader and are then transformed in place;
            // red, green and blue go into managerLength, childWrapper and childData.
            DecodeCoordinates(ref patch.activeOptions, ref patch.sessionHeader);

            matrix.TransformPoint(ref patch.activeOptions, ref patch.sessionHeader);

            DecodeColor(ref patch.managerLength, ref patch.childWrapper, ref patch.childData, componentCount);

            // Pads to the next byte so that the next record starts on a byte boundary.
            reader.ByteAlign();

            return attr;
        }

        internal bool EditSolution(DirectorySerializer[] patch, int start, int count, PdfMatrix matrix, int componentCount)
        {
            for (int i = start; i < start + count; i++)
            {
                // Stops when the data runs out and returns false; entries read before that point
                // stay filled.
                if (reader.NoMoreData)
                    return false;

                DecodeCoordinates(ref patch[i].activeOptions, ref patch[i].sessionHeader);

                matrix.TransformPoint(ref patch[i].activeOptions, ref patch[i].sessionHeader);

                DecodeColor(ref patch[i].managerLength, ref patch[i].childWrapper, ref patch[i].childData, componentCount);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
