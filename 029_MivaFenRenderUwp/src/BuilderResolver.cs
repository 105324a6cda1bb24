/*
 * Produces a span of count output pixels in buffer, starting at offset, by bilinear sampling of an
 * image stored as three bytes per texel in its first strip. The mapping token is seeded once with
 * the shifted span start. For each pixel it yields a source coordinate with eight fractional bits,
 * and FreePane's result then replaces it. The four texels around that coordinate are clamped to
 * the image edges and blended by weights built from rootNames and the fraction. The rounded
 * channels are packed below activeLine, which fills the top byte.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Uwp {
    /// <summary>
    /// RGB data extraction
    /// </summary>
    class BuilderResolver : TeltanexSet {
        internal BuilderResolver(PdfVisualImage image, CommandToken mapping, byte alpha)
            : base(image, mapping, alpha) {
            // Three bytes per texel; every index computed below is multiplied by this.
            containerLength = 3;
        }
        internal override void FreeReference(int[] buffer, int offset, int pixelX, int pixelY, int count) {
            nextOutput.AllocateTreeNode(pixelX + parentVersion, pixelY + parentVariable, count);
            byte[] wi = (pathHeader.ImageStream as PdfImageStream).Strips[0];
            int pw = pathHeader.Width, ph = pathHeader.Height;
            int[] rgb = new int[3];
            do {
                int index;
                int hy, y, hx, x, x1, hx1;
                x = 0;
                y = 0;
                nextOutput.ReduceCommand(ref x, ref y);
                x -= dataDisposed;
                y -= handler;
                // The upper bits pick the texel column and row, and the low eight bits kept below
                // are the position between texels. For example, x = 0x305 gives column 3 and
                // fraction 5.
                hx = x >> 8;
                hy = y >> 8;
                rgb[0] = rgb[1] = rgb[2] = 0x00008000; //Round up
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
                // Rows count from the bottom of the strip, so image row y1 is read from strip row
                // Height - y1 - 1.
                index = (((pathHeader.Height - y1 - 1) * pw + x1) * containerLength);
                hx1 = (rootNames - x) * (rootNames - y);
                rgb[0] += hx1 * wi[index++];
                rgb[1] += hx1 * wi[index++];
                rgb[2] += hx1 * wi[index];
                x1 = hx + 1;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                index = (((pathHeader.Height - y1 - 1) * pw + x1) * containerLength);
                hx1 = x * (rootNames - y);
                rgb[0] += hx1 * wi[index++];
                rgb[1] += hx1 * wi[index++];
                rgb[2] += hx1 * wi[index];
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
                hx1 = (rootNames - x) * y;
                rgb[0] += hx1 * wi[index++];
                rgb[1] += hx1 * wi[index++];
                rgb[2] += hx1 * wi[index];
                x1 = hx + 1;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= pw)
                    x1 = pw - 1;
                index = (((pathHeader.Height - y1 - 1) * pw + x1) * containerLength);
                hx1 = x * y;
                rgb[0] += hx1 * wi[index++];
                rgb[1] += hx1 * wi[index++];
                rgb[2] += hx1 * wi[index];
                // Each channel sum is shifted right by 16, so the starting 0x8000 is half a unit
                // and the shift rounds to nearest.
                buffer[offset] = (activeLine << 24) + ((rgb[0] >> 16) << 16) + ((rgb[1] >> 16) << 8) + (rgb[2] >> 16);
                ++offset;
                nextOutput = CommandToken.FreePane(nextOutput);
            } while (--count > 0);
        }
    }
}
