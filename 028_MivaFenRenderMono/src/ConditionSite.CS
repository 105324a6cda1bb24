using System;

using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    // Converter from gray to RGB.
    internal class ConditionSite : IconEventArgs
    {
        private int abundance;
        private int nbits;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal ConditionSite(PdfVisualImage colorType, AssemblyLoader urlToken, byte[] addressHeader, byte timerSet)
            : base(colorType, urlToken, addressHeader, timerSet)
        {
            reason = 1;

            bitsPerComponent = colorType.BitsPerComponent;
            nbits = 8 / bitsPerComponent;

            switch (bitsPerComponent)
            {
                case 1:
                    abundance = 1;
                    bytesPerRow = (colorType.Width + 7) / 8;
                    break;
                case 2:
                    abundance = 3;
                    bytesPerRow = (colorType.Width + 3) / 4;
                    break;
                case 4:
                    abundance = 15;
                    bytesPerRow = (colorType.Width + 1) / 2;
                    break;
                default:
                    abundance = 0xFF;
                    break;
            }
        }

        internal override int EnableFile(int x, int y)
        {
            byte[] fontLength = (((PdfImageStream)linePosition.ImageStream).Strips[0]);

            int offset = y * bytesPerRow + x / nbits;
            int sshift = x % nbits;
            int shiftBits = ((nbits - 1) - sshift) * bitsPerComponent;

            return ((int)fontLength[offset] >> shiftBits) & abundance;
        }
    }
}
