using System.Runtime.CompilerServices;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Decodes packed mesh shading vertices; SplitCondition must succeed before any read method is
    /// called, since it creates the reader and decode ranges.
    /// </summary>
    internal class ProjectScope
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent; // the number of bits that represent a color component
        private int bitsPerFlag;
        private int colorComponentCount;
        private int maxCoordinateValue; // the maximum value that can be represented by the current number of bits that may represent a shading gradient position coordinate; used to scale the position
        private int maxComponentValue; // the maximum value that can be represented by the current number of bits that may represent a shader color component value; used to scale a color
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin; // shading color mapping minimums
        private double[] componentMax; // shading color mapping maximums
        private PdfColorSpace colorSpace; // the underlying color space of the shading function
        private PdfFunction[] functions; // a shading color mapping function to transform the decoded shading color values into the color space in the underlying color space
        private BitStreamReader reader; // a bit stream that contains the shading mesh data

        internal ProjectScope() { }

        /// <summary>
        /// True once the bit stream is exhausted; callers check it before reading another vertex.
        /// </summary>
        internal bool SortConfig => reader.NoMoreData;

        /// <summary>
        /// Reads the mesh shading parameters and prepares the bit stream that holds the mesh data.
        /// </summary>
        /// <param name="shading">Shading.</param>
        /// <returns>Returns 'true' iff the parameters could be loaded; otherwise 'false'.</returns>
        internal bool SplitCondition(GraphicShading shading)
        {
            PdfCosStream cosShadingAsStream = shading.CosShading as PdfCosStream;
            if (cosShadingAsStream == null)
                return false;

            bitsPerCoordinate = (int)cosShadingAsStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosShadingAsStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosShadingAsStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // Zero bits would leave nothing to scale and make the maximum value zero, so such a
            // shading is refused.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false; // there should be at least 1 bit for each of coordinates and color values

            colorComponentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed buffer of eight values, so more components cannot be
            // held.
            if (colorComponentCount > 8)
                return false;

            // With colour functions the mesh carries a single parametric value per vertex instead
            // of one value per colour component.
            if (shading.Functions.Length != 0)
                colorComponentCount = 1;

            // At 32 bits the shift would wrap, so the value is set to -1 instead.
            maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            // For example, 8 bits give 255, so a raw 255 maps to the component maximum.
            maxComponentValue = (1 << bitsPerComponent) - 1;

            // Decode array (xmin, xmax, ymin, ymax, c1min, c1max, c2min, c2max, ...)
            PdfCosArray cosDecode = cosShadingAsStream[PdfNames.Decode] as PdfCosArray;
            // Four coordinate bounds plus a min and max per component; with one component the
            // array needs 6 entries.
            if (cosDecode == null || cosDecode.Length != 4 + colorComponentCount * 2)
                return false;

            xMin = cosDecode.GetElementAsNumber(0);
            xMax = cosDecode.GetElementAsNumber(1);
            yMin = cosDecode.GetElementAsNumber(2);
            yMax = cosDecode.GetElementAsNumber(3);

            componentMin = new double[colorComponentCount];
            componentMax = new double[colorComponentCount];
            for (int i = 0; i < colorComponentCount; ++i)
            {
                componentMin[i] = cosDecode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = cosDecode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(cosShadingAsStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the two low bits of the flag are kept, giving 0 to 3.
        /// </summary>
        private int ReadFlag() => reader.ReadBits(bitsPerFlag) & 0x3;

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear mapping from raw bits to the decode range, e.g. raw 128 of 255 in [0, 10]
            // gives about 5.02.
            x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int componentCount)
        {
            int i;
            double[] x = new double[8];
            // Components above colorComponentCount stay zero in the eight-value buffer.
            for (i = 0; i < this.colorComponentCount; ++i)
            {
                x[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            byte[] rgb = new byte[3];
            if (functions.Length == 1)
                x = functions[0].Calculate(x);
            else if (functions.Length != 0)
            {
                double[] input = x;
                x = new double[8];
                for (i = 0; i < functions.Length; ++i)
                    x[i] = functions[i].Calculate(input)[0];
            }

            colorSpace.ConvertToRgb(x, 0, rgb, 0, componentCount);

            // The colour space gives bytes, scaled here to the 0 to 1 range.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one full vertex (flag, position, colour) and returns its edge flag.
        /// </summary>
        internal int GenerateAddin(ActivityProvider vertex, PdfMatrix matrix, int componentCount)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.parentLine, ref vertex.childLock);

            // Positions are moved into device space before colour is read, matching the data
            // order: flag, coordinates, colour.
            matrix.TransformPoint(ref vertex.parentLine, ref vertex.childLock);

            ReadColor(ref vertex.currentUrl, ref vertex.filterSet, ref vertex.nextName, componentCount);

            // Each vertex starts on a byte boundary, so leftover bits are skipped.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills stripCount vertices from startIndex without flags; stops with false if data runs
        /// out partway, leaving earlier entries already filled.
        /// </summary>
        internal bool RegisterAssistant(ActivityProvider[] vertices, int startIndex, int stripCount, PdfMatrix matrix, int componentCount)
        {
            for (int i = startIndex; i < startIndex + stripCount; i++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].parentLine, ref vertices[i].childLock);

                matrix.TransformPoint(ref vertices[i].parentLine, ref vertices[i].childLock);

                ReadColor(ref vertices[i].currentUrl, ref vertices[i].filterSet, ref vertices[i].nextName, componentCount);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
