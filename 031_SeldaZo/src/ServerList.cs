/*
 * Decodes packed vertex records from a PDF shading stream into points and RGB colours.
 * CloseActivity reads the bit widths and the Decode array from the stream dictionary, checks them,
 * and opens a bit reader over the decoded data. It must succeed before any read method is called,
 * because until then the reader and the ranges are unset. BatchBuildServer then reads one flagged
 * vertex at a time, and JoinConfig fills a run of vertices that have no flags. Each vertex is
 * mapped through the decode ranges, transformed by the caller's matrix, and byte-aligned.
 */
namespace SeldaZo
{
    using System.Windows;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;

    internal class ServerList
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int coordinateMax;

        private int componentMax;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] decodeMin;
        private double[] decodeMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal ServerList()
        {
        }

        /// <summary>
        /// True once the bit reader has run out of data.
        /// </summary>
        internal bool EnablePath
        {
            get { return reader.NoMoreData; }
        }

        internal bool CloseActivity(GraphicShading shading)
        {
            var shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
            {
                return false;
            }
            
            // The default of 0 for BitsPerCoordinate fails the check below, so a stream without
            // that key is rejected.
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate <= 0 || bitsPerCoordinate > 32 ||
                bitsPerComponent <= 0 || bitsPerComponent > 16 ||
                bitsPerFlag < 0 || bitsPerFlag > 32)
            {
                return false;
            }

            // More than eight components is refused because ReadColor works in a fixed eight-slot
            // buffer. This check runs before any reset for functions.
            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries a single parametric value, which the
            // functions later expand.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }
            
            // With 32 bits, the shift cannot produce the mask, so -1 is stored instead. Read as
            // uint, it is 4294967295, which is 2^32-1.
            coordinateMax = (bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1);
            componentMax = (1 << bitsPerComponent) - 1;

            var decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // The array must hold x and y ranges plus one range per component. RGB without
            // functions needs 10 entries, and any function-based shading needs 6.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            decodeMin = new double[componentCount];
            decodeMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                decodeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                decodeMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }
            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the range. With 8 bits, raw 0 gives xMin and raw
            // 255 gives xMax.
            x = xMin + unchecked((uint)reader.ReadBits(bitsPerCoordinate)) * (xMax - xMin) / unchecked((uint)coordinateMax);
            y = yMin + unchecked((uint)reader.ReadBits(bitsPerCoordinate)) * (yMax - yMin) / unchecked((uint)coordinateMax);
        }

        private void ReadColor(ref double r, ref double g, ref double b, int colorComponents)
        {
            // Fixed at eight slots, which matches the component limit enforced in CloseActivity.
            double[] colorComponent = new double[8];

            var i = 0;
            for (i = 0; i < componentCount; i++)
            {
                colorComponent[i] = decodeMin[i] + reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / componentMax;
            }
            
            byte[] color = new byte[3];

            // A single function replaces the inputs with its full output. With several functions,
            // each one contributes only its first output value.
            if (functions.Length == 1){
                colorComponent = functions[0].Calculate(colorComponent);
            }
            else if (functions.Length > 1){
                double[] output = new double[functions.Length];
                for (int j = 0; j < functions.Length; j++)
                {
                    output[j] = functions[j].Calculate(colorComponent)[0];
                }
                colorComponent = output;
            }

            colorSpace.ConvertToRgb(colorComponent, 0, color, 0, colorComponents);

            // ConvertToRgb yields bytes, which are scaled here to the 0 to 1 range.
            r = color[0] / 255.0;
            g = color[1] / 255.0;
            b = color[2] / 255.0;
        }

        /// <summary>
        /// Reads a vertex that starts with a flag, stores it in e, and returns the flag to the
        /// caller.
        /// </summary>
        internal int BatchBuildServer(
            ContextEventArgs e,
            PdfMatrix matrix,
            int colorComponents)
        {
            int flag = ReadFlag();
            
            ReadCoordinates(ref e.urlList, ref e.colorHeader);
            
            matrix.TransformPoint(ref e.urlList, ref e.colorHeader);

            ReadColor(ref e.propStoreAvailable, ref e.nodeCount, ref e.activeVersion, colorComponents); 

            // The next vertex starts on a byte boundary.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills e[start] through e[start+count-1] in order. It returns false as soon as data runs
        /// out, and entries read before that point stay filled.
        /// </summary>
        internal bool JoinConfig(
            ContextEventArgs[] e,
            int start,
            int count,
            PdfMatrix matrix,
            int colorComponents)
        {
            var index = 0;
            for (index = start; index < start + count; index++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref e[index].urlList, ref e[index].colorHeader);
                
                matrix.TransformPoint(ref e[index].urlList, ref e[index].colorHeader);

                ReadColor(ref e[index].propStoreAvailable, ref e[index].nodeCount, ref e[index].activeVersion, colorComponents);

                reader.ByteAlign();
            }
            return true;
        }
    }
}
