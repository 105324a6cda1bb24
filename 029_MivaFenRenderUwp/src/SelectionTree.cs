/*
 * Decodes the vertices of a mesh shading from its PDF stream. CopyStream reads the bit widths and
 * Decode ranges from the stream dictionary and opens a bit reader over the decoded data.
 * TransformPoint and ParsevertexParameters then pull vertices from it in stream order. Each
 * vertex's coordinates are scaled into range and mapped through the matrix, and its color becomes
 * RGB fractions. CopyStream must return true before any other member is used, because the reader
 * is only created there.
 */
namespace MivaFen.Render.Uwp {
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;

    internal class SelectionTree
    {
        private PdfCosStream cosObject;
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;

        private double decodeXMin;
        private double decodeXMax;
        private double decodeYMin;
        private double decodeYMax;
        private double[] decodeCMin;
        private double[] decodeCMax;

        private int coordMax;
        private int compMax;
        private int compValueMax;

        private BitStreamReader sr;
        private PdfColorSpace cs;
        private PdfFunction[] funcs;
        private int funcCount;

        internal SelectionTree()
        { }
        internal bool Eof
        {
            get { return this.sr.NoMoreData; }
        }
        internal bool CopyStream(GraphicShading gs)
        {
            this.cosObject = gs.CosShading as PdfCosStream;
            if (cosObject == null)
                return false;

            // A default of zero for coordinate bits makes the check below reject a dictionary that
            // lacks BitsPerCoordinate.
            this.bitsPerCoordinate = (int)this.cosObject.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)this.cosObject.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)this.cosObject.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
                return false;

            this.compMax = gs.ColorSpace.ColorComponentCount;
            if (this.compMax > 8)
                return false;

            // With functions, each vertex carries one input value instead of full color, so the
            // Decode array holds only one color pair.
            if (gs.Functions.Length > 0)
                this.compMax = 1;

            // For 8 bits coordMax is 255. For 32 bits the shift would overflow, so -1 is stored,
            // which becomes 4294967295 when cast to uint in ParseByteArray.
            this.coordMax = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            this.compValueMax = (1 << this.bitsPerComponent) - 1;

            PdfCosArray decodeArray = this.cosObject[PdfNames.Decode] as PdfCosArray;
            // Four entries cover x and y, then one min/max pair per component. Three components
            // need 10 entries, and a function-driven shading needs 6.
            if (decodeArray == null || decodeArray.Length != 4 + this.compMax * 2)
                return false;

            this.decodeXMin = decodeArray.GetElementAsNumber(0);
            this.decodeXMax = decodeArray.GetElementAsNumber(1);
            this.decodeYMin = decodeArray.GetElementAsNumber(2);
            this.decodeYMax = decodeArray.GetElementAsNumber(3);

            this.decodeCMin = new double[compMax];
            this.decodeCMax = new double[compMax];

            for (int i = 0; i < compMax; i++)
            {
                decodeCMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                decodeCMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            this.sr = new BitStreamReader(this.cosObject.DecodedStream);
            this.sr.Init();

            this.cs = gs.ColorSpace;
            this.funcs = gs.Functions;
            this.funcCount = this.funcs.Length;

            return true;
        }
        private int TransformPointBasis()
        {
            // Only the flag's low two bits are kept, giving 0 to 3.
            return this.sr.ReadBits(this.bitsPerFlag) & 0x03;
        }
        private void ParseByteArray(out double x, out double y)
        {
            // Example: with 8-bit coordinates, raw 128 and a Decode x range of 0..100 give 0 + 128
            // * 100 / 255, about 50.2.
            x = this.decodeXMin + (uint)this.sr.ReadBits(this.bitsPerCoordinate) * (this.decodeXMax - this.decodeXMin) / (uint)this.coordMax;
            y = this.decodeYMin + (uint)this.sr.ReadBits(this.bitsPerCoordinate) * (this.decodeYMax - this.decodeYMin) / (uint)this.coordMax;
        }
        private void CreateBrush(out double r, out double g, out double b, int n)
        {
            int i;
            // Sized to 8, the largest component count CopyStream accepts.
            double[] comps = new double[8];

            for (i = 0; i < this.compMax; i++)
            {
                comps[i] = this.decodeCMin[i] + this.sr.ReadBits(this.bitsPerComponent) * (this.decodeCMax[i] - this.decodeCMin[i]) / this.compValueMax;
            }

            byte[] clr = new byte[3];

            // A single function gives all components; an array gives one function per component.
            if (this.funcCount == 1)
                comps = this.funcs[0].Calculate(comps);
            else if (this.funcCount > 1)
            {
                double[] input = comps;
                comps = new double[8];
                for (i = 0; i < this.funcCount; i++)
                    comps[i] = this.funcs[i].Calculate(input)[0];
            }

            // n is passed through unchanged, and the resulting bytes are scaled to the 0..1 range.
            this.cs.ConvertToRgb(comps, 0, clr, 0, n);

            r = clr[0] / 255.0;
            g = clr[1] / 255.0;
            b = clr[2] / 255.0;

        }

        internal int TransformPoint(SolutionContext sc, PdfMatrix ctm, int n)
        {
            int va;

            va = this.TransformPointBasis();
            this.ParseByteArray(out sc.x, out sc.y);
            ctm.TransformPoint(ref sc.x, ref sc.y);
            this.CreateBrush(out sc.r, out sc.g, out sc.b, n);

            // Each vertex starts on a byte boundary, so the bits left over after its last color
            // component are skipped.
            this.sr.ByteAlign();

            return va;
        }
        internal bool ParsevertexParameters(SolutionContext[] sc, int start, int count, PdfMatrix ctm, int n)
        {
            // These vertices carry no flag. If the data runs out, entries already filled keep
            // their values when false is returned.
            for (int i = start; i < start + count; i++)
            {
                if (this.sr.NoMoreData)
                    return false;

                this.ParseByteArray(out sc[i].x, out sc[i].y);
                ctm.TransformPoint(ref sc[i].x, ref sc[i].y);
                this.CreateBrush(out sc[i].r, out sc[i].g, out sc[i].b, n);

                this.sr.ByteAlign();
            }

            return true;

        }
    }
}
