/*
 * Decodes the packed vertex data of a PDF mesh shading stream into transformed points and RGB
 * colours. Init must succeed first: it reads the bit widths and Decode array from the shading
 * dictionary, checks them and attaches a bit reader to the decoded stream, which stays null until
 * then. ReadVertex and ReadVertices then pull vertices one after another from that shared reader.
 * Each raw integer is mapped linearly into its Decode range, the point goes through the given
 * matrix, and the colour goes through the shading's functions and colour space.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Aurora
{
    class CommandManager
    {
        /// <summary>
        /// Bit widths come from the shading dictionary. A missing BitsPerCoordinate defaults to 0,
        /// which makes Init fail, while components default to 10 and flags to 1.
        /// </summary>
        int coordinateBits;
        int componentBits;
        int flagBits;

        double xmin;
        double xmax;
        double ymin;
        double ymax;

        double[] cmin;
        double[] cmax;

        int componentCount;
        /// <summary>
        /// These hold the largest raw value for each bit width. They are the divisors, so a raw
        /// maximum decodes to the upper Decode bound.
        /// </summary>
        int maxCoordinate;
        int maxComponent;

        private PdfColorSpace csc;
        private PdfFunction[] functions;
        MivaFen.Core.BitStreamReader reader;

        internal CommandManager()
        {
        }

        /// <summary>
        /// ReadVertex does not stop when data runs out, so callers can check this afterwards.
        /// </summary>
        internal bool ReadFailed
        {
            get { return reader.NoMoreData; }
        }

        internal bool Init(GraphicShading ps)
        {
            PdfCosStream S = ps.CosShading as PdfCosStream;
            if (S == null)
            {
                return false;
            }

            // read header items
            coordinateBits = (int)S.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            componentBits = (int)S.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            flagBits = (int)S.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // check parameters
            if (coordinateBits == 0 || componentBits == 0)
            {
                return false;
            }

            // update local variables only if all mandatory data items are present
            componentCount = ps.ColorSpace.ColorComponentCount;
            // More than eight components is rejected because ReadColor decodes into a fixed
            // eight-slot buffer.
            if (componentCount > 8)
            {
                return false;
            }

            if (ps.Functions.Length > 0)
            {
                // A shading with functions carries one parametric value per vertex, so only one
                // component is read and decoded before the functions map it to colour
                // components.
                componentCount = 1;
            }

            // In C#, an int shift by 32 uses only the low five bits, so 1 << 32 would be 1. For 32
            // bits the code stores -1 instead, which ReadPoint's uint cast turns into 4294967295.
            // For 8 bits the value is 255.
            maxCoordinate = (coordinateBits == 32) ? -1 : (1 << coordinateBits) - 1;
            maxComponent = (1 << componentBits) - 1;

            // read decode array
            PdfCosArray D = S[PdfNames.Decode] as PdfCosArray;
            // Decode holds xmin, xmax, ymin and ymax, then a min/max pair per component. For
            // example, that is 10 entries for three components, or 6 when functions are present.
            if (D == null || D.Length != 4 + componentCount * 2)
            {
                return false;
            }

            // convert decode values to double for faster computation
            xmin = D.GetElementAsNumber(0);
            xmax = D.GetElementAsNumber(1);
            ymin = D.GetElementAsNumber(2);
            ymax = D.GetElementAsNumber(3);

            cmin = new double[componentCount];
            cmax = new double[componentCount];

            for (int i = 0; i < componentCount; ++i)
            {
                cmin[i] = D.GetElementAsNumber(i * 2 + 4);
                cmax[i] = D.GetElementAsNumber(i * 2 + 5);
            }

            // attach a bit stream reader for the stream object
            reader = new BitStreamReader(S.DecodedStream);
            reader.Init();

            csc = ps.ColorSpace;
            functions = ps.Functions;

            return true;
        }

        // reads x and y coordinates
        void ReadPoint(ref double x, ref double y)
        {
            // With 8 bits, xmin 0 and xmax 100, a raw value of 51 gives 51 * 100 / 255 = 20.
            x = xmin + (uint)reader.ReadBits(coordinateBits) * (xmax - xmin) / (uint)maxCoordinate;
            y = ymin + (uint)reader.ReadBits(coordinateBits) * (ymax - ymin) / (uint)maxCoordinate;
        }

        // reads a color
        void ReadColor(ref double r, ref double g, ref double b, int hints)
        {
            int i;
            double[] c = new double[8];
            for (i = 0; i < componentCount; ++i)
            {
                c[i] = cmin[i] + reader.ReadBits(componentBits) * (cmax[i] - cmin[i]) / maxComponent;
            }

            byte[] rgb = new byte[3];
            // A single function receives the whole buffer, whose first slot holds t. When there
            // are several functions, each receives t and contributes its first output as one
            // component.
            if (functions.Length == 1)
                c = functions[0].Calculate(c);
            else if (functions.Length > 1)
            {
                double t = c[0];
                c = new double[functions.Length];
                for (i = 0; i < functions.Length; ++i)
                {
                    c[i] = functions[i].Calculate(new double[] { t })[0];
                }
            }
            csc.ConvertToRgb(c, 0, rgb, 0, hints);

            // ConvertToRgb yields bytes, which are scaled here to the range 0 to 1.
            r = rgb[0] / 255.0;
            g = rgb[1] / 255.0;
            b = rgb[2] / 255.0;
        }

        // reads a flag
        int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3; for example, raw 6 gives 2.
            return (int)reader.ReadBits(flagBits) & 0x03;
        }

        // reads the edge flag and the data of one vertex
        internal int ReadVertex(DialogSerializer v, PdfMatrix tm, int hints)
        {
            int flag = ReadFlag();
            ReadPoint(ref v.nodeDisposed, ref v.rootVariable);
            // The point is decoded in shading space, then mapped through tm in place.
            tm.TransformPoint(ref v.nodeDisposed, ref v.rootVariable);
            ReadColor(ref v.lockEnabled, ref v.nextLog, ref v.childGenerator, hints);
            // The remaining bits of the current byte are skipped so the next vertex starts on a
            // byte boundary.
            reader.ByteAlign();
            return flag;
        }

        // reads the data of a range of vertices into an array
        internal bool ReadVertices(DialogSerializer[] v, int start, int count, PdfMatrix tm, int hints)
        {
            int i;
            // Fills v[start] through v[start+count-1] without reading flags. When data runs out it
            // returns false, leaving entries already read filled and the rest untouched.
            for (i = start; i < start + count; ++i)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadPoint(ref v[i].nodeDisposed, ref v[i].rootVariable);
                tm.TransformPoint(ref v[i].nodeDisposed, ref v[i].rootVariable);
                ReadColor(ref v[i].lockEnabled, ref v[i].nextLog, ref v[i].childGenerator, hints);
                reader.ByteAlign();
            }
            return true;
        }
    }
}
