using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
#if XAMARIN_IOS || __TVOS__
using CoreGraphics;
#elif MONOTOUCH_UNIFIED
using MonoTouch.CoreGraphics;
#endif

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ShadingVertex
    {
        internal double x;
        internal double y;
        internal double r;
        internal double g;
        internal double b;
    }

    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        private int maxCoordinate;
        private int maxComponent;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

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

            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0x0a);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 0x01);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            if (componentCount > 8)
            {
                return false;
            }

            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = stream[PdfNames.Decode] as PdfCosArray;

            if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            int i;
            double[] components = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            byte[] buffer = new byte[3];

            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                double[] input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(components, 0, buffer, 0, count);
            r = buffer[0] / 255d;
            g = buffer[1] / 255d;
            b = buffer[2] / 255d;
        }

        internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int count)
        {
            int ret = ReadFlag();

            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);

            ReadColor(ref vertex.r, ref vertex.g, ref vertex.b, count);
            reader.ByteAlign();

            return ret;
        }

        internal bool ReadVertices(ShadingVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);

                ReadColor(ref vertices[i].r, ref vertices[i].g, ref vertices[i].b, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
