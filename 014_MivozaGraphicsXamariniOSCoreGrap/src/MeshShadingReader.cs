/*
 * Decodes vertices of a PDF mesh shading from the bits of its shading stream. Init must succeed
 * before any read: it takes the bit widths and Decode ranges from the stream dictionary and opens
 * the BitStreamReader that the read methods then share. For each vertex, the code reads two
 * coordinates and maps them into their Decode range, then applies the caller's matrix. It then
 * reads the color values, maps them the same way, passes them through any shading functions and
 * converts them to RGB in 0..1. The reader byte-aligns after each vertex.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class MeshShadingReader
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
        private MivaFen.Graphics.PdfColorSpace colorSpace;
        private MivaFen.PdfFunctions.PdfFunction[] functions;
        private MivaFen.Core.BitStreamReader reader;

        internal MeshShadingReader()
        {
        }

        internal bool EndOfData
        {
            get { return reader.NoMoreData; }
        }

        internal bool Init(MivaFen.Rendering.Core.GraphicShading shading)
        {
            MivaFen.Core.Cos.PdfCosStream stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
            if (stream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate defaults to 0, so the check below rejects the shading.
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // At most 8 components are allowed, because ReadColor works in fixed 8-element arrays.
            if (componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries a single input value, so only one
            // Decode pair is expected for color.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // In C#, 1 << 32 evaluates to 1, so 32-bit coordinates store -1, which read as
            // unsigned is the maximum value.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            // This is the largest raw value for the width; for example, 8 bits gives 255, which
            // maps to the top of the Decode range.
            maxComponentValue = (1 << bitsPerComponent) - 1;
            MivaFen.Core.Cos.PdfCosArray decode = stream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
            // Decode must hold the x pair, the y pair, then one min/max pair per component; for
            // example, three components with no function need 4 + 3 * 2 = 10 numbers.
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
            for (int i = 0; i < componentCount; i++)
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
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // This maps the raw value linearly onto the Decode range. With 8 bits, a raw 255 and
            // an x range of 0..612 give 612, and a raw 0 gives xMin. The uint casts keep 32-bit
            // values positive.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;

            double[] components = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                // Each component gets the same linear map; for example, 8 bits, a raw 128 and a
                // range of 0..1 give 128 / 255, about 0.502.
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            byte[] rgb = new byte[3];

            // A single function yields all components; an array holds one function per component.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length > 1)
            {
                // Each function contributes only the first value of its output, so there can be at
                // most 8 functions.
                double[] values = new double[8];
                for (i = 0; i < functions.Length; i++)
                {
                    values[i] = functions[i].Calculate(components)[0];
                }
                components = values;
            }

            // ConvertToRgb fills the rgb bytes in 0..255, and the lines below scale them to 0..1.
            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag first, then the vertex, and returns the flag (0..3). The caller must
        /// check EndOfData first, since this method does not.
        /// </summary>
        internal int ReadVertex(MeshVertex vertex, MivaFen.Graphics.PdfMatrix matrix, int colorCount)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, colorCount);
            reader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills count vertices starting at index start, with no flags read. It returns false if
        /// the data ends early; the vertices read before that keep their values. Every slot it
        /// reaches must already hold a MeshVertex object.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, colorCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
