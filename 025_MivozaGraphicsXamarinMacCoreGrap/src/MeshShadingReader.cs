/*
 * Reads the packed vertex data of a mesh shading stream one vertex at a time. Init must run first
 * and return true: it takes the bit widths and Decode ranges from the stream dictionary and opens
 * a bit reader on the decoded stream. ReadVertex and ReadVertices then share that reader; each
 * vertex has its raw coordinates and colour mapped into the Decode ranges, its point transformed
 * by the given matrix, its colour converted to RGB from 0 to 1, and ends on a byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
    internal class MeshShadingReader {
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

        internal bool EndOfData {
            get {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unset, when the shading is not a stream, a coordinate
        /// or component width is zero, the colour space has more than 8 components, or Decode does
        /// not hold 4 + 2 × componentCount numbers. With functions present the colour is a single
        /// parameter, so an RGB shading needs 10 Decode entries without functions and 6 with them.
        /// </summary>
        internal bool Init(GraphicShading shading) {
            var dictionary = shading.CosShading as PdfCosStream;

            if (dictionary == null) {
                return false;
            }

            bitsPerCoordinate = (int)dictionary.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
            bitsPerComponent = (int)dictionary.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
            bitsPerFlag = (int)dictionary.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0) {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            if (componentCount > 8) {
                return false;
            }

            if (shading.Functions.Length != 0) {
                componentCount = 1;
            }

            // In C# 1 << 32 shifts by 0 and gives 1, so 32 bits use -1, which the uint casts in
            // ReadCoordinates read as 4294967295.
            maxCoordinate = ((bitsPerCoordinate == 32) ? (-1) : ((1 << bitsPerCoordinate) - 1));
            maxComponent = (1 << bitsPerComponent) - 1;
            var array = dictionary[PdfNames.Decode] as PdfCosArray;

            if (array == null || array.Length != 4 + componentCount * 2) {
                return false;
            }

            xMin = array.GetElementAsNumber(0);
            xMax = array.GetElementAsNumber(1);
            yMin = array.GetElementAsNumber(2);
            yMax = array.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            int i;

            for (i = 0; i < componentCount; i++) {
                componentMin[i] = array.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = array.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(dictionary.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag() {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps each raw value linearly onto its Decode range: with 8 bits and Decode 0 to 100, raw
        /// 0 gives 0 and raw 255 gives 100.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y) {
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        /// <summary>
        /// Scales each raw component into its Decode range, runs the functions if there are any,
        /// and converts the result through the colour space to RGB bytes, which are divided by 255.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int count) {
            var index = 0;
            // The 8 slots match the component limit checked in Init.
            double[] components = new double[8];

            for (index = 0; index < componentCount; index++) {
                components[index] = componentMin[index] + reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponent;
            }

            var rgb = new byte[3];

            if (functions.Length == 1) {
                components = functions[0].Calculate(components);
            } else if (functions.Length != 0) {
                // A single function gives all components; otherwise each function gives one.
                double[] input = components;
                components = new double[8];
                for (index = 0; index < functions.Length; index++)
                    components[index] = functions[index].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads a flag before the vertex and returns it; ReadVertices reads vertices without
        /// flags.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count) {
            int result = ReadFlag();


            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
            reader.ByteAlign();

            return result;
        }

        /// <summary>
        /// Fills vertices[start] to vertices[start + length - 1], each of which must already hold a
        /// MeshVertex; returns false as soon as the data runs out, leaving the vertices read so far
        /// in place.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count) {
            var index = start;

            while (index < start + length) {
                if (reader.NoMoreData) {
                    return false;
                }

                ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
                matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);
                ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, count);
                reader.ByteAlign();
                index++;
            }

            return true;
        }
    }
}
