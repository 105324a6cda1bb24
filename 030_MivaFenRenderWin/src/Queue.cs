/*
 * Decodes the vertex data of a shading stored as a bit-packed stream. OpenTextFile has to succeed
 * before anything else: it reads the bit widths and Decode ranges from the shading dictionary,
 * rejects layouts it cannot handle and positions a BitStreamReader on the decoded data. Each
 * vertex is then read as coordinates scaled into the Decode range and mapped through the given
 * matrix. Color components follow, scaled the same way, passed through the shading's functions if
 * there are any and converted to red, green and blue between 0 and 1. OrderDatabase reads one
 * vertex preceded by a flag, FindAspect reads a run of vertices without flags, and both realign
 * the reader to a byte boundary after every vertex.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal class Queue
    {
        /// <summary>
        /// Bit widths of one coordinate, one color component and the flag, as read from the shading
        /// dictionary.
        /// </summary>
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// Largest raw value for each width, used as the divisor that maps a raw value onto its
        /// Decode range.
        /// </summary>
        private int coordinateMaxValue;
        private int componentMaxValue;
        /// <summary>
        /// Decode range for x and y.
        /// </summary>
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        /// <summary>
        /// Decode range of each color component, indexed like the components.
        /// </summary>
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        /// <summary>
        /// Created by OpenTextFile; AttachPartition and every read use it, so OpenTextFile must
        /// have succeeded first.
        /// </summary>
        private BitStreamReader reader;

        internal Queue()
        {
        }

        /// <summary>
        /// True once the reader has run out of data; FindAspect checks the same flag before each
        /// vertex.
        /// </summary>
        internal bool AttachPartition
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false without creating the reader when the shading is not a stream, or a
        /// coordinate or component width is 0 (the defaults when the keys are missing are 0 and
        /// 10). It also returns false when the color space has more than 8 components, or when
        /// Decode is missing or has the wrong length.
        /// </summary>
        internal bool OpenTextFile(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;
            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0x0a);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            // ReadColor decodes into an 8-slot array, which is the reason for this upper limit.
            componentCount = shading.ColorSpace.ColorComponentCount;
            if (componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one input value for them instead of the color
            // space's components.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // 1 << 32 would wrap to 1 in C#, so a 32-bit width uses -1. ReadCoordinates reads it
            // back as an unsigned divisor.
            coordinateMaxValue = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMaxValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Decode holds an x range, a y range and one range per component. A three-component
            // color space without functions needs 4 + 3 * 2 = 10 numbers; with functions it needs
            // 4 + 1 * 2 = 6.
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

            for (int i = 0; i < componentCount; ++i)
            {
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Reads bitsPerFlag bits and keeps only the lowest two.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps a raw value linearly onto the Decode range: with 8 bits (max 255) and an x range of
        /// 0 to 100, a raw 51 gives 0 + 51 * 100 / 255 = 20. The uint casts let a 32-bit raw value
        /// with the top bit set count as large rather than negative.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMaxValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMaxValue;
        }

        /// <summary>
        /// With 8-bit components and a range of 0 to 1, a raw 255 decodes to 1. A single function
        /// receives the decoded values, and its outputs replace them. Several functions each
        /// receive the same input and contribute their first output as one component, in order.
        /// ConvertToRgb then fills three bytes, which are divided by 255 so that each channel ends
        /// between 0 and 1.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorConversion)
        {
            int i;
            double[] tmp = new double[8];
            for (i = 0; i < componentCount; ++i)
            {
                tmp[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / componentMaxValue;
            }

            byte[] rgb = new byte[3];
            if (functions.Length != 0)
            {
                if (functions.Length == 1)
                {
                    tmp = functions[0].Calculate(tmp);
                }
                else
                {
                    double[] outputs = new double[functions.Length];
                    for (int j = 0; j < functions.Length; ++j)
                    {
                        outputs[j] = functions[j].Calculate(tmp)[0];
                    }

                    tmp = outputs;
                }
            }

            colorSpace.ConvertToRgb(tmp, 0, rgb, 0, colorConversion);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex that starts with a flag and returns the flag. The point lands in
        /// previousWindow and childManager, already transformed by matrix, and the color lands in
        /// firstId, categoryToken and activeFont. Unlike FindAspect, it makes no end-of-data check.
        /// </summary>
        internal int OrderDatabase(ToolboxManager vertex, PdfMatrix matrix, int colorConversion)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.previousWindow, ref vertex.childManager);
            matrix.TransformPoint(ref vertex.previousWindow, ref vertex.childManager);
            ReadColor(ref vertex.firstId, ref vertex.categoryToken, ref vertex.activeFont, colorConversion);
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] the same way, but without
        /// flags. Returns false if the reader reports no more data before a vertex, and vertices
        /// already read stay filled.
        /// </summary>
        internal bool FindAspect(ToolboxManager[] vertices, int start, int count, PdfMatrix matrix, int colorConversion)
        {
            for (int i = start; i < start + count; ++i)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].previousWindow, ref vertices[i].childManager);
                matrix.TransformPoint(ref vertices[i].previousWindow, ref vertices[i].childManager);
                ReadColor(ref vertices[i].firstId, ref vertices[i].categoryToken, ref vertices[i].activeFont, colorConversion);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
