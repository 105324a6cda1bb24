namespace Mivoza.Graphics.Wpf.Aurora
{
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;

    /// <summary>
    /// Decoder of streams of points of free-form triangles.
    /// </summary>
    internal class SelectionStack
    {
        private int bitsPerCoordinate, bitsPerComponent, bitsPerFlag;
        private int coordinateMax,componentMax;
        private int numberOfColorComponents, bytesPerColor;
        private double xMin, yMin, xScale, yScale;
        private double[] cMin, cScale;
        private PdfColorSpace colorSpace;
        private PdfFunctions.PdfFunction[] functions;
        private BitStreamReader dataStream;

        internal SelectionStack() {}

        /// <summary>
        /// Gets a value indicating whether there are any more data in the shading
        /// stream to be parsed. 
        /// </summary>
        internal bool FormatBuilder {
            get {
                return dataStream.NoMoreData;
            }
        }

        /// <summary>
        /// Initializes decoding of a stream of points in free-form triangles.
        /// </summary>
        /// <param name="shading">Shading of FreeForm or LatticeForm type.</param>
        /// <returns>Value indicating whether the decoder was successfully initialized.</returns>
        internal bool RemoveTemplate(GraphicShading shading) {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;

            // Initialize coordinate and color decoding parameters.
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            // Initialize color space.
            numberOfColorComponents = shading.ColorSpace.ColorComponentCount;
            // Components are later copied into a fixed array of 8 doubles, so larger color spaces
            // are rejected here.
            if (numberOfColorComponents > 8)
                return false;

            // If function is used, each color point is represented as a single discrete value.
            if (shading.Functions.Length > 0)
                numberOfColorComponents = 1;

            // C# masks a 32-bit shift count to five bits, so 1 << 32 would be 1 and the maximum
            // would become 0; 32 bits therefore take the value -1 instead.
            coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMax = (1 << bitsPerComponent) - 1;

            // Decode array.
            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // The Decode array holds a min/max pair for x, for y and for each color value, e.g. 3
            // components give 4 + 3 * 2 = 10 entries. Any other length fails initialization.
            if (decode == null || decode.Length != 4 + numberOfColorComponents * 2)
                return false;

            xMin = decode.GetElementAsNumber(0);
            xScale = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yScale = decode.GetElementAsNumber(3);
            cMin = new double[numberOfColorComponents];
            cScale = new double[numberOfColorComponents];
            for (int i = 0; i < numberOfColorComponents; i++) {
                cMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                cScale[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            dataStream = new BitStreamReader(shadingStream.DecodedStream);
            dataStream.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Masking with 3 keeps the returned edge flag in the range 0 to 3, whatever BitsPerFlag
        /// is.
        /// </summary>
        private int EditPath() {
            return dataStream.ReadBits(bitsPerFlag) & 3;
        }

        private void IncreaseNode(ref double x, ref double y) {
            // Maps a raw value linearly from 0..coordinateMax onto the two Decode bounds, e.g.
            // with 8 bits, raw 0 gives the first bound and raw 255 gives the second.
            x = xMin + (uint)dataStream.ReadBits(bitsPerCoordinate) * (xScale - xMin) / (uint)coordinateMax;
            y = yMin + (uint)dataStream.ReadBits(bitsPerCoordinate) * (yScale - yMin) / (uint)coordinateMax;
        }

        private void SplitResource(ref double rr, ref double rg, ref double rb, int alpha) {
            int i;
            double[] components = new double[8];
            for (i = 0; i < numberOfColorComponents; i++) {
                // Same linear mapping as for coordinates, using this component's Decode pair.
                components[i] = cMin[i] + dataStream.ReadBits(bitsPerComponent) * (cScale[i] - cMin[i]) / componentMax;
            }
            byte[] rgb = new byte[3];
            if (functions.Length == 1)
                components = functions[0].Calculate(components);
            else if (functions.Length > 1) {
                double[] results = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                    results[i] = functions[i].Calculate(components)[0];
                components = results;
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, alpha);
            // The converter yields bytes 0..255, which are scaled here to 0..1.
            rr = rgb[0] / 255.0;
            rg = rgb[1] / 255.0;
            rb = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads a flag, one point and one color from shading stream.
        /// </summary>
        /// <param name="buffer">Read point.</param>
        /// <param name="matrix">Transformation matrix of space in which is drawing.</param>
        /// <param name="data">Alpha value used in color conversion.</param>
        /// <returns>Edge flag [0, 3]</returns>
        internal int RebuildCondition(ConnectionOptions buffer, PdfMatrix matrix, int data) {
            int edgeFlag = EditPath();
            // The order flag, x, y, color matches the packed layout of each vertex and must not
            // change.
            IncreaseNode(ref buffer.rx, ref buffer.xy); ;
            matrix.TransformPoint(ref buffer.rx, ref buffer.xy);
            SplitResource(ref buffer.xr, ref buffer.xg, ref buffer.xb, data);
            // Leftover bits are skipped so the next vertex is read from a byte boundary.
            dataStream.ByteAlign();
            return edgeFlag;
        }

        /// <summary>
        /// Reads a consecutive points and colors from shading stream.
        /// </summary>
        /// <param name="buffer">Read points.</param>
        /// <param name="start">Start position within the provided buffer.</param>
        /// <param name="length">Number of points which is reading from stream.</param>
        /// <param name="matrix">Transformation matrix of space in which is drawing.</param>
        /// <param name="data">Alpha value used in color conversion.</param>
        /// <returns>Value indicating whether read was successful. </returns>
        internal bool CopyReference(ConnectionOptions[] buffer, int start, int length, PdfMatrix matrix, int data) {
            for (int i = start; i < start + length; i++) {
                // Running out of data partway through leaves the earlier entries of the buffer
                // already filled.
                if (dataStream.NoMoreData) {
                    return false;
                }

                // Unlike RebuildCondition, no edge flag is read, so every vertex here is
                // coordinates and color only.
                IncreaseNode(ref buffer[i].rx, ref buffer[i].xy);
                matrix.TransformPoint(ref buffer[i].rx, ref buffer[i].xy);
                SplitResource(ref buffer[i].xr, ref buffer[i].xg, ref buffer[i].xb, data);

                dataStream.ByteAlign();
            }
            return true;
        }
    }
}
