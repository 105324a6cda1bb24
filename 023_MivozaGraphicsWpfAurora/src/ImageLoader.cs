/*
 * Reads the vertices of a PDF mesh shading from its stream. ProcessPane must succeed before
 * anything else. It reads the bit widths and the Decode array from the shading dictionary, then
 * opens a bit reader over the decoded data. After that, SortBuilder reads one vertex with a flag,
 * or ShowLine reads a run of vertices without flags. Both map raw integers through the Decode
 * ranges, transform the point by the matrix, and store the color as RGB in 0..1 in an
 * ActivityInvoker. ListCondition reports when the data runs out.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora {
    internal class ImageLoader {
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
        private MivaFen.Core.BitStreamReader reader;

        internal bool ListCondition {
            get {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, leaving the reader unset, in any of these cases: the shading is not a
        /// stream, a bit width is zero, there are more than eight color components, or Decode is
        /// missing or has the wrong length.
        /// </summary>
        internal bool ProcessPane(GraphicShading shading) {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null) {
                return false;
            }
            bitsPerCoordinate = (int) (stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0));
            bitsPerComponent = (int) (stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10));
            bitsPerFlag = (int) (stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1));
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0) {
                return false;
            }
            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8) {
                return false;
            }
            // With functions present, each vertex carries a single parametric value, so Decode
            // holds only one color pair.
            if (shading.Functions.Length != 0) {
                componentCount = 1;
            }
            // In C#, 1 << 32 shifts by 0 and would give a maximum of 0. So 32-bit coordinates use
            // -1 instead, which the uint cast in ReadCoordinates turns into 4294967295. For 8 bits
            // the maximum is 255.
            coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMax = (1 << bitsPerComponent) - 1;
            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Four entries cover the x and y ranges, plus one min/max pair per component. Example:
            // three components need 4 + 3 * 2 = 10 entries.
            if (decode == null || decode.Length != 4 + componentCount * 2) {
                return false;
            }
            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            decodeMin = new double[componentCount];
            decodeMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++) {
                decodeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                decodeMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }
            reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag() {
            // Only the low two bits are kept, so the flag is always 0..3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y) {
            // A linear map from 0..coordinateMax onto xMin..xMax. Example: with 8 bits and range
            // 0..100, raw 51 gives 51 * 100 / 255 = 20.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMax;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count) {
            int i;
            // Sized 8 to match the component limit enforced in ProcessPane.
            double[] components = new double[8];
            for (i = 0; i < componentCount; i++) {
                // The same linear map as for coordinates, using each component's own Decode pair.
                components[i] = decodeMin[i] + reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / componentMax;
            }
            byte[] rgb = new byte[3];
            if (functions.Length == 1) {
                components = functions[0].Calculate(components);
            } else if (functions.Length != 0) {
                // An array of functions gives one component each.
                double[] input = components;
                components = new double[functions.Length];
                for (i = 0; i < functions.Length; i++) {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }
            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
            // Bytes from the color space conversion become doubles in 0..1 for the vertex fields.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag, then the point, then the color for one vertex, and returns the flag to
        /// the caller.
        /// </summary>
        internal int SortBuilder(ActivityInvoker vertex, PdfMatrix matrix, int count) {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.valuesEnabled, ref vertex.optionsCollection);
            matrix.TransformPoint(ref vertex.valuesEnabled, ref vertex.optionsCollection);
            ReadColor(ref vertex.currentMessage, ref vertex.currentLog, ref vertex.firstId, count);
            // The next vertex read starts on a byte boundary, so any leftover bits are skipped.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices from start to start + length - 1 without reading flags. It returns false
        /// as soon as the data runs out; earlier entries stay filled and later ones untouched. The
        /// array must hold non-null entries for that whole range.
        /// </summary>
        internal bool ShowLine(ActivityInvoker[] vertices, int start, int length, PdfMatrix matrix, int count) {
            for (int i = start; i < start + length; i++) {
                if (reader.NoMoreData) {
                    return false;
                }
                ReadCoordinates(ref vertices[i].valuesEnabled, ref vertices[i].optionsCollection);
                matrix.TransformPoint(ref vertices[i].valuesEnabled, ref vertices[i].optionsCollection);
                ReadColor(ref vertices[i].currentMessage, ref vertices[i].currentLog, ref vertices[i].firstId, count);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
