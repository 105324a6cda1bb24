/*
 * Decodes the packed vertex stream of a mesh shading. ListPartition reads the bit widths and
 * Decode ranges from the shading's stream dictionary and opens a bit reader over the decoded
 * stream. SelectStream and EditSolution then pull vertices from that same reader in order, scaling
 * raw values into the Decode ranges, mapping each point through a matrix, and turning each color
 * into RGB in 0..1. HideXmlFile reports when the data has run out. ListPartition must return true
 * before any other member is used, because only it assigns the reader and the ranges.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Platforms;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.NativePath;
using System.Runtime.CompilerServices;

using MivaFen;
using MivaFen.Actions;
using MivaFen.AnnotationSupport.IconAppearance;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Security;
using MivaFen.Core.Security.Filters;
using MivaFen.FileDataProviders;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.CMaps;
using MivaFen.Graphics.Fonts.Metrics;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.ICC;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Images.CcittFaxHelpers;
using MivaFen.Graphics.Images.DecodeFilters;
using MivaFen.Graphics.Patterns;
using MivaFen.GraphicsOperations;
using MivaFen.GraphicsOperations.TextOperations;
using MivaFen.InteractiveForms;
using MivaFen.InteractiveForms.FieldActions;
using MivaFen.InteractiveForms.Fields;
using MivaFen.Outlines;
using MivaFen.PdfFunctions;
using MivaFen.UsageRights;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    // http://partners.adobe.com/public/developer/en/ps/sdk/5116.Shading.pdf
    internal class DatabaseSerializer
    {
        #region Fields
        /// <summary>
        /// Bit widths of one coordinate, one color component and the edge flag in the packed
        /// stream. ListPartition sets them and every vertex read reuses them.
        /// </summary>
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// The largest raw value a coordinate or component field can hold. It is the divisor when a
        /// raw value is scaled into its Decode range.
        /// </summary>
        private int maxCoordinateValue;
        private int maxComponentValue;

        /// <summary>
        /// Decode ranges: a raw 0 maps to the min and the largest raw value maps to the max.
        /// </summary>
        private double minX;
        private double maxX;
        private double minY;
        private double maxY;
        private double[] minComponents;
        private double[] maxComponents;

        /// <summary>
        /// Kept from the shading so ReadColor can apply the functions and convert to RGB without
        /// the shading object.
        /// </summary>
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader reader;
        #endregion

        #region Constructor

        internal DatabaseSerializer()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reader is assigned only by a successful ListPartition, so reading this before then
        /// throws a NullReferenceException.
        /// </summary>
        internal bool HideXmlFile
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, the color space has
        /// more than eight components, or the Decode array has the wrong length. A true result
        /// means the reader is positioned at the first vertex.
        /// </summary>
        internal bool ListPartition(GraphicShading shading)
        {
            PdfCosStream cosStream = shading.CosShading as PdfCosStream;
            if (cosStream == null)
            {
                // mesh shading require stream.
                return false;
            }

            // A missing BitsPerCoordinate falls back to 0 and fails the check below.
            // BitsPerComponent and BitsPerFlag fall back to nonzero values, so they never fail it.
            bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0x0a);
            bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                // invalid format.
                return false;
            }

            // find component count.
            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor collects components in a fixed eight-slot array, so larger counts are
            // rejected here.
            if (componentCount > 8)
            {
                return false;
            }
            // With functions, each vertex carries one parametric value, and ReadColor feeds that
            // value to the functions.
            if (shading.Functions.Length > 0)
            {
                // single parametric value when functions are used.
                componentCount = 1;
            }
            // For 32 bits the shift would overflow, so -1 is stored instead; ReadCoordinates reads
            // it as uint 4294967295, the full 32-bit maximum. For 8 bits the value is 255.
            maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            // decode (required).
            PdfCosArray decode = cosStream[PdfNames.Decode] as PdfCosArray;
            // Four numbers for the x and y ranges plus a min/max pair per component. That is 10
            // for an RGB shading without functions and 6 with functions.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }
            minX = decode.GetElementAsNumber(0);
            maxX = decode.GetElementAsNumber(1);
            minY = decode.GetElementAsNumber(2);
            maxY = decode.GetElementAsNumber(3);
            minComponents = new double[componentCount];
            maxComponents = new double[componentCount];
            for (int i = 0; i < componentCount; ++i)
            {
                minComponents[i] = decode.GetElementAsNumber(i * 2 + 4);
                maxComponents[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            // Init is called once here, before the first ReadBits.
            reader = new BitStreamReader(cosStream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 however wide BitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear scaling: min + raw * (max - min) / maxRaw. With 8 bits, an x range of 0..100
            // and raw 51, x = 51 * 100 / 255 = 20. The uint casts keep a raw 32-bit value with its
            // top bit set from turning negative.
            x = (minX + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue));
            y = (minY + ((uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue));
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
        {
            int i;
            double[] color = new double[8];
            // get color components.
            for (i = 0; i < componentCount; ++i)
            {
                // Components use the same scaling; with 8 bits, a range of 0..1 and raw 128, the
                // result is about 0.502. Slots past componentCount stay 0.
                color[i] = minComponents[i] + reader.ReadBits(bitsPerComponent) * (maxComponents[i] - minComponents[i]) / maxComponentValue;
            }

            byte[] data = new byte[3];
            // use function.
            if (functions.Length != 0)
            {
                // A single function maps the parametric value to all components; otherwise one
                // function per component.
                if (functions.Length == 1)
                {
                    // The whole eight-slot array is passed in, with the parametric value in slot
                    // 0.
                    color = functions[0].Calculate(color);
                }
                else
                {
                    // Every function receives the same input, and only the first value of each
                    // output is kept, in function order.
                    double[] input = color;
                    color = new double[8];
                    for (int j = 0; j < functions.Length; ++j)
                    {
                        color[j] = functions[j].Calculate(input)[0];
                    }
                }
            }
            // The caller's colorComponentCount is passed here, not componentCount. With functions,
            // componentCount is 1 while the mapped color can hold more values.
            colorSpace.ConvertToRgb(color, 0, data, 0, colorComponentCount);

            // normalize values.
            red = data[0] / 255.0;
            green = data[1] / 255.0;
            blue = data[2] / 255.0;
        }

        /// <summary>
        /// Reads one vertex together with its leading flag. The x coordinate goes into
        /// activeOptions and y into sessionHeader, both then mapped through matrix; red, green and
        /// blue go into the other three fields. Returns the 0 to 3 flag for the caller to act on.
        /// </summary>
        internal int SelectStream(TreeNodeProvider vertex, PdfMatrix matrix, int colorComponentCount)
        {
            int flags = ReadFlag();
            ReadCoordinates(ref vertex.activeOptions, ref vertex.sessionHeader);
            matrix.TransformPoint(ref vertex.activeOptions, ref vertex.sessionHeader);
            ReadColor(ref vertex.managerLength, ref vertex.childWrapper, ref vertex.childData, colorComponentCount);
            // Aligns to the next byte before the next vertex. For example, 1 flag bit, two 8-bit
            // coordinates and three 8-bit components make 41 bits, which pad to 48.
            reader.ByteAlign();
            return flags;
        }

        /// <summary>
        /// Fills vertices[startIndex] through vertices[startIndex + count - 1] without reading
        /// flags. Returns false as soon as the data runs out, leaving the rest untouched, and true
        /// once all count vertices are read; a count of 0 returns true at once.
        /// </summary>
        internal bool EditSolution(TreeNodeProvider[] vertices, int startIndex, int count, PdfMatrix matrix, int colorComponentCount)
        {
            for (int i = startIndex; i < startIndex + count; ++i)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].activeOptions, ref vertices[i].sessionHeader);
                matrix.TransformPoint(ref vertices[i].activeOptions, ref vertices[i].sessionHeader);
                ReadColor(ref vertices[i].managerLength, ref vertices[i].childWrapper, ref vertices[i].childData, colorComponentCount);
                reader.ByteAlign();
            }
            return true;
        }
        #endregion
    }
}
