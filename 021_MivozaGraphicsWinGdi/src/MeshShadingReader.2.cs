using System;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using System.Drawing;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Reads the vertices of a mesh shading stream.
    /// </summary>
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        private int componentCount;
        private int maxCoordinateValue;

        private int maxComponentValue;
        private double xMin;

        private double xMax;

        private double yMin;

        private double yMax;

        private double[] componentMin;

        private double[] componentMax;

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader bitReader;

        internal MeshShadingReader()
        {
        }

        /// <summary>
        /// Indicates whether the stream has no more data.
        /// </summary>
        internal bool EndOfData
        {
            get
            {
                return bitReader.NoMoreData;
            }
        }

        /// <summary>
        /// Reads the stream parameters of the shading.
        /// </summary>
        /// <param name="shading"></param>
        /// <returns></returns>
        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            // A zero width would make the maximum value zero and the scaling divide by zero.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // Color values are read into a fixed buffer of 8 slots, so wider color spaces are
            // refused.
            if (componentCount > 8)
            {
                return false;
            }

            // With a function, each vertex carries one parametric value that the functions map
            // to color components, so the Decode array holds only one component range.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // At 32 bits the shift would wrap, so -1 is used; ReadCoordinates reads it as unsigned,
            // the full 32-bit maximum.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Decode must hold x and y ranges plus a min/max pair per component, e.g. 3 components
            // give 4 + 6 = 10 numbers.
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

            bitReader = new BitStreamReader(shadingStream.DecodedStream);
            bitReader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Reads the edge flag of a vertex.
        /// </summary>
        /// <returns></returns>
        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3 whatever BitsPerFlag
            // says.
            return bitReader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Reads the coordinates of a vertex.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void ReadCoordinates(ref double x, ref double y)
        {
            // A raw value maps linearly onto the Decode range, e.g. 8 bits, raw 255, range 0 to
            // 100 gives 100.
            x = xMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        /// <summary>
        /// Reads the color of a vertex and converts it to RGB.
        /// </summary>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        /// <param name="count"></param>
        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;
            Double[] components = new Double[8];

            for (i = 0; i < componentCount; i++)
            {
                // Same linear mapping as coordinates, per component range.
                components[i] = componentMin[i] + bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            Byte[] rgb = new Byte[3];

            // One function produces all the color components fed to the color space; an array
            // holds one function per component.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                Double[] input = components;
                components = new Double[8];
                for (i = 0; i < functions.Length; i++)
                    components[i] = functions[i].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads a vertex preceded by its edge flag.
        /// </summary>
        /// <param name="vertex"></param>
        /// <param name="matrix"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);
            // Coordinates are scaled in shading space first and only then transformed.
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, count);
            // Each vertex starts on a byte boundary, so leftover bits are skipped here.
            bitReader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Reads a range of vertices without edge flags.
        /// </summary>
        /// <param name="vertices"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        /// <param name="matrix"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                // Returns false on a short stream; vertices already read keep their new values.
                if (bitReader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, count);
                bitReader.ByteAlign();
            }

            return true;
        }
    }
}
