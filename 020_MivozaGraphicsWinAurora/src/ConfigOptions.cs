/*
 * Reads vertices from a PDF mesh shading stream. NavigateMemory must run first: it checks the
 * shading dictionary, stores the bit widths and Decode ranges, and opens a bit reader over the
 * stream's decoded data. Until then the reader is null, so the read methods and ExtractConfig
 * throw. ResolveConfig then reads one flagged vertex, and FormatDisk reads a run of unflagged
 * ones, both through the same private steps. Coordinates are scaled into the Decode range and
 * mapped through the caller's matrix; color components are scaled, passed through any shading
 * functions and converted to RGB. The reader position is the shared state, so calls must follow
 * the stream's order.
 */
using System;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class ConfigOptions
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

        private BitStreamReader reader;

        internal ConfigOptions()
        {
        }

        /// <summary>
        /// Reports whether the bit reader has no data left; valid only after NavigateMemory has
        /// succeeded.
        /// </summary>
        internal Boolean ExtractConfig
        {
            get
            {
                return this.reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false without replacing the reader when the shading isn't a stream, a bit width
        /// is zero, there are more than 8 color components, or Decode is missing or the wrong
        /// length; fields assigned before the failing check keep their new values.
        /// </summary>
        internal Boolean NavigateMemory(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate reads as 0 and so fails the check below;
            // BitsPerComponent falls back to 10 and BitsPerFlag to 1.
            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
                return false;

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor fills a fixed 8-slot array, so more components can't be read.
            if (this.componentCount > 8)
                return false;

            // With functions, each vertex carries one value, which the functions map to
            // color.
            if (shading.Functions.Length != 0) this.componentCount = 1;

            // The largest raw value is 2^n - 1. For 32 bits, 1 << 32 in C# shifts by 0 and gives
            // 1, so -1 is stored instead, and its uint cast in ReadCoordinates is 4294967295.
            this.maxCoordinateValue = (this.bitsPerCoordinate == 32) ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x and y ranges, then one min/max pair per component: RGB without
            // functions needs 4 + 3*2 = 10 numbers, and any shading with functions needs 6.
            if (decode == null || decode.Length != 4 + (this.componentCount * 2))
                return false;

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (var index = 0; index < this.componentCount; index++)
            {
                this.componentMin[index] = decode.GetElementAsNumber((index * 2) + 4);
                this.componentMax[index] = decode.GetElementAsNumber((index * 2) + 5);
            }

            this.reader = new BitStreamReader(stream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Only the low two bits are kept, so with an 8-bit flag field a raw 6 (binary 110) yields
        /// 2.
        /// </summary>
        private int ReadFlag()
        {
            var flag = this.reader.ReadBits(this.bitsPerFlag) & 0x00000003;

            return flag;
        }

        /// <summary>
        /// Maps each raw value linearly from 0..maxCoordinateValue onto min..max, x before y; with
        /// 8 bits, raw 255 gives xMax and raw 0 gives xMin. The uint casts keep the 32-bit case
        /// positive.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = this.xMin + (((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin)) / (uint)this.maxCoordinateValue);
            y = this.yMin + (((uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin)) / (uint)this.maxCoordinateValue);
        }

        /// <summary>
        /// Scales each component like the coordinates: 10 bits, raw 512 and range 0..1 give
        /// 512/1023 ≈ 0.5005. A single function maps all inputs to all outputs; several functions
        /// each take the same inputs and contribute their first output, one component per function.
        /// The color space then converts to bytes, which are divided back to 0..1.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            var index = 0;
            var components = new double[8];

            for (index = 0; index < this.componentCount; index++)
            {
                components[index] = this.componentMin[index] + ((this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[index] - this.componentMin[index])) / this.maxComponentValue);
            }

            var rgb = new Byte[3];

            if (this.functions.Length == 1)
            {
                components = this.functions[0].Calculate(components);
            }
            else if (this.functions.Length != 0)
            {
                var input = components;
                components = new double[this.functions.Length];

                for (index = 0; index < this.functions.Length; index++)
                {
                    components[index] = this.functions[index].Calculate(input)[0];
                }
            }

            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex in stream order: flag, then x and y, then color. The point is
        /// transformed in place, and the reader moves to the next byte boundary so the following
        /// vertex starts on a whole byte. Returns the two-bit flag for the caller to act on.
        /// </summary>
        internal int ResolveConfig(DialogSettings vertex, PdfMatrix matrix, int colorCount)
        {
            var flag = this.ReadFlag();

            this.ReadCoordinates(ref vertex.reasonSet, ref vertex.wrapperSet);

            matrix.TransformPoint(ref vertex.reasonSet, ref vertex.wrapperSet);
            this.ReadColor(ref vertex.queryID, ref vertex.containerHeader, ref vertex.valuesSet, colorCount);

            this.reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[startIndex] through vertices[startIndex + count - 1] with unflagged
        /// vertices. Returns false as soon as data runs out, leaving entries already read in place
        /// and the rest untouched; a count of 0 reads nothing and returns true.
        /// </summary>
        internal Boolean FormatDisk(DialogSettings[] vertices, int startIndex, int count, PdfMatrix matrix, int colorCount)
        {
            for (var index = startIndex; index < startIndex + count; index++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref vertices[index].reasonSet, ref vertices[index].wrapperSet);

                matrix.TransformPoint(ref vertices[index].reasonSet, ref vertices[index].wrapperSet);
                this.ReadColor(ref vertices[index].queryID, ref vertices[index].containerHeader, ref vertices[index].valuesSet, colorCount);

                this.reader.ByteAlign();
            }

            return true;
        }
    }
}
