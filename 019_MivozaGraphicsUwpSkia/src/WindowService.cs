/*
 * Reads vertex data from a PDF mesh-style shading stream. ShowWindow checks the stream's
 * dictionary, keeps the decode ranges, colour space and functions in fields, and opens a bit
 * reader over the decoded stream. FindBuilder and UnregisterConnection then read vertices one
 * after another from that reader. Each vertex supplies two coordinates that are scaled into the
 * Decode ranges and transformed by the given matrix, followed by colour components that are
 * scaled, optionally passed through the functions, and converted to RGB in the range 0 to 1, after
 * which the reader moves to the next byte boundary. ShowWindow must return true before any read,
 * because the reader and the ranges are set only there.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class WindowService
    {
        /// <summary>
        /// Bit widths, which ShowWindow limits to 1–32 for coordinates, 1–31 for components and
        /// 0–32 for flags.
        /// </summary>
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        /// <summary>
        /// Colour values per vertex. This is the colour space's count, or 1 when functions are
        /// present, and it is capped at 8 because ReadColor uses an eight-slot buffer.
        /// </summary>
        private int componentCount;
        /// <summary>
        /// Largest raw value, 2^bits − 1. For 32-bit coordinates, −1 is stored, which
        /// ReadCoordinates reads as uint 4294967295.
        /// </summary>
        private int coordinateMaxValue;
        private int componentMaxValue;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        internal WindowService()
        {
        }

        /// <summary>
        /// Reports whether the reader has consumed all its data. The reader exists only after
        /// ShowWindow succeeds.
        /// </summary>
        internal bool RemoveSymbol => reader.NoMoreData;

        /// <summary>
        /// Returns false, with some fields possibly already set, when the shading is not a stream,
        /// a bit width is out of range, the colour space has more than 8 components, or Decode is
        /// missing or has the wrong length.
        /// </summary>
        internal bool ShowWindow(GraphicShading shading)
        {
            var shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate < 1 || bitsPerCoordinate > 32 || bitsPerComponent < 1 || bitsPerComponent > 31)
                return false;
            if (bitsPerFlag < 0 || bitsPerFlag > 32)
                return false;
            componentCount = (int)shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
                return false;
            if (shading.Functions.Length > 0)
                componentCount = 1;
            // In C#, 1 << 32 equals 1 because an int shift count is taken mod 32, so 32 bits needs
            // a special case; 16 bits gives 65535.
            coordinateMaxValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMaxValue = (1 << bitsPerComponent) - 1;
            var decode = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds xmin, xmax, ymin and ymax, then one min/max pair per component, so 3
            // components require 10 numbers.
            if (decode == null || decode.Length != 4 + componentCount * 2)
                return false;
            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (var index = 0; index < componentCount; ++index)
            {
                componentMin[index] = decode.GetElementAsNumber(index * 2 + 4);
                componentMax[index] = decode.GetElementAsNumber(index * 2 + 5);
            }

            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Keeps only the low two bits of the flag, giving a value from 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the range 0..coordinateMaxValue linearly onto the Decode range: with 8 bits and
            // a range of 0 to 100, a raw value of 51 gives 51·100/255 = 20. The uint casts keep
            // 32-bit raw values above int.MaxValue positive.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMaxValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMaxValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue,
            int colorCount)
        {
            var num = 0;
            // The eight-slot buffer is why ShowWindow rejects more than 8 components; any unused
            // slots stay 0.
            var values = new double[8];
            for (num = 0; num < componentCount; ++num)
                values[num] = componentMin[num] +
                              reader.ReadBits(bitsPerComponent) * (componentMax[num] - componentMin[num]) / componentMaxValue;
            var colors = new byte[3];
            // A single function maps the input to every output component. With several functions,
            // each one yields one component from the same input.
            if (functions.Length == 1)
                values = functions[0].Calculate(values);
            else if (functions.Length > 1)
            {
                var input = values;
                values = new double[functions.Length];
                for (num = 0; num < functions.Length; ++num)
                    values[num] = functions[num].Calculate(input)[0];
            }
            // RGB comes back as bytes and is scaled to 0–1 below; colorCount is passed through
            // without change.
            colorSpace.ConvertToRgb(values, 0, colors, 0, colorCount);
            red = colors[0] / (double)byte.MaxValue;
            green = colors[1] / (double)byte.MaxValue;
            blue = colors[2] / (double)byte.MaxValue;
        }

        /// <summary>
        /// Reads one vertex at the reader's current position, flag first, and returns that flag
        /// value to the caller.
        /// </summary>
        internal int FindBuilder(ProcessSerializer vertex, PdfMatrix matrix, int colorCount)
        {
            var num = ReadFlag();
            ReadCoordinates(ref vertex.timer, ref vertex.nextContainer);
            matrix.TransformPoint(ref vertex.timer, ref vertex.nextContainer);
            ReadColor(ref vertex.valuesMap, ref vertex.captionEnabled, ref vertex.containerID, colorCount);
            // Each vertex starts on a byte boundary, so any bits left over after the colour are
            // skipped.
            reader.ByteAlign();
            return num;
        }

        /// <summary>
        /// Reads vertexCount flagless vertices into vertices[start] onward and returns false as
        /// soon as data runs out, leaving the remaining slots unchanged. The elements must be
        /// non-null, because their fields are written by reference.
        /// </summary>
        internal bool UnregisterConnection(ProcessSerializer[] vertices, int start, int vertexCount,
            PdfMatrix matrix, int colorCount)
        {
            for (var index = start; index < start + vertexCount; ++index)
            {
                if (reader.NoMoreData)
                    return false;
                ReadCoordinates(ref vertices[index].timer, ref vertices[index].nextContainer);
                matrix.TransformPoint(ref vertices[index].timer, ref vertices[index].nextContainer);
                ReadColor(ref vertices[index].valuesMap, ref vertices[index].captionEnabled, ref vertices[index].containerID,
                    colorCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
