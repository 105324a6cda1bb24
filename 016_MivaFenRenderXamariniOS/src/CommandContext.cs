/*
 * Decodes the packed vertex records of a PDF mesh shading stream into transformed points with RGB
 * colours in the 0..1 range. Init must return true before any read, because it stores the bit
 * widths, Decode ranges, colour space, functions and bit reader in fields that every read method
 * shares. ReadVertexWithFlag reads one flag followed by one vertex, while ReadVertices fills a
 * range of existing vertex objects without flags. Each vertex is read as coordinates, then colour,
 * and the reader is then aligned to the next byte.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
// ReSharper disable JoinDeclarationAndInitializer
// ReSharper disable UseObjectOrCollectionInitializer

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// One decoded mesh point, with x and y after the matrix transform and colour channels scaled
    /// to 0..1.
    /// </summary>
    internal class MeshVertex
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }

    internal class MeshShadingReader
    {
        internal MeshShadingReader()
        {

        }

        internal bool EndOfData => reader.NoMoreData;

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, the colour space
        /// has more than 8 components, or the Decode array has the wrong length. If it returns
        /// false, the reader stays unset.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int) shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int) shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int) shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            colorComponentCount = shading.ColorSpace.ColorComponentCount;

            if (colorComponentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries one parametric value, so Decode
            // needs a single colour pair. For example, 4 + 1 * 2 gives 6 entries.
            if (shading.Functions.Length > 0)
            {
                colorComponentCount = 1;
            }

            // A 32-bit shift would overflow, so -1 is stored instead, and the uint cast in
            // ReadCoordinates turns it into 4294967295. With 8 bits the value is 255.
            coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMax = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;

            if (decodeArray == null || decodeArray.Length != 4 + colorComponentCount * 2)
            {
                return false;
            }

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            componentDecodeMin = new double[colorComponentCount];
            componentDecodeMax = new double[colorComponentCount];

            for (int i = 0; i < colorComponentCount; i++)
            {
                componentDecodeMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                componentDecodeMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the result is always between 0 and 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw integer from 0..coordinateMax linearly onto xMin..xMax. For example,
            // raw 51 with 8 bits and a range of 0..100 gives 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate)*(xMax - xMin)/(uint)coordinateMax;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            double[] co = new double[8];

            for (i = 0; i < colorComponentCount; i++)
            {
                // Colour components use the same linear decode. The buffer holds 8 values, which
                // matches the component limit checked in Init.
                co[i] = componentDecodeMin[i] + reader.ReadBits(bitsPerComponent) * (componentDecodeMax[i] - componentDecodeMin[i]) / componentMax;
            }

            byte[] rgb = new byte[3];

            // With several functions, each one takes the first output of its own result, one value
            // per function. A single function supplies its whole output array instead.
            if (functions.Length > 1)
            {
                double[] outputs = new double[8];
                for (i = 0; i < functions.Length; i++)
                {
                    outputs[i] = functions[i].Calculate(co)[0];
                }
                co = outputs;
            }
            else if (functions.Length > 0)
            {
                co = functions[0].Calculate(co);
            }

            // rgb holds bytes, which is why each channel is divided by 255 below.
            colorSpace.ConvertToRgb(co, 0, rgb, 0, count);

            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        internal int ReadVertexWithFlag(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, count);

            // Alignment means the next record starts on a byte boundary, whatever the total bit
            // count was.
            reader.ByteAlign();

            return flag;
        }

        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            // Each entry in vertices must already exist. The method returns false as soon as the
            // data runs out, leaving earlier entries filled and later ones unchanged.
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, count);

                reader.ByteAlign();
            }

            return true;
        }

        private int bitsPerCoordinate;
        private int bitsPerComponent;

        private int bitsPerFlag;
        private int colorComponentCount;
        /// <summary>
        /// Holds the largest raw coordinate value, used as the divisor when decoding coordinates.
        /// </summary>
        private int coordinateMax;

        private int componentMax;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;

        private double[] componentDecodeMin;
        private double[] componentDecodeMax;

        private PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        private BitStreamReader reader;
    }
}
