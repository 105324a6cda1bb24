/*
 * Decodes packed vertex records from a shading stream into device-space points with RGB colours.
 * TestToolbar must run first and return true: it reads the bit widths and the Decode ranges from
 * the shading dictionary, then opens a bit reader over the decoded stream. AddFunction reads one
 * vertex preceded by a flag, and OrderReference reads a run of vertices with no flags. Every
 * vertex is handled the same way: its coordinates are scaled into the Decode range and moved by
 * the matrix, and its colour is decoded and converted to RGB. After each vertex the reader skips
 * to the next byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class DomainContext
    {
        /// <summary>
        /// Bit widths and value ranges taken from the shading dictionary by TestToolbar, and used
        /// by every later read.
        /// </summary>
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// Largest raw component value, used as the divisor when scaling (8 bits gives 255).
        /// </summary>
        private int componentMaxValue;
        private int coordinateMaxValue;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        /// <summary>
        /// Shared cursor over the decoded stream; each vertex read advances it.
        /// </summary>
        private BitStreamReader reader;

        internal DomainContext()
        {
        }

        /// <summary>
        /// True once the reader has run out of data; only meaningful after TestToolbar has returned
        /// true.
        /// </summary>
        internal bool RebuildPackage
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, there are more than
        /// 8 components, or the Decode array has the wrong length. In those cases no reader is
        /// created.
        /// </summary>
        internal bool TestToolbar(GraphicShading shading)
        {
            PdfCosStream shadingDict = shading.CosShading as PdfCosStream;
            if (shadingDict == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)shadingDict.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingDict.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingDict.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // This limit matches the 8-slot buffer that ReadColor fills.
            if (componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries a single parametric value, so Decode
            // holds only one component range.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            // At 32 bits the value -1 is used instead; cast to uint in ReadCoordinates, it becomes
            // 4294967295, the full 32-bit maximum.
            coordinateMaxValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMaxValue = (1 << bitsPerComponent) - 1;

            object temp = shadingDict[PdfNames.Decode];
            PdfCosArray shadingDecode = temp as PdfCosArray;
            // Layout is the x range, the y range, then a min/max pair per component; for example,
            // 3 components need 10 entries.
            if (shadingDecode == null || shadingDecode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = shadingDecode.GetElementAsNumber(0);
            xMax = shadingDecode.GetElementAsNumber(1);
            yMin = shadingDecode.GetElementAsNumber(2);
            yMax = shadingDecode.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = shadingDecode.GetElementAsNumber((i * 2) + 4);
                componentMax[i] = shadingDecode.GetElementAsNumber((i * 2) + 5);
            }

            reader = new BitStreamReader(shadingDict.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly from 0..max onto min..max. For example, with 8 bits, a
            // raw value of 128 and a range of 0..100, x is about 50.2. The uint casts keep 32-bit
            // raw values above int.MaxValue positive.
            x = xMin + ((((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)coordinateMaxValue));
            y = yMin + ((((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)coordinateMaxValue));
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
        {
            int i;
            double[] parametricComponents = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                parametricComponents[i] = componentMin[i] + (((reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i])) / componentMaxValue));
            }

            byte[] rgb = new byte[3];
            // A single function maps the whole parametric vector to a colour; several functions
            // each give one component.
            if (functions.Length == 1)
            {
                parametricComponents = functions[0].Calculate(parametricComponents);
            }
            else if (functions.Length > 1)
            {
                // Each function in the array gives one colour component from the parametric value.
                double[] input = parametricComponents;
                parametricComponents = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    parametricComponents[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(parametricComponents, 0, rgb, 0, colorComponentCount);

            // ConvertToRgb fills bytes, which are scaled here to the 0..1 range.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int AddFunction(OptionsInvoker vertex, PdfMatrix matrix, int colorComponentCount)
        {
            // The flag is read before the coordinates and is returned to the caller.
            int flags = ReadFlag();
            ReadCoordinates(ref vertex.userDataCollection, ref vertex.urlDisposed);
            matrix.TransformPoint(ref vertex.userDataCollection, ref vertex.urlDisposed);
            ReadColor(ref vertex.valuesAvailable, ref vertex.captionSet, ref vertex.parentWrapper, colorComponentCount);
            // Skips any leftover bits so the next vertex starts on a byte boundary.
            reader.ByteAlign();
            return flags;
        }

        /// <summary>
        /// Fills vertices from offset to offset+count-1 without reading flags. It returns false as
        /// soon as the data runs out before a vertex, leaving the vertices already read in place.
        /// </summary>
        internal bool OrderReference(OptionsInvoker[] vertices, int offset, int count, PdfMatrix matrix, int colorComponentCount)
        {
            for (int i = offset; i < offset + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].userDataCollection, ref vertices[i].urlDisposed);
                matrix.TransformPoint(ref vertices[i].userDataCollection, ref vertices[i].urlDisposed);
                ReadColor(ref vertices[i].valuesAvailable, ref vertices[i].captionSet, ref vertices[i].parentWrapper, colorComponentCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
