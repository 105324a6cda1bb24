/*
 * Decodes a PDF triangle-mesh shading stream into device-space vertices with RGB colours.
 * Initialize must succeed first: it reads the bit widths and Decode ranges, opens a bit reader
 * over the decoded stream, and keeps the colour space and functions. Each vertex is read as raw
 * fields, scaled onto its Decode ranges, moved by the caller's matrix and turned into RGB through
 * any functions and the colour space. IsEndOfData tells callers when the stream is exhausted.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
    #region GraphShadingTriangles

    // ============================================================
    // GraphShadingTriangles
    // ============================================================
    internal class GraphShadingTriangles
    {
        /// <summary>
        /// Caps the colour-space component count that Initialize accepts, and sets the size of the
        /// value arrays passed to functions and colour conversion.
        /// </summary>
        private const int MaxColorComponents = 8;

        // ============================================================
        // Fields
        // ============================================================
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;

        /// <summary>
        /// Largest raw field values; these are the divisors that scale raw integers onto the Decode
        /// ranges.
        /// </summary>
        private int coordinatesMax;
        private int componentsMax;

        private double decodeXMin;
        private double decodeXMax;
        private double decodeYMin;
        private double decodeYMax;

        private double[] decodeColorMins;
        private double[] decodeColorMaxs;

        private PdfColorSpace colorspace;
        private PdfFunction[] functions;

        private BitStreamReader data;

        internal GraphShadingTriangles()
        {
        }

        internal bool IsEndOfData
        {
            get { return data.NoMoreData; }
        }

        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;

            if (cosStream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate reads as 0, which the check below rejects, while a
            // missing BitsPerComponent reads as 10.
            this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;

            if (componentCount > MaxColorComponents)
            {
                return false;
            }

            // With functions present, each vertex carries one parametric value instead of
            // colour-space components, which shortens the expected Decode array.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // For 32 bits the shift would overflow, so -1 is stored; the uint cast in
            // ReadCoordinate turns it into 4294967295. For 16 bits the value is 65535.
            this.coordinatesMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            this.componentsMax = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;

            // Two coordinate ranges plus one range per component: RGB needs 10 numbers, and a
            // function-driven shading needs 6.
            if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
            {
                return false;
            }

            this.decodeXMin = decodeArray.GetElementAsNumber(0);
            this.decodeXMax = decodeArray.GetElementAsNumber(1);

            this.decodeYMin = decodeArray.GetElementAsNumber(2);
            this.decodeYMax = decodeArray.GetElementAsNumber(3);

            this.decodeColorMins = new double[componentCount];
            this.decodeColorMaxs = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                this.decodeColorMins[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                this.decodeColorMaxs[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            this.data = new BitStreamReader(cosStream.DecodedStream);

            this.data.Init();

            this.colorspace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the two lowest bits are kept, so the flag is 0 to 3 whatever BitsPerFlag is.
            return this.data.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinate(ref double x, ref double y)
        {
            // The raw value is mapped linearly: with 8 bits and a range of 0 to 100, raw 51 gives
            // 51 * 100 / 255 = 20. The uint casts stop a 32-bit raw value or maximum from turning
            // negative.
            x = decodeXMin + (uint)this.data.ReadBits(this.bitsPerCoordinate) * (decodeXMax - decodeXMin) / (uint)this.coordinatesMax;
            y = decodeYMin + (uint)this.data.ReadBits(this.bitsPerCoordinate) * (decodeYMax - decodeYMin) / (uint)this.coordinatesMax;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int colorSize)
        {
            // The array is sized to the maximum rather than to componentCount, so conversion
            // always gets enough slots; the unused slots stay 0.
            double[] values = new double[MaxColorComponents];
            int i;
            for (i = 0; i < this.componentCount; i++)
            {
                values[i] = this.decodeColorMins[i] + (double)this.data.ReadBits(this.bitsPerComponent) * (this.decodeColorMaxs[i] - this.decodeColorMins[i]) / (double)this.componentsMax;
            }

            byte[] colors = new byte[3];

            // The function results replace the decoded values before colour conversion: one
            // function gives all components, an array gives one function per component.
            if (functions.Length == 1)
            {
                values = functions[0].Calculate(values);
            }
            else if (functions.Length != 0)
            {
                // Every function gets the same decoded input and supplies its first output to its
                // own component slot.
                double[] input = values;
                values = new double[MaxColorComponents];
                for (i = 0; i < functions.Length; i++)
                    values[i] = functions[i].Calculate(input)[0];
            }

            colorspace.ConvertToRgb(values, 0, colors, 0, colorSize);

            r = (double)colors[0] / 255;
            g = (double)colors[1] / 255;
            b = (double)colors[2] / 255;
        }

        /// <summary>
        /// Reads vertex.
        /// </summary>
        /// <returns>flag</returns>
        internal int ReadVertex(GraphShadingVertex vertex, PdfMatrix matrix, int colorSize)
        {
            int flag = this.ReadFlag();

            this.ReadCoordinate(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);

            this.ReadColor(ref vertex.r, ref vertex.g, ref vertex.b, colorSize);

            // Each vertex starts on a byte boundary, so any bits left over after the colour fields
            // are skipped.
            data.ByteAlign();

            return flag;
        }

        internal bool ReadVertices(GraphShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int colorSize)
        {
            // Fills vertices[start] to vertices[start + count - 1], with no flag per vertex. If
            // the data runs out it returns false, leaving the earlier entries filled and the later
            // ones untouched.
            for (int i = start; i < start + count; i++)
            {
                if (data.NoMoreData)
                {
                    return false;
                }
                this.ReadCoordinate(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);

                this.ReadColor(ref vertices[i].r, ref vertices[i].g, ref vertices[i].b, colorSize);

                data.ByteAlign();
            }

            return true;
        }
    }
    #endregion
}
