/*
 * Reads palette indices packed at 1, 2 or 4 bits per pixel for the FileService palette lookup. The
 * constructor derives the bit mask, pixels per byte and bytes per row from the image's bits per
 * component. BatchBuildSymbol then finds the byte holding pixel (vv, vu), shifts the index down
 * and masks it, returning 0 outside the strip.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;

namespace SeldaZo
{
    internal class ActivityType : FileService
    {
        private int ct;

        private int ka;

        private int la;

        private int bi;

        internal ActivityType(PdfVisualImage image, NodeScope mm, byte[] dst_pal, byte alpha) :
            base(image, mm, dst_pal, alpha)
        {
            currentContainer = 1;

            bi = image.BitsPerComponent;

            // Pixels per byte, e.g. 2 bits per component gives 4.
            ka = 8 / bi;

            switch (bi)
            {
                case 1:
                    {
                        ct = 1;
                        // Bytes per row, rounded up so a partial last byte counts, e.g. width 10
                        // at 1 bit gives 2.
                        la = (image.Width + 7) / 8;
                        break;
                    }
                case 2:
                    {
                        ct = 3;
                        la = (image.Width + 3) / 4;
                        break;
                    }
                case 4:
                    {
                        ct = 15;
                        la = (image.Width + 1) / 2;
                        break;
                    }
                default:
                    ct = 255;
                    break;
            }
        }

        internal override int BatchBuildSymbol(int vv, int vu)
        {
            byte[] pixels = (handlerHeader.ImageStream as PdfImageStream).Strips[0];

            // Byte offset is row times row stride plus column divided by pixels per byte.
            long c = (long)vu * la + vv / ka;

            if (c < 0 || c >= pixels.Length)
            {
                return 0;
            }

            // The leftmost pixel sits in the high bits: with 2 bits and vv 5, q = (4-1-1)*2 = 4.
            int q = (ka - 1 - vv % ka) * bi;

            return (pixels[c] >> q) & ct;
        }
    }
}
