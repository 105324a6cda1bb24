/*
 * Reads vertex data from PDF mesh shading streams. Init checks the shading dictionary and its
 * Decode ranges, then opens a bit reader over the decoded stream. After that, ReadVertex (which
 * reads a leading flag) or ReadVertices (which reads none) fills MeshVertex objects with
 * transformed coordinates and RGB colors scaled to 0 to 1. Init must succeed before any read or
 * EndOfData check, because the bit reader is only created there. StringTable separately loads a
 * byte table once from an embedded resource and returns length-prefixed UTF-16 strings from it by
 * offset.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds one mesh point after ReadVertex or ReadVertices: X and Y are already passed through
    /// the supplied matrix, and the color channels are RGB bytes divided by 255, so each lies
    /// between 0 and 1.
    /// </summary>
    internal class MeshVertex
    {
        internal double X;

        internal double Y;

        internal double Red;

        internal Double Green;

        internal double Blue;
    }

    internal class StringTable
    {

        static StringTable()
        {

            if (data == null)
            {
                // The manifest resource name is stored as Base64 and turned into UTF-8 text before
                // the lookup.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ActivityLayout.OrderCondition(97, stream);

            }


        }


        internal static readonly byte[] data;






        /// <summary>
        /// Reads a length prefix at offset and decodes that many bytes as UTF-16. The top bits of
        /// the first byte choose the prefix size: 0 gives one byte (0 to 127); 10 gives two bytes
        /// with 14 bits; 11 gives four bytes with 30 bits. For example, 0x81 0x02 gives (0x01
        /// &lt;&lt; 8) | 0x02 = 258 bytes, which is 129 characters. The length counts bytes, not
        /// characters. Results are interned, so repeated lookups share one instance.
        /// </summary>
        internal static string GetString(int offset)
        {

            int length = 0;


            if ((StringTable.data[offset] & 0x80) == 0)
            {

                length = StringTable.data[offset];
                offset++;
            }

            else if ((StringTable.data[offset] & 0x40) == 0)
            {

                length = (StringTable.data[offset] & ~0x80) << 8;
                length |= StringTable.data[offset + 1];
                offset += 2;

            }
            else
            {

                length = (StringTable.data[offset] & ~0xC0) << 24;
                length |= StringTable.data[offset + 1] << 16;
                length |= StringTable.data[offset + 2] << 8;
                length |= StringTable.data[offset + 3];
                offset += 4;

            }

            // A zero length returns the empty string without decoding anything.
            if (length < 1)
                return String.Empty;

            string text = Encoding.Unicode.GetString(StringTable.data, offset, length);
            return String.Intern(text);


        }


    }
    internal class MeshShadingReader
    {
        internal MeshShadingReader()
        {


        }

        int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinate, maxComponent;
        double xMin, xMax, yMin, yMax;
        double[] componentMin, componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        internal bool EndOfData
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false, leaving the reader unusable, when the shading is not a stream, either bit
        /// width is zero, there are more than 8 color components, or the Decode array has the wrong
        /// size. With functions present, the color is one parametric value, so Decode needs 6
        /// entries instead of, for example, 10 for three RGB components.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            PdfCosStream cosVectorStream = shading.CosShading as PdfCosStream;

            if (cosVectorStream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)cosVectorStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)cosVectorStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)cosVectorStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;

            if (componentCount > 8)
            {
                return false;
            }

            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // With 32 bits, (1 << 32) would wrap in int, so -1 is stored; the (uint) cast in
            // ReadCoordinates turns it into 4294967295, the largest 32-bit value.
            maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponent = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = cosVectorStream[PdfNames.Decode] as PdfCosArray;

            if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(cosVectorStream.DecodedStream);

            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is between 0 and 3 whatever bitsPerFlag
            // is.
            return reader.ReadBits(bitsPerFlag) & 0x3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps a raw value linearly onto the Decode range; with 8 bits, xMin 0 and xMax 510, a
            // raw 128 gives 0 + 128 * 510 / 255 = 256.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int i;

            // Eight slots are enough because Init rejects color spaces with more than 8
            // components.
            double[] values = new double[8];

            for (i = 0; i < componentCount; i++)
            {
                values[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
            }

            byte[] RGB = new byte[3];

            if (functions.Length != 0)
            {
                // A single function yields all components; otherwise each function yields one
                // component. The outputs replace the decoded values.
                if (functions.Length == 1)
                {
                    values = functions[0].Calculate(values);
                }
                else
                {
                    double[] results = new double[functions.Length];
                    for (i = 0; i < functions.Length; i++)
                    {
                        results[i] = functions[i].Calculate(values)[0];
                    }
                    values = results;
                }
            }

            colorSpace.ConvertToRgb(values, 0, RGB, 0, count);

            red = RGB[0] / 255d;
            green = RGB[1] / 255d;
            blue = RGB[2] / 255d;
        }

        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.TransformPoint(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);

            // Skips any leftover bits so the next vertex starts on a byte boundary.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices[start] through vertices[start + length - 1] without reading flags, so
        /// each entry must already be a non-null MeshVertex. It returns false as soon as the data
        /// runs out, leaving the earlier entries filled.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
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
