/*
 * Bilinearly samples a four-byte-per-pixel image for a span of output pixels, as BuilderResolver
 * does, but carries the fourth channel into the output alpha. A texel whose fourth byte is zero
 * adds white to the colour channels and nothing to alpha. When an alpha source sampler is given,
 * it first fills a separate array for the same span. After the main loop, the low byte of each
 * entry in that array, scaled by activeLine, replaces the top byte of each pixel written.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Uwp {
    /// <summary>
    /// Texture background mapping
    /// </summary>
    class ProcessCollection : TeltanexSet {
        TeltanexSet alphaSampler;
        internal ProcessCollection(PdfVisualImage image, CommandToken mapping, byte alpha, TeltanexSet alphaSource)
            : base(image, mapping, alpha) {
            containerLength = 4;
            alphaSampler = alphaSource;
        }
        internal override void FreeReference(int[] buffer, int offset, int pixelX, int pixelY, int count) {
            nextOutput.AllocateTreeNode(pixelX + parentVersion, pixelY + parentVariable, count);
            byte[] wi = (pathHeader.ImageStream as PdfImageStream).Strips[0];
            int pw = pathHeader.Width, ph = pathHeader.Height;
            int[] argb = new int[4];
            // One alpha sample per output pixel; its length is used later because the loop below
            // consumes count.
            int[] toAlpha = new int[count];
            int index;
            // offset advances with each pixel, so the first written position is saved for the
            // alpha pass.
            int start = offset;
            // Runs before the main loop with the same start coordinates and count, so entry t
            // lines up with buffer position start + t.
            if(alphaSampler != null)
                alphaSampler.FreeReference(toAlpha, 0, pixelX, pixelY, count);
            do {
                int hy, y, hx, x, x1, hx1;
                x = 0;
                y = 0;
                nextOutput.ReduceCommand(ref x, ref y);
                x -= dataDisposed;
                y -= handler;
                hx = x >> 8;
                hy = y >> 8;
                argb[0] = argb[1] = argb[2] = argb[3] = 0x00008000; //Round up
                x &= 0xFF;
                y &= 0xFF;
                x1 = hx;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                var y1 = hy;
                if (y1 < 0)
                    y1 = 0;
                if (y1 >= ph)
                    y1 = ph - 1;
                // Row index is flipped to count from the bottom of the strip, at four bytes per
                // texel.
                index = (((pathHeader.Height - y1 - 1) * pw + x1) * containerLength);
                hx1 = ((rootNames - x) * (rootNames - y));
                // Byte 3 is tested before index advances; when it is zero, the stored colour is
                // ignored and white is added with no alpha weight.
                if (wi[index + 3] == 0) {
                    argb[0] += hx1 * 0xFF;
                    argb[1] += hx1 * 0xFF;
                    argb[2] += hx1 * 0xFF;
                } else {
                    argb[0] += hx1 * wi[index++];
                    argb[1] += hx1 * wi[index++];
                    argb[2] += hx1 * wi[index++];
                    argb[3] += hx1 * wi[index]; //3
                }
                x1 = hx + 1;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                index = (((pathHeader.Height - y1 - 1) * pw + x1) * containerLength);
                hx1 = (x * (rootNames - y));
                if (wi[index + 3] == 0) {
                    argb[0] += hx1 * 0xFF;
                    argb[1] += hx1 * 0xFF;
                    argb[2] += hx1 * 0xFF;
                } else {
                    argb[0] += hx1 * wi[index++];
                    argb[1] += hx1 * wi[index++];
                    argb[2] += hx1 * wi[index++];
                    argb[3] += hx1 * wi[index]; //3
                }
                x1 = hx;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                y1 = hy + 1;
                if (y1 < 0)
                    y1 = 0;
                if (y1 >= ph)
                    y1 = ph - 1;
                index = (((pathHeader.Height - y1 - 1) * pw + x1) * containerLength);
                hx1 = ((rootNames - x) * y);
                if (wi[index + 3] == 0) {
                    argb[0] += hx1 * 0xFF;
                    argb[1] += hx1 * 0xFF;
                    argb[2] += hx1 * 0xFF;
                } else {
                    argb[0] += hx1 * wi[index++];
                    argb[1] += hx1 * wi[index++];
                    argb[2] += hx1 * wi[index++];
                    argb[3] += hx1 * wi[index]; //3
                }
                x1 = hx + 1;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                index = (((pathHeader.Height - y1 - 1) * pw + x1) * containerLength);
                hx1 = (x * y);
                if (wi[index + 3] == 0) {
                    argb[0] += hx1 * 0xFF;
                    argb[1] += hx1 * 0xFF;
                    argb[2] += hx1 * 0xFF;
                } else {
                    argb[0] += hx1 * wi[index++];
                    argb[1] += hx1 * wi[index++];
                    argb[2] += hx1 * wi[index++];
                    argb[3] += hx1 * wi[index]; //3
                }
                // Alpha is (a >> 16) * activeLine / 255, so an opaque sample with activeLine 255
                // stays 255. Colours take the rounded >> 16 as in the other samplers.
                buffer[offset] = (((argb[3] >> 16) * activeLine / 0xFF) << 24) + ((argb[0] >> 16) << 16) + ((argb[1] >> 16) << 8) + (argb[2] >> 16);
                ++offset;
                nextOutput = CommandToken.FreePane(nextOutput);
            } while (--count > 0);
            // Keeps the colour bits and rebuilds alpha from the source pixel's low byte v as (v *
            // activeLine + 255) >> 8.
            if (alphaSampler != null) {
                //Post processing alpha
                for (int t = 0; t < toAlpha.Length; t++)
                    buffer[start + t] = (buffer[start + t] & 0x00ffffff) + ((((toAlpha[t] & 0xFF) * activeLine + 255) >> 8) << 24);
            }
        }
    }
}
