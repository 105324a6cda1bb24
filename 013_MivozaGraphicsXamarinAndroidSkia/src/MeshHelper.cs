/*
 * Decodes the vertex data of a PDF mesh shading stream into positioned, coloured MeshVertex
 * objects. Init reads the bit widths and the Decode array from the shading dictionary, checks
 * them, and opens a bit reader over the decoded stream. Each vertex read then takes coordinates,
 * maps them through the given matrix, decodes colour components, optionally runs them through the
 * shading functions, and converts the result to RGB. Init must succeed before any read, and reads
 * consume the stream strictly in order, so every value must be read in the order the stream stores
 * it.
 */
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    /// <summary>
    /// One mesh point after decoding: X and Y are already transformed by the caller's matrix, and
    /// the colour channels lie in 0 to 1 because they come from an RGB byte divided by 255.
    /// </summary>
    internal class MeshVertex
    {
        internal double X;

        internal double Y;

        internal double Red;

        internal double Green;
        internal double Blue;
    }

    /// <summary>
    /// Holds the decoding parameters set by Init and the bit reader that all read methods share, so
    /// one instance serves one shading stream.
    /// </summary>
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;

        private int bitsPerComponent;

        private int bitsPerFlag;

        /// <summary>
        /// Number of colour values stored per vertex; it is forced to 1 when the shading has
        /// functions, because the stream then holds a single parametric value.
        /// </summary>
        private int componentCount;
        /// <summary>
        /// Largest raw coordinate value, used as the divisor when scaling into the Decode range.
        /// </summary>
        private int maxCoordinateValue;
        private int maxComponentValue;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;

        /// <summary>
        /// Decode ranges per component, filled from Decode entries 4 and up, two per component.
        /// </summary>
        private double[] componentMin;
        private double[] componentMax;

        private PdfColorSpace colorSpace;

        private PdfFunction[] functions;

        private BitStreamReader bitReader;

        /// <summary>
        /// Leaves every field unset; Init must return true before NoMoreData or any read is used,
        /// since they all go through bitReader.
        /// </summary>
        internal MeshShadingReader()
        { }

        internal bool NoMoreData
        {
            get
            {
                return bitReader.NoMoreData;
            }
        }
        /// <summary>
        /// Returns false and leaves the reader unusable when the shading is not a stream, a bit
        /// width is zero, there are more than 8 components, or the Decode array has the wrong
        /// length.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            var cosStream = shading.CosShading as PdfCosStream;
            if (cosStream == null)
            {
                return false;
            }

            // The default of 0 means a missing BitsPerCoordinate entry fails the check below.
            this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one input value instead of a full colour.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // A 32-bit width would overflow the shift, so -1 is stored; read as uint it is
            // 4294967295, the largest 32-bit value. For 8 bits the result is 255.
            maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            var decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;
            // For example, RGB without functions needs 4 + 3 × 2 = 10 entries; with functions only
            // 4 + 1 × 2 = 6.
            if (decodeArray == null || decodeArray.Length != 4 + this.componentCount * 2)
            {
                return false;
            }

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];
            for (int i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }
            // The bit reader is created last, so it exists only after every check has passed.
            bitReader = new BitStreamReader(cosStream.DecodedStream);
            bitReader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Reads BitsPerFlag bits and keeps only the low two, so the result is always 0 to 3.
        /// </summary>
        private int ReadFlag()
        {
            return bitReader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// The uint casts keep a 32-bit raw value from turning negative and turn the -1 marker into
        /// the full 32-bit maximum. Example: 8 bits, raw 128, range 0 to 100 gives 128 × 100 / 255
        /// ≈ 50.2. X is read before Y.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = xMin + ((uint)bitReader.ReadBits(this.bitsPerCoordinate)) * (xMax - xMin) / (uint)maxCoordinateValue;

            y = yMin + (uint)bitReader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        /// <summary>
        /// Components beyond componentCount stay zero in the 8-slot buffer; with several functions,
        /// each one gives one colour component.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int index;
            var components = new double[8];
            for (index = 0; index < this.componentCount; index++)
            {
                // Linear scaling into the Decode range. For example, 8 bits, raw 255, range 0 to 1
                // gives 1.0.
                components[index] = this.componentMin[index] + bitReader.ReadBits(this.bitsPerComponent) * (this.componentMax[index] - this.componentMin[index]) / maxComponentValue;
            }

            var data = new byte[3];
            if (functions.Length == 1)
            {
                // A single function maps the whole input buffer to its full output array.
                components = functions[0].Calculate(components);
            }
            else if (functions.Length > 1)
            {
                // The decoded input is kept aside because components is replaced before the
                // functions run.
                var input = components;
                components = new double[8];
                for (int i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }

            this.colorSpace.ConvertToRgb(components, 0, data, 0, colorCount);

            // Converts the RGB bytes written by ConvertToRgb to the 0 to 1 range held in
            // MeshVertex.
            red = data[0] / 255d;
            green = data[1] / 255d;
            blue = data[2] / 255d;
        }
        /// <summary>
        /// Reads one flagged vertex: the flag, the coordinates, then the colour. It returns the
        /// flag so the caller can decide how the vertex joins the earlier ones. The stream is not
        /// checked for end of data here.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            // flag
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);

            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);

            // Skips padding bits so that the next vertex starts on a byte boundary.
            bitReader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Reads count unflagged vertices into vertices[start] onward. The entries must already
        /// exist, because their fields are written in place. It returns false as soon as data runs
        /// out; vertices read before that point keep their values.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int index = start; index < start + count; index++)
            {
                if (bitReader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);

                matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);

                ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, colorCount);

                bitReader.ByteAlign();
            }
            return true;
        }
    }
}
