/*
 * Decodes vertices from the packed bit data of a PDF shading stream. Initialize must succeed
 * first: it reads the bit widths and Decode ranges, sets up a bit reader over the decoded stream,
 * and keeps the color space and functions. ReadVertex and ReadVertices share that reader, so each
 * call continues where the previous one stopped. Each vertex is read as coordinates mapped through
 * the matrix and a color converted to RGB in the range 0 to 1.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;

    internal class NodeTable
    {
        #region methods

        internal NodeTable()
        {
        }

        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false; 
            // A missing BitsPerCoordinate defaults to 0, which the next check rejects; a missing
            // BitsPerFlag defaults to 1 bit.
            bpcoord = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bpcomp = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bpflag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (bpcoord == 0 || bpcomp == 0)
                return false; 
            ncomp = shading.ColorSpace.ColorComponentCount;
            // Eight is the size of the component buffer in ReadColor.
            if (ncomp > 8)
                return false; 
            // With functions, each vertex carries one input value instead of full color
            // components, so Decode then needs 6 entries.
            if (shading.Functions.Length != 0)
                ncomp = 1; 
            // Largest raw value per field, e.g. 8 bits gives 255; for 32 bits the int shift would
            // not give it, so -1 is kept and read as uint 4294967295 in ReadCoordinates.
            nSamples1c = (bpcoord == 32) ? -1 : (1 << bpcoord) - 1; 
            nSamplesCc = (1 << bpcomp) - 1; 
            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            // Decode holds min/max pairs for r, then s, then each component, e.g. 10 numbers for
            // three components.
            if (decode == null || decode.Length != (4 + ncomp * 2))
                return false;
            rMin = decode.GetElementAsNumber(0);
            rMax = decode.GetElementAsNumber(1);
            sMin = decode.GetElementAsNumber(2);
            sMax = decode.GetElementAsNumber(3);
            cMin = new double[ncomp]; 
            cMax = new double[ncomp];
            for (int x = 0; x < ncomp; ++x)
            {
                cMin[x] = decode.GetElementAsNumber(x * 2 + 4);
                cMax[x] = decode.GetElementAsNumber(x * 2 + 5);
            }
            bsreader = new BitStreamReader(stream.DecodedStream);
            bsreader.Init();
            cspace = shading.ColorSpace; 
            funcs = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0 to 3.
            return (bsreader.ReadBits(bpflag)) & 3;
        }

        private void ReadCoordinates(ref double r, ref double s)
        {
            // The raw value is scaled linearly into the Decode range: with 8 bits, rMin 0 and rMax
            // 100, raw 51 gives 51 * 100 / 255 = 20.
            r = rMin + (uint)bsreader.ReadBits(bpcoord) * (rMax - rMin) / (uint)nSamples1c;
            s = sMin + (uint)bsreader.ReadBits(bpcoord) * (sMax - sMin) / (uint)nSamples1c;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int nfields)
        {
            int x;
            double[] comps = new double[8];
            // Components map like coordinates; with 4 bits, raw 15 gives cMax and raw 0 gives
            // cMin.
            for (x = 0; x < ncomp; x++)
                comps[x] = cMin[x] + bsreader.ReadBits(bpcomp) * (cMax[x] - cMin[x]) / nSamplesCc; 
            byte[] cc = new byte[3];
            if (funcs.Length != 0)
            {
                // A single function yields all outputs; otherwise each function yields one component.
                if (funcs.Length == 1)
                    comps = funcs[0].Calculate(comps);
                else
                {
                    double[] outs = new double[funcs.Length];
                    for (x = 0; x < funcs.Length; x++)
                        outs[x] = funcs[x].Calculate(comps)[0];
                    comps = outs;
                }
            }
            // The conversion fills three bytes, which are then scaled to 0..1.
            cspace.ConvertToRgb(comps, 0, cc, 0, nfields);
            r = cc[0] / 255d;
            g = cc[1] / 255d;
            b = cc[2] / 255d;            
        }

        internal int ReadVertex(AspectList node, PdfMatrix matrix, int nfields)
        {
            // The flag precedes the coordinates in the data and is returned for the caller to
            // interpret.
            int flag = ReadFlag(); 
            ReadCoordinates(ref node.X, ref node.Y);
            matrix.TransformPoint(ref node.X, ref node.Y);
            ReadColor(ref node.R, ref node.G, ref node.B, nfields);
            // Skips the bits left in the current byte so the next vertex starts on a byte
            // boundary.
            bsreader.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills node[k] through node[k + vertsPerRow - 1], which must already exist, and reads no
        /// flags. It returns false once data runs out, leaving the earlier entries of the row
        /// filled.
        /// </summary>
        internal bool ReadVertices(AspectList[] node, int k, int vertsPerRow, PdfMatrix matrix, int nfields)
        {
            for (int x = k; x < (k + vertsPerRow); x++)
            {
                if (bsreader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref node[x].X, ref node[x].Y);
                matrix.TransformPoint(ref node[x].X, ref node[x].Y);
                ReadColor(ref node[x].R, ref node[x].G, ref node[x].B, nfields);
                bsreader.ByteAlign();
            }
            return true;
        }

        #endregion

        #region properties

        /// <summary>
        /// Reports the shared reader state, so callers can stop before reading past the end.
        /// </summary>
        internal bool EndOfData
        {
            get
            {
                return bsreader.NoMoreData;
            }
        }

        #endregion

        #region fields

        private int bpcoord;
        private int bpcomp;
        private int bpflag;
        private int ncomp;
        private int nSamples1c;
        private int nSamplesCc;
        private double rMin;
        private double rMax;
        private double sMin;
        private double sMax;
        private double[] cMin;
        private double[] cMax;
        private PdfColorSpace cspace;
        private PdfFunction[] funcs;
        private BitStreamReader bsreader;

        #endregion
    }
}
