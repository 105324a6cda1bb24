/*
 * Decodes packed vertex data from a PDF mesh shading stream into transformed points with RGB
 * colors, and separately reads length-prefixed UTF-16 strings from a byte table loaded from an
 * embedded resource. MeshShadingReader needs a successful Init before any read: Init takes the bit
 * widths and the Decode array and opens a BitStreamReader over the decoded stream. ReadVertex
 * reads a flag and one vertex, while ReadVertices reads a run of vertices without flags. Both map
 * coordinates through the given matrix, convert the color to RGB scaled to 0..1, and skip to a
 * byte boundary after each vertex.
 */
using System;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;


namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds one decoded vertex: its position after the caller's matrix is applied, and its red,
    /// green and blue values scaled to 0..1.
    /// </summary>
    class ShadingVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }

    class StringTable
    {
        internal static readonly byte[] Data;

        static StringTable()
        {
            if (Data == null)
            {
                string a = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                byte[] b = Convert.FromBase64String(a);
                a = System.Text.Encoding.UTF8.GetString(b, 0, b.Length);
                // Loads the manifest resource whose name is decoded just above and passes its
                // stream to ExtractDomain, whose result becomes the table.
                System.IO.Stream d = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(a);
                Data = ControlEditor.ExtractDomain(97, d);
            }
        }

        /// <summary>
        /// Reads a length prefix at offset, then that many bytes of UTF-16 text. The prefix is one
        /// byte when the top bit is clear, two bytes with a 14-bit length when the top bits are 10,
        /// and four bytes with a 30-bit length when they are 11. For example, bytes 0x81 0x04 give
        /// 260 bytes, which is 130 characters. A length below 1 gives the empty string, and every
        /// other result is interned.
        /// </summary>
        internal static string GetString(int offset)
        {
            int a = 0;
            if ((StringTable.Data[offset] & 0x80) == 0)
            {
                a = StringTable.Data[offset];
                offset++;
            }
            else if ((StringTable.Data[offset] & 0x40) == 0)
            {
                a = (StringTable.Data[offset] & ~0x80) << 8;
                a |= StringTable.Data[offset + 1];
                offset += 2;
            }
            else
            {
                a = (StringTable.Data[offset] & ~0xC0) << 24;
                a |= StringTable.Data[offset + 1] << 16;
                a |= StringTable.Data[offset + 2] << 8;
                a |= StringTable.Data[offset + 3];
                offset += 4;
            }

            if (a < 1)
                return string.Empty;

            string b = System.Text.Encoding.Unicode.GetString(StringTable.Data, offset, a);
            return string.Intern(b);
        }
    }

    class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int componentCount;
        /// <summary>
        /// These are the largest raw values, used as divisors when raw bits are mapped onto the
        /// Decode ranges.
        /// </summary>
        private int coordinateMaxValue;
        private int componentMaxValue;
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

        /// <summary>
        /// Works only after a successful Init, because reader is null before that.
        /// </summary>
        internal bool EndOfData
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, the color space has
        /// more than 8 components, or Decode is missing or has the wrong length.
        /// </summary>
        internal bool Init(GraphicShading graphicShading)
        {
            PdfCosStream shading = graphicShading.CosShading as PdfCosStream;
            if (shading == null)
                return false;

            bitsPerCoordinate = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = graphicShading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed 8-slot buffer, so larger color spaces are rejected
            // here.
            if (componentCount > 8)
                return false;

            // When functions are present, each vertex carries one parametric value instead of a
            // full color.
            if (graphicShading.Functions.Length != 0)
                componentCount = 1;

            // A shift by 32 would be masked to 0 and give 0, so all ones is used instead. With 8
            // bits the maximum is 255.
            coordinateMaxValue = (bitsPerCoordinate == 32) ? ~0 : (1 << bitsPerCoordinate) - 1; 
            componentMaxValue = (1 << bitsPerComponent) - 1; 

            PdfCosArray la = shading[PdfNames.Decode] as PdfCosArray;

            // Decode holds xmin, xmax, ymin and ymax, then one min/max pair per component. For
            // example, one parametric component needs 6 entries.
            if (la == null || la.Length != 4 + componentCount * 2)
                return false;

            xMin = la.GetElementAsNumber(0);
            xMax = la.GetElementAsNumber(1);
            yMin = la.GetElementAsNumber(2);
            yMax = la.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = la.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = la.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shading.DecodedStream);
            reader.Init();
            colorSpace = graphicShading.ColorSpace;
            functions = graphicShading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the Decode range. With 8 bits, Decode 0..100 and a
            // raw value of 51, x = 51*100/255 = 20. The uint casts keep 32-bit raw values from
            // turning negative.
            x = (xMin ) + ((uint)reader.ReadBits(bitsPerCoordinate)) * ((xMax) - (xMin)) / (uint)coordinateMaxValue;
            y = (yMin) + ((uint)reader.ReadBits(bitsPerCoordinate)) * ((yMax) - (yMin)) / (uint)coordinateMaxValue;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int flag)
        {
            int i;
            double[] tempColor = new double[8];

            for (i = 0; i < componentCount; i++)
                tempColor[i] = (componentMin[i]) + (reader.ReadBits(bitsPerComponent)) * ((componentMax[i]) - (componentMin[i])) / componentMaxValue;

            byte[] rgb = new byte[3];

            // One function gives all components; an array gives one component per function.
            if (functions.Length == 1)
                tempColor = functions[0].Calculate(tempColor);
            else if (functions.Length != 0)
            {
                double[] input = tempColor;
                tempColor = new double[functions.Length];
                for (i = 0; i < functions.Length; i++)
                    tempColor[i] = functions[i].Calculate(input)[0];
            }

            // The last argument is the count passed in by ReadVertex or ReadVertices, forwarded
            // unchanged.
            colorSpace.ConvertToRgb(tempColor, 0, rgb, 0, flag);
            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int count)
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
        /// Fills vertices from start up to start+length, and the entries must already exist.
        /// Returns false as soon as the data runs out, leaving the remaining entries untouched.
        /// </summary>
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int length, PdfMatrix matrix, int count)
        {
            for (int i = start; i < start + length; i++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
