using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Reads mesh shading vertices from the stream; Init must succeed before any read.
    /// </summary>
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;

        private int bitsPerFlag;
        private int colorComponentCount;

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

        internal MeshShadingReader()
        {
        }

        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        internal bool Init(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            // BitsPerCoordinate has no usable default here; zero makes setup fail.
            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            colorComponentCount = shading.ColorSpace.ColorComponentCount;

            if (colorComponentCount > 8)
            {
                return false;
            }

            // With functions present, each vertex carries a single parametric value instead of
            // full color.
            if (shading.Functions.Length != 0)
            {
                colorComponentCount = 1;
            }



            // At 32 bits the shift would wrap, so -1 stands in for the all-ones mask; read as
            // unsigned it is 2^32 - 1.
            maxCoordinate = (this.bitsPerCoordinate == 32) ? -1 : (1 << this.bitsPerCoordinate) - 1;
            // Largest component code, e.g. 8 bits gives 255, used to scale codes into the Decode
            // range.
            maxComponent = (1 << bitsPerComponent) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode holds x and y ranges plus one range per component, e.g. 3 components need 10
            // numbers.
            if (decode == null || decode.Length != (4 + (colorComponentCount * 2)))
            {
                return false;
            }

            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            componentMin = new double[colorComponentCount];
            componentMax = new double[colorComponentCount];

            for (int i = 0; i < colorComponentCount; i++)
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

        private int ReadFlag()
        {
            // Only the low two bits are kept, so flags run from 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps a code linearly onto the Decode range: 8 bits, range 0 to 10, code 51 gives 2.
            x = xMin + (((uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin)) / (uint)maxCoordinate);
            y = yMin + (((uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin)) / (uint)maxCoordinate);
        }

        private void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            // Sized for the eight-component limit checked during setup.
            var components = new double[8];

            for (int i = 0; i < this.colorComponentCount; i++)
            {
                components[i] = componentMin[i] + ((reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i])) / maxComponent);
            }

            var rgb = new byte[3];

            // One function gives all components; an array gives one function per component.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                var input = components;
                components = new double[8];
                for (int i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }

            // The count passed in comes from the caller, not from the component count read above.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads one flagged vertex; returns its edge flag.
        /// </summary>
        internal int ReadVertexWithFlag(ShadingVertex vertex, PdfMatrix matrix, int count)
        {
            var flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);

            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);

            // Every vertex starts on a byte boundary, so leftover bits are skipped.
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Reads unflagged vertices into a run of the array; false when the stream ends early,
        /// leaving later entries unchanged.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int vertexCount, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + vertexCount; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
