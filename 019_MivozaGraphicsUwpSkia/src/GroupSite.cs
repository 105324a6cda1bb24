/*
 * Decodes packed vertex data of a stream-based PDF mesh shading into QueueLoader vertices holding
 * transformed coordinates and RGB values in 0..1. BatchBuildComponent must succeed first. It reads
 * the bit widths and the Decode array, keeps the colour space and functions, and opens the
 * BitStreamReader that all later reads share. UpdateFile then reads one flagged vertex, and
 * SelectFile reads a run of vertices without flags. Both transform points by the given matrix,
 * pass colours through the functions and the colour space, and byte-align after each vertex.
 * QuoteResource reports when the stream is exhausted.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class GroupSite
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// For 32-bit coordinates this holds -1, because 1 &lt;&lt; 32 in C# equals 1; the uint
        /// cast in ReadCoordinates turns -1 into 0xFFFFFFFF.
        /// </summary>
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

        /// <summary>
        /// Reads the shared reader, so it is valid only after BatchBuildComponent has returned
        /// true.
        /// </summary>
        internal bool QuoteResource => reader.NoMoreData;

        /// <summary>
        /// Returns false for a shading that is not a cos stream, a zero bit width, more than 8
        /// colour components, or a missing or wrongly sized Decode array. Fields set before a
        /// failure keep their values.
        /// </summary>
        internal bool BatchBuildComponent(GraphicShading shading)
        {
            MivaFen.Core.Cos.PdfCosStream stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed buffer of 8 slots.
            if (componentCount > 8)
            {
                return false;
            }

            // with functions each vertex carries a single parametric value
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            MivaFen.Core.Cos.PdfCosArray decode = stream[PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
            // Decode holds x min/max and y min/max, then one min/max pair per component. DeviceRGB
            // without functions needs 10 entries; with functions it needs 6.
            if (decode == null || (decode.Length != (4 + (componentCount * 2))))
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

            reader = new BitStreamReader((stream).DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Keeps only the low two bits, so the flag is always 0 to 3 whatever bitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        /// <summary>
        /// Maps each raw value linearly from 0..maxCoordinate onto the Decode range. With 8 bits,
        /// raw 128 and x range 0 to 510, x = 128 * 510 / 255 = 256. The uint casts keep 32-bit raw
        /// values non-negative.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + (((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinate);
            y = yMin + (((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinate);
        }

        /// <summary>
        /// Maps each raw component onto its Decode range. With no functions, the decoded values go
        /// straight to ConvertToRgb. One function supplies every output, and several functions each
        /// supply their first output. The RGB bytes are then scaled to 0..1.
        /// </summary>
        private void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            int component;
            double[] components = new double[8];
            for (component = 0; component < componentCount; component++)
            {
                components[component] = componentMin[component] + (reader.ReadBits(bitsPerComponent) * (componentMax[component] - componentMin[component]) / maxComponent);
            }

            byte[] rgb = new byte[3];
            // A single function gives all components; otherwise each function gives one component.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length > 1)
            {
                double[] outputs = new double[functions.Length];
                for (component = 0; component < functions.Length; component++)
                {
                    outputs[component] = functions[component].Calculate(components)[0];
                }
                components = outputs;
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads in stream order: flag, x and y, then colour. It returns the flag to the caller.
        /// </summary>
        internal int UpdateFile(QueueLoader vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.r, ref vertex.g, ref vertex.b, count);

            // Drops the leftover bits so the next vertex starts on a byte boundary.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] to vertices[start + length - 1], reading no flags. Returns false
        /// as soon as the stream runs out, leaving the vertices already read filled in. Every slot
        /// in the range must already hold a QueueLoader instance.
        /// </summary>
        internal bool SelectFile(QueueLoader[] vertices, int start, int length, PdfMatrix matrix, int count)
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

    /// <summary>
    /// A mutable vertex whose fields are filled in place by reference from GroupSite.
    /// </summary>
    internal class QueueLoader
    {
        internal double x;
        internal double y;
        internal double r;
        internal double g;
        internal double b;
    }
}
