/*
 * Decodes the vertices of a mesh shading stream into device-space positions and RGB colours. Init
 * reads the bit widths and Decode ranges, then opens a bit reader over the decoded stream. Every
 * later call shares that reader, so Init must return true before EndOfData or any read. Each
 * vertex is read as an optional flag, two scaled coordinates and its colour components, followed
 * by a skip to the next byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Skia {
    internal class ShadingMeshReader {
        private int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinateValue, maxComponentValue;
        private double xMin, xMax, yMin, yMax;
        private double[] componentMin, componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader bitReader;

        internal ShadingMeshReader() {
        }

        internal bool EndOfData {
            get {
                return bitReader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unusable, in any of these cases: the shading is not a
        /// stream, a bit width is zero (BitsPerCoordinate defaults to 0 when absent), the colour
        /// space has more than eight components, or Decode is missing or has the wrong length.
        /// </summary>
        internal bool Init(GraphicShading shading) {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null) {
                return false;
            }

            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0) {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed eight-slot array, so larger colour spaces are
            // rejected here.
            if (componentCount > 8) {
                return false;
            }

            // With functions, each vertex carries one input value instead of a full colour, so
            // only one component range is read.
            if (shading.Functions.Length != 0) {
                componentCount = 1;
            }

            // In C#, 1 << 32 on an int shifts by zero and gives 1. So 32 bits is special-cased as
            // -1, which ReadCoordinates reads as uint 4294967295. For 8 bits the maximum is 255.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds xMin, xMax, yMin, yMax, then a min/max pair per component, e.g. 10
            // numbers for three components.
            if (decode == null || decode.Length != 4 + (componentCount * 2)) {
                return false;
            }

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++) {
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
        /// Only the low two bits are kept, so the flag is always 0 to 3.
        /// </summary>
        private int ReadFlag() {
            return (bitReader.ReadBits(bitsPerFlag) & 0x3);
        }

        private void ReadCoordinates(ref double x, ref double y) {
            // Raw values scale linearly into the Decode range: with 8 bits and x range 0..100, raw
            // 255 gives 100. The uint casts keep 32-bit values from going negative.
            x = xMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        /// <summary>
        /// The RGB bytes from ConvertToRgb are divided by 255, so each channel ends in 0..1.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount) {
            int i;
            var components = new double[8];
            for (i = 0; i < componentCount; i++) {
                components[i] = componentMin[i] + bitReader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            var rgb = new byte[3];
            if (functions.Length == 1) {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0) {
                // An array of functions gives one component each.
                var input = components;
                components = new double[functions.Length];
                for (i = 0; i < functions.Length; i++) {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex preceded by its flag and returns that flag; the position goes through
        /// matrix before the colour is read.
        /// </summary>
        internal int ReadVertexWithFlag(ShadingVertex vertex, PdfMatrix matrix, int colorCount) {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
            // Leftover bits of the current byte are dropped, so the next vertex starts on a byte
            // boundary.
            bitReader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills count existing elements from start without reading flags. Returns false as soon as
        /// data runs out, keeping the vertices already filled.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount) {
            int end = start + count;
            for (int i = start; i < end; i++) {
                if (bitReader.NoMoreData) {
                    return false;
                }
                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);
                bitReader.ByteAlign();
            }
            return true;
        }
    }
}
