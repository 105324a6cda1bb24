using System;

using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    // Converter from gray(1, 2 or 4 bits) to Gray(8bits) to be used by scaling algorithms.
    internal class SymbolEditor : DirectoryStream
    {
        private int abundance;
        private int nbits;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal SymbolEditor(PdfVisualImage colorType, AssemblyLoader urlToken, AddinStack reasonCount, byte[] addressHeader, byte timerSet)
            : base(colorType, urlToken, reasonCount, addressHeader, timerSet)
        {
            reason = 1;
            this.bitsPerComponent = colorType.BitsPerComponent;
            this.nbits = 8 / this.bitsPerComponent;

            switch (this.bitsPerComponent)
            {
                case 1:
                    this.abundance = 1;
                    this.bytesPerRow = (lineInitialized + 7) / 8;
                    break;
                case 2:
                    this.abundance = 3;
                    this.bytesPerRow = (lineInitialized + 3) / 4;
                    break;
                case 4:
                    this.abundance = 15;
                    this.bytesPerRow = (lineInitialized + 1) / 2;
                    break;
                default:
                    this.abundance = 0xFF;
                    break;
            }
        }

        internal override int EnableFile(int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }
            if (x >= lineInitialized)
            {
                x = lineInitialized - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (y >= activeUrl)
            {
                y = activeUrl - 1;
            }

            int offset = y * bytesPerRow + x / nbits;
            int sshift = x % nbits;
            int shiftBits = ((nbits - 1) - sshift) * bitsPerComponent;

            return ((int)fontLength[offset] >> shiftBits) & abundance;
        }

        internal override void SortSymbol(int x, int y, int w, int h, byte[] pathToken)
        {
            int xx;
            int yy;

            int xOuter;
            int yOuter;
            for (yOuter = 0; yOuter < h; yOuter++)
            {
                yy = y + yOuter;

                if (yy < 0)
                {
                    yy = 0;
                }

                if (yy >= this.activeUrl)
                {
                    yy = this.activeUrl - 1;
                }

                for (xOuter = 0; xOuter < w; xOuter++)
                {
                    xx = x + xOuter;

                    if (xx < 0)
                    {
                        xx = 0;
                    }

                    if (xx >= this.lineInitialized)
                    {
                        xx = this.lineInitialized - 1;
                    }

                    int index = yy * this.bytesPerRow + xx / this.nbits;

                    int bpc = this.bitsPerComponent;
                    int nbs = this.nbits;
                    int abd = this.abundance;

                    int sshift = xx % nbs;
                    int shiftBits = ((nbs - 1) - sshift) * bpc;

                    pathToken[(yOuter * w) + xOuter] = (byte)((this.fontLength[index] >> shiftBits) & abd);
                }
            }
        }
    }
}
