/*
 * Reads packed vertex records from a shading stream. Init pulls the bit widths, decode ranges,
 * color space and functions from the stream dictionary and opens a bit reader over the decoded
 * data. ReadVertexWithFlag or ReadVertices then unpack vertices into ShadingVertex objects. Each
 * vertex's x and y are scaled into the Decode range and mapped through the caller's matrix, and
 * its color is converted to RGB in 0–1. Every vertex ends on a byte boundary. Init must succeed
 * before any other member is used, because the reader and decode arrays are created there.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	using global::CoreGraphics;

	using MivaFen.PdfFunctions;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces; 

    internal class MeshShadingReader
    {
        #region MembersVariables

        private int bitsPerCoordinate;  // bits per coordinate
        private int bitsPerComponent;  // bits per color component
        private int bitsPerFlag; // bits per flag

        /// <summary>
        /// Number of color values read per vertex: the color space's component count, or 1 when the
        /// shading has functions.
        /// </summary>
        private int componentCount;

        /// <summary>
        /// Largest raw value a field can hold, used as the divisor when scaling into the Decode
        /// range.
        /// </summary>
        private int coordinateMax;
        private int componentMax;

        private double xMin, xMax, yMin, yMax;

        private double[] decodeMin;
        private double[] decodeMax;

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader reader;

        #endregion

        #region Constructors and Destructor

        internal MeshShadingReader()
        {
        }
        #endregion

        #region InternalMethods

        /// <summary>
        /// Forwards to the bit reader, so reading it before a successful Init throws a
        /// NullReferenceException.
        /// </summary>
        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false in any of these cases: the shading is not a stream, BitsPerCoordinate or
        /// BitsPerComponent is zero or absent, the color space has more than 8 components, or
        /// Decode is missing or the wrong length. In those cases reader is left unset.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if ((this.bitsPerCoordinate == 0) || (this.bitsPerComponent == 0))
            {
                return false;
            }

            this.componentCount = (int)shading.ColorSpace.ColorComponentCount;

            // ReadColor gathers components into a fixed 8-element array, so more than 8 would not
            // fit.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries one parametric value, and the functions expand
            // it into color components.
            if (shading.Functions.Length > 0)
            {
                this.componentCount = (int)1;
            }

            // C# masks an int shift count to 5 bits, so 1 << 32 would give 1; 32 bits is therefore
            // special-cased as -1, which becomes 4294967295 after the uint cast in
            // ReadCoordinates. For 8 bits the result is 255, and for 16 bits it is 65535.
            this.coordinateMax = (this.bitsPerCoordinate == 32) ? -1 : ((1 << this.bitsPerCoordinate) - 1);
            this.componentMax = ((1 << this.bitsPerComponent) - 1);

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode needs an x pair, a y pair and one min/max pair per component. For RGB without
            // functions that is 4 + 3*2 = 10 numbers.
            if ((decode == null) || (decode.Length != 4 + this.componentCount * 2))
            {
                return false;
            }

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.decodeMin = new double[this.componentCount];
            this.decodeMax = new double[this.componentCount];

            for (int i = 0; i < this.componentCount; i++)
            {
                this.decodeMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                this.decodeMax[i] = decode.GetElementAsNumber((i * 2) + 5);
            }

            this.reader = new BitStreamReader(stream.DecodedStream);
            this.reader.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;

            return true;
        }

        /// <summary>
        /// Keeps only the low two bits of the flag field, so the result is 0 to 3.
        /// </summary>
        private int ReadFlag()
        {
            return this.reader.ReadBits((int)this.bitsPerFlag) & 0x03;
        }

        /// <summary>
        /// Maps a raw field r to min + r*(max-min)/coordinateMax. Example: with 8 bits and an x
        /// range of 0..100, r = 51 gives 20.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.coordinateMax;
            y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.coordinateMax;
        }

        /// <summary>
        /// Scales componentCount raw values into their Decode ranges and passes them through the
        /// functions, if any. It then converts them to 8-bit RGB through the color space and
        /// divides by 255 to give 0–1. count is passed on to ConvertToRgb unchanged.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;

            double[] components = new double[8];

            for (i = 0; i < this.componentCount; i++)
            {
                // Uses the same linear scaling as the coordinates. Example: with 8 bits and a
                // range of 0..1, a raw value of 255 gives 1.0.
                components[i] = this.decodeMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.decodeMax[i] - this.decodeMin[i]) / this.componentMax;
            }

            byte[] rgb = new byte[3];

            if (this.functions.Length > 0)
            {
                // A single function yields all components; an array yields one component per
                // function.
                if (this.functions.Length == 1)
                {
                    components = this.functions[0].Calculate(components);
                }
                else
                {
                    // results has 8 slots, so this branch handles at most 8 functions.
                    double[] results = new double[8];
                    for (i = 0; i < this.functions.Length; i++)
                    {
                        results[i] = this.functions[i].Calculate(components)[0];
                    }
                    components = results;
                }
            }

            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

            red = (double)(rgb[0] / 255d);
            green = (double)(rgb[1] / 255d);
            blue = (double)(rgb[2] / 255d);
        }

        /// <summary>
        /// Reads the fields in stream order: flag, x and y, then color. It then skips to the next
        /// byte boundary and returns the flag for the caller to act on.
        /// </summary>
        internal int ReadVertexWithFlag(ShadingVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = this.ReadFlag();

            this.ReadCoordinates(ref vertex.x, ref vertex.y);

            matrix.TransformPoint(ref vertex.x, ref vertex.y);

            this.ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, count);

            this.reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + length - 1] without flags. It returns
        /// false as soon as the stream runs out, leaving the remaining entries as they were.
        /// ShadingVertex is a class, so every entry must already exist or the ref access throws.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < (start + length); i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }

                this.ReadCoordinates(ref vertices[i].x, ref vertices[i].y);

                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);

                this.ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, count);

                this.reader.ByteAlign();
            }

            return true;
        }
        #endregion
    }
}
