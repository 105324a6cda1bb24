/*
 * Reads vertices from a PDF mesh-style shading stream, whose dictionary gives bit widths and a
 * Decode array for coordinates and colour values. UncheckCondition must succeed first: it checks
 * the stream, stores the ranges, colour space and functions, and creates the bit reader that every
 * later call shares. LoadSymbol then reads one vertex with its leading flag, and FormatBuilder
 * reads a run of vertices that have no flags. Each vertex is mapped through the given matrix and
 * has its colour turned into RGB values from 0 to 1. EnableImage reports when the stream is used
 * up.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Skia
{
    internal class AspectType
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        /// <summary>
        /// Largest raw coordinate code, for example 255 for 8 bits, or -1 for 32 bits, which the
        /// uint casts in ReadCoordinates read as 4294967295.
        /// </summary>
        int maxCoordinate;
        int maxComponent;
        double xMin;
        double xMax;
        double yMin;
        double yMax;
        double[] componentMin;
        double[] componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        internal AspectType() { }

        /// <summary>
        /// True once the reader has consumed all data; the reader exists only after
        /// UncheckCondition has succeeded.
        /// </summary>
        internal bool EnableImage
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false, and leaves the reader unset, when the shading is not a stream, a bit
        /// width is zero (a missing BitsPerCoordinate defaults to zero), there are more than 8
        /// components, or Decode has the wrong length.
        /// </summary>
        internal bool UncheckCondition(GraphicShading shading)
        {
            var stream = shading.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            this.componentCount = shading.ColorSpace.ColorComponentCount;
            
            // ReadColor decodes into a fixed buffer of 8 components, so larger colour spaces are
            // rejected here.
            if (this.componentCount > 8)
            {
                return false;
            }

            // With functions, each vertex carries a single parametric value instead of full colour
            // components.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }

            // In C# a shift of 32 on an int acts as a shift of 0, so the 32-bit case is set
            // directly instead.
            this.maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.maxComponent = (1 << this.bitsPerComponent) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x and y ranges followed by one min/max pair per component, for
            // example 4 + 3 * 2 = 10 entries for three components.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
            {
                return false;
            }

            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);

            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];

            for (var i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(stream.DecodedStream);

            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }
        /// <summary>
        /// Keeps only the low two bits, so the flag is always 0 to 3 whatever bitsPerFlag is.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }
        private void ReadCoordinates(ref double x, ref double y)
        {
            // Scales the raw code linearly into the Decode range, for example code 128 of 8 bits
            // with xMin 0 and xMax 10 gives 128 * 10 / 255, about 5.02.
            x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;

            // Sized to the 8-component limit checked in UncheckCondition; slots past
            // componentCount stay zero.
            var components = new double[8];

            for (i = 0; i < this.componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            var rgb = new byte[3];

            // One function maps the parametric value to every colour component.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one component each.
                var input = components;
                components = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);

            // The colour space yields bytes, and dividing by 255 brings each channel into the
            // range 0 to 1.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }
        /// <summary>
        /// Fills the vertex with the transformed point (nodeCount, colorHeader) and the RGB colour
        /// (parentPropStore, managerCount, parentTimer), then returns the flag read before them.
        /// </summary>
        internal int LoadSymbol(TextFileTree vertex, PdfMatrix matrix, int colorCount)
        {
            var flag = ReadFlag();

            ReadCoordinates(ref vertex.nodeCount, ref vertex.colorHeader);

            matrix.TransformPoint(ref vertex.nodeCount, ref vertex.colorHeader);

            ReadColor(ref vertex.parentPropStore, ref vertex.managerCount, ref vertex.parentTimer, colorCount);

            // Skips padding so that the next vertex starts on a byte boundary.
            reader.ByteAlign();

            return flag;
        }
        /// <summary>
        /// Fills vertices from start to start + count - 1; returns false as soon as the data ends,
        /// leaving the vertices already read in place.
        /// </summary>
        internal bool FormatBuilder(TextFileTree[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (var i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].nodeCount, ref vertices[i].colorHeader);
                matrix.TransformPoint(ref vertices[i].nodeCount, ref vertices[i].colorHeader);
                ReadColor(ref vertices[i].parentPropStore, ref vertices[i].managerCount, ref vertices[i].parentTimer, colorCount);
                
                reader.ByteAlign();
            }

            return true;
        }
    }
}
